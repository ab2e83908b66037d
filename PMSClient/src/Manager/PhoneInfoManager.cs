/*
 * Stores and reads departments and phone numbers in the T_Department and T_PhoneNo tables through
 * OLE DB, using static methods that share only the connectionString and logger fields. Each method
 * opens its own connection, runs one or two commands, and closes the connection again in finally.
 * The write methods log any exception and then rethrow it. The read methods log it and return
 * whatever they have built so far. DeleteDepartment removes a department's phone rows before the
 * department row, and GetPhones reads from T_DepartmentPhone rather than T_PhoneNo.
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
	/// Summary description for PhoneInfoManager.
	/// </summary>
	public class PhoneInfoManager
	{
        /// <summary>
        /// Read once when the type is first used. A missing "ConnectionString" entry makes ToString
        /// throw, which surfaces as a TypeInitializationException on every later call. Every method
        /// below opens its own connection, and logs and swallows any exception, so callers get no
        /// failure signal.
        /// </summary>
        public static string connectionString = ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();
        /// <summary>
        /// Every method logs errors through this logger, using its own method name as the message.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(PhoneInfoManager));

        /// <summary>
        /// Inserts one department row with its name and fee bound as parameters. Any generated ID
        /// is not read back into the department object.
        /// </summary>
        public static void CreateDepartment(Department department)
        {
            OleDbConnection connection = null;
            try 
            {
                connection = new OleDbConnection();
                connection.ConnectionString = connectionString;
                connection.Open();
                OleDbCommand command = connection.CreateCommand();
                // OLE DB binds "?" placeholders by position, not by name. The order of
                // AddWithValue calls must match the order of "?" in the text.
                command.CommandText = @"INSERT INTO T_Department(Name, BaseFee) VALUES (?, ?)";
                // A null name is stored as an empty string.
                command.Parameters.AddWithValue("@Name", department.Name ?? string.Empty);
                command.Parameters.AddWithValue("@BaseFee", department.BaseFee);
                command.ExecuteNonQuery();
                // Close also runs in finally, and closing an already closed OleDbConnection does
                // not throw.
                connection.Close();
            }
            catch (Exception e)
            {
                logger.Error("CreateDepartment", e);
                // A bare throw keeps the original stack trace, so the caller sees the real OLE DB
                // error.
                throw;
            }
            finally
            {
                if(connection != null)
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Updates the row whose ID equals department.ID. If no row matches, nothing changes and no
        /// error is raised.
        /// </summary>
        public static void ModifyDepartment(Department department)
        {
            OleDbConnection connection = null;
            try 
            {
                connection = new OleDbConnection();
                connection.ConnectionString = connectionString;
                connection.Open();
                OleDbCommand command = connection.CreateCommand();
                // The integer ID is formatted into the text, and only Name and BaseFee are bound.
                // For example, ID 7 gives "... WHERE ID=7", and the two "?" still bind Name then
                // BaseFee.
                command.CommandText = string.Format(@"UPDATE T_Department SET Name=?, BaseFee=? WHERE ID={0}", department.ID);
                command.Parameters.AddWithValue("@Name", department.Name ?? string.Empty);
                command.Parameters.AddWithValue("@BaseFee", department.BaseFee);
                command.ExecuteNonQuery();
                connection.Close();
            }
            catch (Exception e)
            {
                logger.Error("ModifyDepartment", e);
                throw;
            }
            finally
            {
                if(connection != null)
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Deletes one department together with every phone row that references it.
        /// </summary>
        public static void DeleteDepartment(int id)
        {
            OleDbConnection connection = null;
            try 
            {
                connection = new OleDbConnection();
                connection.ConnectionString = connectionString;
                connection.Open();
                OleDbCommand command = connection.CreateCommand();
                // Phone rows of the department are removed before the department row itself.
                command.CommandText = string.Format(@"DELETE FROM T_PhoneNo WHERE DepartmentID={0}", id);
                // Each delete takes effect on its own. If the department delete fails, the phone
                // rows stay deleted and the exception is rethrown.
                command.ExecuteNonQuery();
                command.CommandText = string.Format(@"DELETE FROM T_Department WHERE ID={0}", id);
                command.ExecuteNonQuery();
                connection.Close();
            }
            catch (Exception e)
            {
                logger.Error("DeleteDepartment", e);
                throw;
            }
            finally
            {
                if(connection != null)
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Returns null when no row matches or when the query fails.
        /// </summary>
        public static Department GetDepartment(int id)
        {
            // This stays null unless a row is read.
            Department department = null;
            OleDbConnection connection = null;
            try 
            {
                connection = new OleDbConnection();
                connection.ConnectionString = connectionString;
                connection.Open();
                OleDbCommand command = connection.CreateCommand();
                command.CommandText = string.Format(@"SELECT * FROM T_Department where ID={0}", id);
                OleDbDataReader reader = command.ExecuteReader();
                if (reader.Read()) 
                {
                    department = new Department();
                    // The ID comes from the argument, not from the row.
                    department.ID = id;
                    department.Name = reader["Name"].ToString();
                    // BaseFee is parsed from its string form with the current culture. If the
                    // parse fails, the department assigned above is still returned, with BaseFee
                    // left unset.
                    department.BaseFee = double.Parse(reader["BaseFee"].ToString());
                }
                connection.Close();
            }
            catch (Exception e)
            {
                logger.Error("GetDepartment", e);
            }
            finally
            {
                if(connection != null)
                {
                    connection.Close();
                }
            }
            return department;
        }

        /// <summary>
        /// On failure, returns the rows read before the error, or an empty list.
        /// </summary>
        public static List<Department> GetDepartments()
        {
            // Created before the try, so callers always get a list, never null.
            List<Department> list = new List<Department>();
            OleDbConnection connection = null;
            try
            {
                connection = new OleDbConnection();
                connection.ConnectionString = connectionString;
                connection.Open();
                OleDbCommand command = connection.CreateCommand();
                command.CommandText = string.Format(@"SELECT * FROM T_Department");
                OleDbDataReader reader = command.ExecuteReader();
                while (reader.Read()) 
                {
                    Department department = new Department();
                    // A value that does not parse ends the loop. The catch then returns the rows
                    // added so far.
                    department.ID = int.Parse(reader["ID"].ToString());
                    department.Name = reader["Name"].ToString();
                    department.BaseFee = double.Parse(reader["BaseFee"].ToString());
                    list.Add(department);
                }
                connection.Close();
            }
            catch (Exception e)
            {
                logger.Error("GetDepartments", e);
            }
            finally
            {
                if(connection != null)
                {
                    connection.Close();
                }
            }
            return list;
        }

		/// <summary>
		/// Inserts a phone row. PhoneNo, ShortNo and LongNo are bound as parameters, while PbxNo
		/// and DepartmentID are formatted into the text.
		/// </summary>
		public static void CreatePhone(PhoneInfo phone)
		{
			OleDbConnection connection = null;
			try
			{
				connection = new OleDbConnection();
				connection.ConnectionString = connectionString;
				connection.Open();
				OleDbCommand command = connection.CreateCommand();
				// -1 stands for "no department" and is stored as -1.
				if(phone.DepartmentID != -1) 
				{
					// PbxNo is written as quoted text built from the integer PhoneNoPort. The
					// three "?" are bound in the order PhoneNo, ShortNo, LongNo.
					command.CommandText = string.Format(@"INSERT INTO T_PhoneNo(PhoneNo, ShortNo, LongNo, PbxNo, DepartmentID) VALUES (?, ?, ?, '{0}', {1})", phone.PhoneNoPort, phone.DepartmentID);
				}
				else 
				{
					// This gives the same text as the branch above when DepartmentID is -1. For
					// example, PhoneNoPort 12 gives VALUES (?, ?, ?, '12', -1).
					command.CommandText = string.Format(@"INSERT INTO T_PhoneNo(PhoneNo, ShortNo, LongNo, PbxNo, DepartmentID) VALUES (?, ?, ?, '{0}', {1})", phone.PhoneNoPort, -1);
				}
				// These three calls must stay in this order to match the "?" positions. A null
				// value is stored as an empty string.
				command.Parameters.AddWithValue("@PhoneNo", phone.PhoneNo ?? string.Empty);
				command.Parameters.AddWithValue("@ShortNo", phone.ShortPhoneNo ?? string.Empty);
				command.Parameters.AddWithValue("@LongNo", phone.LongPhoneNo ?? string.Empty);
				command.ExecuteNonQuery();
				connection.Close();
			}
			catch(Exception e)
			{
				logger.Error("CreatePhone", e);
				throw;
			}
			finally
			{
				if(connection != null)
				{
					connection.Close();
				}
			}
		}

		/// <summary>
		/// Rewrites every column of the phone row with ID equal to phone.ID, using the same -1
		/// handling as CreatePhone.
		/// </summary>
		public static void ModifyPhone(PhoneInfo phone)
		{
			OleDbConnection connection = null;
			try 
			{
				connection = new OleDbConnection();
				connection.ConnectionString = connectionString;
				connection.Open();
				OleDbCommand command = connection.CreateCommand();
				if(phone.DepartmentID != -1) 
				{
					// For example, ID 5, PhoneNoPort 12 and DepartmentID 3 give "... PbxNo='12',
					// DepartmentID=3 WHERE ID=5".
					command.CommandText = string.Format(@"UPDATE T_PhoneNo SET PhoneNo=?, ShortNo=?, LongNo=?, PbxNo='{0}', DepartmentID={1} WHERE ID={2}", phone.PhoneNoPort, phone.DepartmentID, phone.ID);
				} 
				else 
				{
					command.CommandText = string.Format(@"UPDATE T_PhoneNo SET PhoneNo=?, ShortNo=?, LongNo=?, PbxNo='{0}', DepartmentID={1} WHERE ID={2}", phone.PhoneNoPort, -1, phone.ID);
				}
				command.Parameters.AddWithValue("@PhoneNo", phone.PhoneNo ?? string.Empty);
				command.Parameters.AddWithValue("@ShortNo", phone.ShortPhoneNo ?? string.Empty);
				command.Parameters.AddWithValue("@LongNo", phone.LongPhoneNo ?? string.Empty);
				command.ExecuteNonQuery();
				connection.Close();
			}
			catch (Exception e)
			{
				logger.Error("ModifyPhone", e);
				throw;
			}
			finally
			{
				if(connection != null)
				{
					connection.Close();
				}
			}
		}

		/// <summary>
		/// Removes a single phone row. A missing ID is not an error.
		/// </summary>
		public static void DeletePhone(int id)
		{
			OleDbConnection connection = null;
			try 
			{
				connection = new OleDbConnection();
                connection.ConnectionString = connectionString;
                connection.Open();
                OleDbCommand command = connection.CreateCommand();
				command.CommandText = string.Format(@"DELETE FROM T_PhoneNo WHERE ID={0}", id);
                command.ExecuteNonQuery();
                connection.Close();
			}
			catch (Exception e)
			{
				logger.Error("DeletePhone", e);
				throw;
			}
			finally
			{
				if(connection != null)
				{
					connection.Close();
				}
			}
		}

		/// <summary>
		/// Returns null when no row matches or the query fails before a row is read.
		/// </summary>
		public static PhoneInfo GetPhone(int id)
		{
			PhoneInfo v = null;
            OleDbConnection connection = null;
            try
            {
                connection = new OleDbConnection();
                connection.ConnectionString = connectionString;
                connection.Open();
                OleDbCommand command = connection.CreateCommand();
				command.CommandText = string.Format(@"SELECT * FROM T_PhoneNo where ID={0}", id);
                OleDbDataReader reader = command.ExecuteReader();
                if (reader.Read()) 
                {
                    // v is assigned before any parse runs. If a parse below throws, this partly
                    // filled object is what the method returns.
                    v = new PhoneInfo();
					v.ID = id;
					v.PhoneNo = reader["PhoneNo"].ToString();
					v.ShortPhoneNo = reader["ShortNo"].ToString();
					v.LongPhoneNo = reader["LongNo"].ToString();
					// PbxNo must parse as an int, or the read fails and null is returned.
					v.PhoneNoPort = int.Parse(reader["PbxNo"].ToString());
					// Read as a string first, so that a NULL column can be told apart from a
					// number.
					string departmentID = reader["DepartmentID"].ToString();
					// A NULL column reads as "", which leaves DepartmentID at whatever PhoneInfo
					// gives it by default.
					if(departmentID != "")
					{
						v.DepartmentID = int.Parse(departmentID);
					}
                }
                connection.Close();
            }
            catch(Exception e) 
            {
                logger.Error("GetPhone", e);
            }
            finally
            {
                if(connection != null)
                {
                    connection.Close();
                }
            }
			return v;
		}

		/// <summary>
		/// Builds one PhoneInfo per row of T_DepartmentPhone. On failure, the list keeps the rows
		/// read before the error.
		/// </summary>
		public static List<PhoneInfo> GetPhones()
		{
			List<PhoneInfo> list = new List<PhoneInfo>();
			OleDbConnection connection = null;
			try
			{
				connection = new OleDbConnection();
				connection.ConnectionString = connectionString;
				connection.Open();
				OleDbCommand command = connection.CreateCommand();
				// Reads from T_DepartmentPhone rather than T_PhoneNo. That source must supply the
				// columns ID, PhoneNo, ShortNo, LongNo, PbxNo and DepartmentID.
				command.CommandText = string.Format(@"SELECT * FROM T_DepartmentPhone");
				OleDbDataReader reader = command.ExecuteReader();
				while (reader.Read()) 
				{
					PhoneInfo v = new PhoneInfo();
					// Unlike GetPhone, the ID here comes from the row itself.
					v.ID = int.Parse(reader["ID"].ToString());
					v.PhoneNo = reader["PhoneNo"].ToString();
					v.ShortPhoneNo = reader["ShortNo"].ToString();
					v.LongPhoneNo = reader["LongNo"].ToString();
					v.PhoneNoPort = int.Parse(reader["PbxNo"].ToString());
					string departmentID = reader["DepartmentID"].ToString();
					// An empty string means NULL, and DepartmentID then keeps the PhoneInfo
					// default.
					if(departmentID != "")
					{
						v.DepartmentID = int.Parse(departmentID);
					}
					// A row is added only after all its parses succeed, so the list never holds a
					// half-filled entry.
					list.Add(v);
				}
				connection.Close();
			}
			catch (Exception e)
			{
				logger.Error("GetPhones", e);
			}
			finally
			{
				if(connection != null)
				{
					connection.Close();
				}
			}
			return list;
		}
		 
	}
}
