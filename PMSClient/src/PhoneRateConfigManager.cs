/*
 * Reads and writes the T_PhoneRate and T_FreePhone tables over OLE DB. Every call opens a new
 * connection from the "ConnectionString" configuration entry and closes it before returning. Reads
 * map each row by column name into PhoneRate objects, phone-number strings or a FreePhone, and
 * every insert, update and delete goes through Execute. All exceptions are logged and swallowed. A
 * caller therefore cannot tell a failed write from a successful one, and after a failed read it
 * sees an empty or short list, or null.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.OleDb;
using log4net;
using PMS.Client.Model;

namespace PMS.Client
{
    /// <summary>
    /// 费率与免费号码配置(T_PhoneRate, T_FreePhone)
    /// </summary>
    public class PhoneRateConfigManager
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(PhoneRateConfigManager));

        private static string ConnectionString
        {
            // The indexer yields null for a missing entry, so ToString then throws. Because this
            // property is read inside each method's try block, that failure is logged like any
            // other.
            get { return ConfigurationManager.ConnectionStrings["ConnectionString"].ToString(); }
        }

        /// <summary>
        /// 获得全部费率; 出错时返回已读到的部分
        /// </summary>
        public static List<PhoneRate> GetPhoneRateList()
        {
            List<PhoneRate> rateList = new List<PhoneRate>();
            OleDbConnection connection = null;
            try
            {
                connection = new OleDbConnection();
                connection.ConnectionString = ConnectionString;

                connection.Open();
                OleDbCommand command = connection.CreateCommand();
                command.CommandText = "SELECT * FROM T_PhoneRate";
                OleDbDataReader dataReader = command.ExecuteReader();

                // Each column goes through ToString and then Parse, so a NULL value becomes an
                // empty string, makes Parse throw and ends the loop. For example, with a NULL
                // Discount in the third row, only the first two rates are returned.
                while (dataReader.Read())
                {
                    PhoneRate rate = new PhoneRate();
                    rate.ID = Int32.Parse(dataReader["ID"].ToString());
                    rate.Header = dataReader["Header"].ToString();
                    rate.TypeName = dataReader["TypeName"].ToString();
                    rate.FirstTime = Int32.Parse(dataReader["FirstTime"].ToString());
                    rate.FirstRate = double.Parse(dataReader["FirstRate"].ToString());
                    rate.UnitTime = Int32.Parse(dataReader["UnitTime"].ToString());
                    rate.UnitRate = double.Parse(dataReader["UnitRate"].ToString());
                    rate.Discount = double.Parse(dataReader["Discount"].ToString());
                    rate.Surcharge = double.Parse(dataReader["Surcharge"].ToString());
                    rateList.Add(rate);
                }

                // Closing here and again in finally does no harm, since Close may be called on a
                // connection that is already closed.
                connection.Close();
            }
            catch (Exception ex)
            {
                logger.Error("GetPhoneRateList", ex);
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
            return rateList;
        }

        /// <summary>
        /// 获得全部免费号码; 出错时返回已读到的部分
        /// </summary>
        public static List<string> GetFreePhoneList()
        {
            List<string> phoneList = new List<string>();
            OleDbConnection connection = null;
            try
            {
                connection = new OleDbConnection();
                connection.ConnectionString = ConnectionString;

                connection.Open();
                OleDbCommand command = connection.CreateCommand();
                command.CommandText = "SELECT * FROM T_FreePhone";
                OleDbDataReader dataReader = command.ExecuteReader();

                while (dataReader.Read())
                {
                    // Only PhoneNo is kept; the IDs and notes of the rows are not returned.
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

        public static void CreateFreePhone(FreePhone phone)
        {
            // Only PhoneNo is written; Note is set neither by this insert nor by ModifyFreePhone.
            Execute("CreateFreePhone", "INSERT INTO T_FreePhone(PhoneNo) VALUES (?)", phone.PhoneNo ?? "");
        }

        public static void ModifyFreePhone(FreePhone phone)
        {
            Execute("ModifyFreePhone", "UPDATE T_FreePhone SET PhoneNo=? WHERE ID=?", phone.PhoneNo ?? "", phone.ID);
        }

        /// <summary>
        /// 根据ID获得免费号码; 没有时返回null
        /// </summary>
        public static FreePhone GetFreePhone(int id)
        {
            FreePhone phone = null;
            OleDbConnection connection = null;
            try
            {
                connection = new OleDbConnection();
                connection.ConnectionString = ConnectionString;

                connection.Open();
                OleDbCommand command = connection.CreateCommand();
                command.CommandText = "SELECT * FROM T_FreePhone where ID=?";
                command.Parameters.AddWithValue("?", id);
                OleDbDataReader dataReader = command.ExecuteReader();

                if (dataReader.Read())
                {
                    phone = new FreePhone();
                    // ID comes from the argument rather than the row. If reading Note throws, the
                    // error is logged and a FreePhone is returned with PhoneNo set and Note null.
                    // A failure before the row is read returns null.
                    phone.ID = id;
                    phone.PhoneNo = dataReader["PhoneNo"].ToString();
                    phone.Note = dataReader["Note"].ToString();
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

        public static void CreatePhoneRate(PhoneRate rate)
        {
            // Null Header or TypeName values are stored as empty strings. No ID is supplied, so
            // the insert leaves the ID column to the database.
            Execute("CreatePhoneRate", "INSERT INTO T_PhoneRate(Header, TypeName, FirstTime, FirstRate, UnitTime, UnitRate, Discount, Surcharge) VALUES (?, ?, ?, ?, ?, ?, ?, ?)",
                rate.Header ?? "", rate.TypeName ?? "", rate.FirstTime, rate.FirstRate, rate.UnitTime, rate.UnitRate, rate.Discount, rate.Surcharge);
        }

        public static void ModifyPhoneRate(PhoneRate rate)
        {
            // ID goes last because it fills the ? in the WHERE clause, which comes after the eight
            // SET values.
            Execute("ModifyPhoneRate", "UPDATE T_PhoneRate SET Header=?, TypeName=?, FirstTime=?, FirstRate=?, UnitTime=?, UnitRate=?, Discount=?, Surcharge=? WHERE ID=?",
                rate.Header ?? "", rate.TypeName ?? "", rate.FirstTime, rate.FirstRate, rate.UnitTime, rate.UnitRate, rate.Discount, rate.Surcharge, rate.ID);
        }

        public static void DeletePhoneRate(int id)
        {
            // An ID that matches no row deletes nothing and raises no error.
            Execute("DeletePhoneRate", "DELETE FROM T_PhoneRate WHERE ID=?", id);
        }

        /// <summary>
        /// 执行带参数(按顺序绑定到?)的费率与免费号码修改语句
        /// </summary>
        private static void Execute(string name, string sql, params object[] values)
        {
            OleDbConnection connection = null;
            try
            {
                connection = new OleDbConnection();
                connection.ConnectionString = ConnectionString;

                connection.Open();
                OleDbCommand command = connection.CreateCommand();
                command.CommandText = sql;
                foreach (object value in values)
                {
                    // OLE DB ignores parameter names, so each one is named ? and only their order
                    // counts. AddWithValue picks the parameter type from the value's runtime type,
                    // here string, int or double.
                    command.Parameters.AddWithValue("?", value);
                }
                command.ExecuteNonQuery();
                connection.Close();
            }
            catch (Exception ex)
            {
                // The caller's name labels the log entry; the SQL text itself is not logged.
                logger.Error(name, ex);
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
        }
    }
}
