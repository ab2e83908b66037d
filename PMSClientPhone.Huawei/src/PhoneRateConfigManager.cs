/*
 * Stores and reads call-rate rows and a list of free phone numbers in Jet/Access databases, and
 * looks up a short number for a long one. Rate rows use a database file found by GetDir,
 * free-phone rows use the "ConnectionString" entry of the application config, and the number
 * lookup uses a file path from the loaded Huawei setting. Each method opens its own connection,
 * runs one command and closes the connection in finally, so no connection is shared between calls.
 * The connection string and the setting are static and built once, when the class is first used.
 * Failures are logged; only ModifyPhoneRate passes them on to the caller.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data.OleDb;

using log4net;

using PMS.Client.Phone;
using PMS.Client.Model;
using System.Configuration;
using System.Deployment.Application;

namespace PMS.Client.Phone.Huawei
{
    public class PhoneRateConfigManager
    {
        /// <summary>
        /// Built once from GetDir when the class is first used: if GetDir returns "C:\app", the
        /// data source is "C:\app\huawei.mdb".
        /// </summary>
        public static string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + GetDir() + "\\huawei.mdb;Persist Security Info=True";

        private static readonly ILog logger = LogManager.GetLogger(typeof(PhoneRateConfigManager));

        /// <summary>
        /// Loaded once when the type initializes; if LoadSetting throws, every later use of this
        /// class fails with a TypeInitializationException.
        /// </summary>
        private static HuaweiSetting setting = HuaweiSettingManager.GetInstance().LoadSetting();

        /// <summary>
        /// Uses the ClickOnce data folder when the application is network-deployed, otherwise the
        /// folder holding this assembly.
        /// </summary>
        private static string GetDir()
        {
            string dir = "";
            try
            {
                // CurrentDeployment throws when the application was not deployed through
                // ClickOnce, which sends control to the fallback below.
                dir = System.Deployment.Application.ApplicationDeployment.CurrentDeployment.DataDirectory;
                dir = dir + "\\Client\\Phone\\Huawei";
            }
            catch (Exception)
            {
                string path = System.Reflection.Assembly.GetExecutingAssembly().Location;
                int index = path.LastIndexOfAny(new char[] { '\\', '/' });
                // Keeps everything before the last backslash or slash, so "C:\app\x.dll" becomes "C:\app"
                // with no trailing separator, which suits the "\\huawei.mdb" appended later.
                dir = path.Substring(0, index);
            }
            return dir;
        }

        /// <summary>
        /// Returns the first row with the given TypeID, or null when no row matches or the query
        /// fails before a row is read.
        /// </summary>
        public static PhoneRate GetPhoneRate(int typeID)
        {
            PhoneRate rate = null;
            OleDbConnection connection = null;
            try
            {
                connection = new OleDbConnection();
                connection.ConnectionString = connectionString;

                connection.Open();
                OleDbCommand command = connection.CreateCommand();
                // TypeID is an int, so the formatted text holds only digits and an optional minus
                // sign.
                command.CommandText = string.Format("SELECT * FROM T_PhoneRate where TypeID={0}", typeID);
                OleDbDataReader dataReader = command.ExecuteReader();

                if (dataReader.Read())
                {
                    rate = new PhoneRate();
                    rate.TypeID = typeID;
                    // Each value goes through ToString and then Parse, so a NULL column becomes ""
                    // and makes Parse throw, which is logged by the catch below.
                    rate.FirstTime = Int32.Parse(dataReader["FirstTime"].ToString());
                    rate.FirstRate = double.Parse(dataReader["FirstRate"].ToString());
                    rate.UnitTime = Int32.Parse(dataReader["UnitTime"].ToString());
                    rate.UnitRate = double.Parse(dataReader["UnitRate"].ToString());
                }

                connection.Close();
            }
            catch (Exception ex)
            {
                logger.Error("GetPhoneRate", ex);
            }
            finally
            {
                // connection is null only if the constructor itself threw; calling Close on a
                // connection that is already closed has no effect, so this also covers the success
                // path.
                if (connection != null)
                {
                    connection.Close();
                }
            }
            return rate;
        }

        /// <summary>
        /// Errors are logged and thrown on to the caller; a TypeID with no row updates nothing.
        /// </summary>
        public static void ModifyPhoneRate(PhoneRate phoneRate)
        {
            OleDbConnection connection = null;
            try
            {
                connection = new OleDbConnection();
                connection.ConnectionString = connectionString;

                connection.Open();
                OleDbCommand command = connection.CreateCommand();
                // The doubles are formatted with the invariant culture, so 0.5 stays "0.5" where the
                // decimal separator is a comma.
                command.CommandText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "UPDATE T_PhoneRate SET FirstTime={0}, FirstRate={1}, UnitTime={2}, UnitRate={3} WHERE TypeID={4}",
                    phoneRate.FirstTime, phoneRate.FirstRate, phoneRate.UnitTime, phoneRate.UnitRate, phoneRate.TypeID);
                command.ExecuteNonQuery();

                connection.Close();
            }
            catch (Exception ex)
            {
                logger.Error("ModifyPhoneRate", ex);
                // Rethrowing keeps the original stack trace, so callers can react to a failed
                // save.
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Reads every PhoneNo from T_FreePhone in the order the provider returns the rows. On
        /// failure the error is logged and the numbers read before it are returned, so an empty
        /// list can mean either no rows or a database that was not reached.
        /// </summary>
        public static List<string> GetFreePhoneList()
        {
            List<string> phoneList = new List<string>();
            OleDbConnection connection = null;
            try
            {
                connection = new OleDbConnection();
                // Throws NullReferenceException, caught and logged below, if the config has no
                // entry named "ConnectionString".
                connection.ConnectionString = ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();

                connection.Open();
                OleDbCommand command = connection.CreateCommand();
                command.CommandText = "SELECT * FROM T_FreePhone";
                OleDbDataReader dataReader = command.ExecuteReader();

                while (dataReader.Read())
                {
                    phoneList.Add(dataReader["PhoneNo"].ToString());
                }

                connection.Close();
            }
            catch (Exception ex)
            {
                logger.Error("GetFreePhoneList", ex);
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
            return phoneList;
        }

        /// <summary>
        /// Adds one row holding the phone's number; its ID is not sent, and errors are logged only,
        /// so the caller cannot tell whether the insert happened.
        /// </summary>
        public static void CreateFreePhone(FreePhone phone)
        {
            OleDbConnection connection = null;
            try
            {
                connection = new OleDbConnection();
                connection.ConnectionString = ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();

                connection.Open();
                OleDbCommand command = connection.CreateCommand();
                command.CommandText = "INSERT INTO T_FreePhone(PhoneNo) VALUES (?)";
                // OleDb parameters are bound by position, not by name; a null number is stored as
                // an empty string.
                command.Parameters.AddWithValue("?", phone.PhoneNo ?? "");
                command.ExecuteNonQuery();
                connection.Close();
            }
            catch (Exception ex)
            {
                logger.Error("CreateFreePhone", ex);
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Sets PhoneNo on the row whose ID matches phone.ID; no match updates nothing and raises
        /// no error.
        /// </summary>
        public static void ModifyFreePhone(FreePhone phone)
        {
            OleDbConnection connection = null;
            try
            {
                connection = new OleDbConnection();
                connection.ConnectionString = ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();

                connection.Open();
                OleDbCommand command = connection.CreateCommand();
                // The ID is written into the SQL text while the number is sent as the single
                // positional parameter.
                command.CommandText = string.Format("UPDATE T_FreePhone SET PhoneNo=? WHERE ID={0}", phone.ID);
                command.Parameters.AddWithValue("?", phone.PhoneNo ?? "");
                command.ExecuteNonQuery();
                connection.Close();
            }
            catch (Exception ex)
            {
                logger.Error("ModifyFreePhone", ex);
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Removes the row with this ID; an ID with no row deletes nothing, and errors are only
        /// logged.
        /// </summary>
        public static void DeleteFreePhone(int id)
        {
            OleDbConnection connection = null;
            try
            {
                connection = new OleDbConnection();
                connection.ConnectionString = ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();

                connection.Open();
                OleDbCommand command = connection.CreateCommand();
                command.CommandText = string.Format("DELETE FROM T_FreePhone WHERE ID={0}", id);
                command.ExecuteNonQuery();
                connection.Close();
            }
            catch (Exception ex)
            {
                logger.Error("DeleteFreePhone", ex);
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Returns a FreePhone for the first row with this ID, or null when there is none or the
        /// query fails.
        /// </summary>
        public static FreePhone GetFreePhone(int id)
        {
            FreePhone phone = null;
            OleDbConnection connection = null;
            try
            {
                connection = new OleDbConnection();
                connection.ConnectionString = ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();

                connection.Open();
                OleDbCommand command = connection.CreateCommand();
                command.CommandText = string.Format("SELECT * FROM T_FreePhone where ID={0}", id);
                OleDbDataReader dataReader = command.ExecuteReader();

                if (dataReader.Read())
                {
                    phone = new FreePhone();
                    // ID is taken from the argument rather than read from the row, since the row
                    // was selected by it.
                    phone.ID = id;
                    phone.PhoneNo = dataReader["PhoneNo"].ToString();
                }

                connection.Close();
            }
            catch (Exception ex)
            {
                logger.Error("GetFreePhone", ex);
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
            return phone;
        }

        /// <summary>
        /// Returns "" when no row matches or the query fails, so callers cannot tell these cases
        /// apart.
        /// </summary>
        public static string GetShortPhoneNo(string longPhoneNo)
        {
            String shortPhoneNo = "";
            OleDbConnection connection = null;
            try
            {
                connection = new OleDbConnection();
                // Builds a separate connection string from the setting's file path on each call,
                // independent of connectionString above.
                connection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + setting.HwhotelFilePath;

                connection.Open();
                OleDbCommand command = connection.CreateCommand();
                command.CommandText = "SELECT * FROM 长短号对照表 where 长号=?";
                // A null argument is sent as "", so only rows whose key column holds an empty
                // string can match.
                command.Parameters.AddWithValue("?", longPhoneNo ?? "");
                OleDbDataReader dataReader = command.ExecuteReader();

                // Every matching row overwrites the result, so the last row read wins: matches
                // giving "801" and then "802" return "802".
                while (dataReader.Read())
                {
                    shortPhoneNo = dataReader["短号"].ToString();
                }

                connection.Close();
            }
            catch (Exception ex)
            {
                logger.Error("GetShortPhoneNo", ex);
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
            return shortPhoneNo;
        }
    }


    /// <summary>
    /// Holds one rate row: GetPhoneRate fills it from T_PhoneRate and ModifyPhoneRate writes it
    /// back, with TypeID choosing the row.
    /// </summary>
    public class PhoneRate
    {
        private int typeID;
        private int firstTime;
        private double firstRate;
        private int unitTime;
        private double unitRate;

        public int TypeID
        {
            get { return typeID; }
            set { typeID = value; }
        }

        public int FirstTime
        {
            get { return firstTime; }
            set { firstTime = value; }
        }

        public double FirstRate
        {
            get { return firstRate; }
            set { firstRate = value; }
        }

        public int UnitTime
        {
            get { return unitTime; }
            set { unitTime = value; }
        }

        public double UnitRate
        {
            get { return unitRate; }
            set { unitRate = value; }
        }
    }

}
