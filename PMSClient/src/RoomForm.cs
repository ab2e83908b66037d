/*
 * Maintains the table that maps PMS room numbers to interface room, building and floor codes.
 * Every change goes through RoomInfoManager, and after each change RefreshRoomTable rebinds the
 * grid to a fresh GetRooms result. Selecting a row copies its fields into the text boxes. New
 * builds a RoomInfo from the boxes, Edit overwrites the selected row's object, and Delete removes
 * each selected row by ID.
 */
using System;
using System.Windows.Forms;
using PMS.Client.Model;
using PMS.Client.Manager;

namespace PMS.Client
{
    /// <summary>
    /// 房号设置：PMS房号与接口房间(房号、楼号、楼层号)的对照表
    /// </summary>
    public partial class RoomForm : Form
    {
        public RoomForm()
        {
            InitializeComponent();
            RefreshRoomTable();
        }

        private void RefreshRoomTable()
        {
            bindingSource.DataSource = RoomInfoManager.GetRooms();
        }

        /// <summary>
        /// When several rows are selected, only the first one in SelectedRows is used.
        /// </summary>
        private RoomInfo SelectedRoom()
        {
            if (roomTable.SelectedRows.Count == 0) return null;
            return (RoomInfo)roomTable.SelectedRows[0].DataBoundItem;
        }

        /// <summary>
        /// Only the two room numbers are required, and text made only of spaces counts as empty.
        /// Building and floor codes may be left blank.
        /// </summary>
        private bool ValidateData()
        {
            if (pmsRoomNoTxt.Text.Trim().Length == 0 || roomCodeTxt.Text.Trim().Length == 0)
            {
                MessageBox.Show("PMS房号和接口房号不能为空.", "信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// All four fields are overwritten with trimmed text, so a blank box stores an empty
        /// string.
        /// </summary>
        private void StoreData(RoomInfo room)
        {
            room.PmsRoomNo = pmsRoomNoTxt.Text.Trim();
            room.RoomCode = roomCodeTxt.Text.Trim();
            room.BuildingCode = buildingCodeTxt.Text.Trim();
            room.FloorCode = floorCodeTxt.Text.Trim();
        }

        private void roomTable_SelectionChanged(object sender, EventArgs e)
        {
            RoomInfo room = SelectedRoom();
            // When no row is selected, the boxes keep whatever text they already hold.
            if (room == null) return;
            pmsRoomNoTxt.Text = room.PmsRoomNo;
            roomCodeTxt.Text = room.RoomCode;
            buildingCodeTxt.Text = room.BuildingCode;
            floorCodeTxt.Text = room.FloorCode;
        }

        private void newBtn_Click(object sender, EventArgs e)
        {
            if (!ValidateData()) return;
            RoomInfo room = new RoomInfo();
            StoreData(room);
            RoomInfoManager.CreateRoom(room);
            RefreshRoomTable();
        }

        private void editBtn_Click(object sender, EventArgs e)
        {
            RoomInfo room = SelectedRoom();
            // Short-circuit order matters here: with no selection, the method returns without
            // showing the validation message.
            if (room == null || !ValidateData()) return;
            // This writes into the object that is bound to the grid, so the row changes in memory
            // before ModifyRoom runs.
            StoreData(room);
            RoomInfoManager.ModifyRoom(room);
            RefreshRoomTable();
        }

        private void deleteBtn_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in roomTable.SelectedRows)
            {
                // There is one manager call per selected row, and the grid is rebound once after
                // the loop.
                RoomInfoManager.DeleteRoom(((RoomInfo)row.DataBoundItem).ID);
            }
            RefreshRoomTable();
        }
    }
}
