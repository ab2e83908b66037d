/*
 * Stores and reads the mapping from PMS room numbers to interface room, building and floor codes
 * in table T_Room through OLE DB. Each public method goes through Execute or Query, which open
 * their own connection and bind values by position. Failures are logged under the calling method's
 * name rather than thrown, so on error a write does nothing visible and a read returns an empty or
 * partial list.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Configuration;
using log4net;
using PMS.Client.Model;

namespace PMS.Client.Manager
{
    /// <summary>
    /// PMS房号与接口房间对照表(T_Room)
    /// </summary>
    public class RoomInfoManager
    {
        /// <summary>
        /// Read once when the type is initialized; the named connection string must be present in
        /// the configuration file.
        /// </summary>
        public static string connectionString = ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();
        private static readonly ILog logger = LogManager.GetLogger(typeof(RoomInfoManager));

        public static void CreateRoom(RoomInfo room)
        {
            Execute("CreateRoom", @"INSERT INTO T_Room(PmsRoomNo, RoomCode, BuildingCode, FloorCode) VALUES (?, ?, ?, ?)",
                room.PmsRoomNo, room.RoomCode, room.BuildingCode, room.FloorCode);
        }

        public static void ModifyRoom(RoomInfo room)
        {
            // Values follow the order of the placeholders, so the row ID comes last to match the
            // WHERE clause.
            Execute("ModifyRoom", @"UPDATE T_Room SET PmsRoomNo=?, RoomCode=?, BuildingCode=?, FloorCode=? WHERE ID=?",
                room.PmsRoomNo, room.RoomCode, room.BuildingCode, room.FloorCode, room.ID);
        }

        public static void DeleteRoom(int id)
        {
            Execute("DeleteRoom", @"DELETE FROM T_Room WHERE ID=?", id);
        }

        /// <summary>
        /// 按PMS房号查找接口房间，没有时返回null
        /// </summary>
        public static RoomInfo GetRoom(string pmsRoomNo)
        {
            List<RoomInfo> list = Query("GetRoom", @"SELECT * FROM T_Room WHERE PmsRoomNo=?", pmsRoomNo);
            // When several rows share the room number, the first row the reader returns is used;
            // the query has no ORDER BY.
            return list.Count > 0 ? list[0] : null;
        }

        public static List<RoomInfo> GetRooms()
        {
            return Query("GetRooms", @"SELECT * FROM T_Room ORDER BY PmsRoomNo");
        }

        /// <summary>
        /// OLE DB按位置绑定"?"，values的顺序与语句中"?"的顺序一致；null存为空串
        /// </summary>
        private static void Execute(string name, string sql, params object[] values)
        {
            OleDbConnection connection = null;
            try
            {
                connection = new OleDbConnection();
                connection.ConnectionString = connectionString;
                connection.Open();
                OleDbCommand command = connection.CreateCommand();
                command.CommandText = sql;
                AddParameters(command, values);
                command.ExecuteNonQuery();
                // Close runs here and again in finally; closing an already closed connection is
                // allowed, so the finally call only matters when an exception skips this one.
                connection.Close();
            }
            catch (Exception e)
            {
                logger.Error(name, e);
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
        }

        private static List<RoomInfo> Query(string name, string sql, params object[] values)
        {
            List<RoomInfo> list = new List<RoomInfo>();
            OleDbConnection connection = null;
            try
            {
                connection = new OleDbConnection();
                connection.ConnectionString = connectionString;
                connection.Open();
                OleDbCommand command = connection.CreateCommand();
                command.CommandText = sql;
                AddParameters(command, values);
                OleDbDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    RoomInfo room = new RoomInfo();
                    // A non-numeric ID makes int.Parse throw mid-loop; the catch logs it and the
                    // method returns the rooms read before that row.
                    room.ID = int.Parse(reader["ID"].ToString());
                    room.PmsRoomNo = reader["PmsRoomNo"].ToString();
                    room.RoomCode = reader["RoomCode"].ToString();
                    room.BuildingCode = reader["BuildingCode"].ToString();
                    room.FloorCode = reader["FloorCode"].ToString();
                    list.Add(room);
                }
                connection.Close();
            }
            catch (Exception e)
            {
                logger.Error(name, e);
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
            return list;
        }

        private static void AddParameters(OleDbCommand command, object[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                // The names are only labels because OLE DB binds "?" by position; null becomes an
                // empty string, so a RoomInfo with a null FloorCode is stored with an empty
                // FloorCode.
                command.Parameters.AddWithValue("@p" + i, values[i] ?? string.Empty);
            }
        }
    }
}
