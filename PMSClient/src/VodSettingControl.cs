/*
 * Edits the VOD settings held inside the shared Setting. The constructor keeps the loaded
 * VodSetting, fills the combo from vod.xml and copies the values into the boxes. SaveChange is
 * called from outside this control: it validates the four numeric boxes, reloads Setting, copies
 * only the differing values into vodSetting, and stores only when something changed. The settings
 * button loads the selected VOD type's plug-in DLL and shows its settings form.
 */
using System;
using System.Windows.Forms;
using System.Data;
using PMS.Client.Model;
using PMS.Client.Manager;

namespace PMS.Client
{
    public partial class VodSettingControl : UserControl
    {
        private ClientSettingManager settingManager;
        private Setting setting;
        /// <summary>
        /// This comes from the first loaded Setting. StoreData edits it in place, and SaveChange
        /// attaches it to a freshly loaded Setting.
        /// </summary>
        private VodSetting vodSetting;
        /// <summary>
        /// StoreData sets this and nothing resets it, so after the first change every later
        /// SaveChange stores again.
        /// </summary>
        private bool changed;

        public VodSettingControl()
        {
            InitializeComponent();
            settingManager = ClientSettingManager.GetInstance();
            setting = settingManager.LoadSetting();
            vodSetting = setting.VodSetting;
            // The list must be bound before LoadData sets the combo text, because that text is
            // matched against the bound Name values.
            InitControl();
            LoadData();
        }

        //初始化列表
        private void InitControl()
        {
            //Vod软件
            DataSet dataSet = new DataSet();
            // The path is resolved from the current working directory. The first table's Name
            // column is shown and its Path column is the value.
            dataSet.ReadXml(Environment.CurrentDirectory + "\\Client\\Vod\\vod.xml");
            vodTypeCmb.DataSource = dataSet.Tables[0];
            vodTypeCmb.DisplayMember = "Name";
            vodTypeCmb.ValueMember = "Path";
        }

        private void LoadData()
        {
            // In a drop-down list, setting Text selects the row whose Name equals the stored name.
            vodTypeCmb.Text = vodSetting.VodTypeName;
            intervalTxt.Text = vodSetting.Interval.ToString();
            delayMinuteTxt.Text = vodSetting.DelayMinute.ToString();
            vodControlPortTxt.Text = vodSetting.VodControlPort.ToString();
            vodBillPortTxt.Text = vodSetting.VodBillPort.ToString();
            isDisabledChk.Checked = vodSetting.IsDisabled;
        }

        /// <summary>
        /// Each box is compared as text with the current value's ToString. For example, interval
        /// "05" against stored 5 ("5") counts as different, so it is parsed, stored as 5, and
        /// changed is set. The VOD type is compared by Path, and its Name is copied along with it.
        /// </summary>
        private void StoreData()
        {
            //Vod软件
            if (vodTypeCmb.SelectedValue.ToString() !=
                vodSetting.VodTypePath)
            {
                changed = true;
                vodSetting.VodTypeName =
                    vodTypeCmb.Text;
                vodSetting.VodTypePath =
                    vodTypeCmb.SelectedValue.ToString();
            }
            //监视时间间隔
            if (intervalTxt.Text.Trim() != vodSetting.Interval.ToString())
            {
                changed = true;
                // Parsing relies on SaveChange having run ValidateUtil checks on these boxes
                // first, and SaveChange is the only caller.
                vodSetting.Interval =
                    int.Parse(intervalTxt.Text.Trim());
            }
            //开始时间提前（分钟）
            if (delayMinuteTxt.Text.Trim() != vodSetting.DelayMinute.ToString())
            {
                changed = true;
                vodSetting.DelayMinute =
                    int.Parse(delayMinuteTxt.Text.Trim());
            }
            //Vod控制端口
            if (vodControlPortTxt.Text.Trim() != vodSetting.VodControlPort.ToString())
            {
                changed = true;
                vodSetting.VodControlPort =
                    int.Parse(vodControlPortTxt.Text.Trim());
            }
            //Vod计费端口
            if (vodBillPortTxt.Text.Trim() != vodSetting.VodBillPort.ToString())
            {
                changed = true;
                vodSetting.VodBillPort =
                    int.Parse(vodBillPortTxt.Text.Trim());
            }
            //禁用
            if (isDisabledChk.Checked != vodSetting.IsDisabled)
            {
                changed = true;
                vodSetting.IsDisabled = isDisabledChk.Checked;
            }
        }

        #region 按钮事件处理
        public void SaveChange()
        {
            // All four checks must pass; the && chain stops at the first one that fails.
            if (!(ValidateUtil.ValidateNumber("监视的时间间隔", intervalTxt.Text)
                && ValidateUtil.ValidateNumber("开始时间提前", delayMinuteTxt.Text)
                && ValidateUtil.ValidateNumber("Vod控制端口", vodControlPortTxt.Text)
                && ValidateUtil.ValidateNumber("Vod计费端口", vodBillPortTxt.Text)))
            {
                return;
            }
            // Reloading means the stored Setting carries the latest values of its other fields;
            // only VodSetting is replaced with this control's copy.
            setting = settingManager.LoadSetting();
            StoreData();
            if (changed == true)
            {
                setting.VodSetting = vodSetting;
                settingManager.StoreSetting(setting);
            }
        }

        private void settingBtn_Click(object sender, EventArgs e)
        {
            // The Path value names the plug-in subfolder under Client\Vod, and ConfigManager maps
            // it to the DLL name and the settings form's class name.
            string vodPath = vodTypeCmb.SelectedValue.ToString();
            Config config = ConfigManager.GetVodConfig(vodPath);
            string path = Environment.CurrentDirectory + "\\Client\\Vod\\"
                + vodPath + "\\" + config.DllName;
            System.Reflection.Assembly ass = System.Reflection.Assembly.LoadFrom(path);
            // The type is created by its full name through its parameterless constructor and then
            // shown modally as a Form.
            object obj = ass.CreateInstance(config.SettingFormClassName);
            Form form = (Form)obj;
            form.ShowDialog();
        }
        #endregion
    }
}
