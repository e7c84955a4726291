using System;
using Mono.Data.Sqlite;
using System.Data;
using System.Collections;

namespace talveren
{
	/// <summary>
	/// Database handling class. Uses SQLite (Mono.Data.Sqlite).
	/// </summary>
	public class Sql
	{
		/// <summary>
		/// Must be set to the database file path before any query runs; every connection string is
		/// conStr followed by this value.
		/// </summary>
		public static string dataBase = "";										// database containing tables and relations
        private const string conStr = "Data Source=";	// connect to SQLite database

		/////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Cleans up.
		/// </summary>
		public static void Cleanup()
		{
			try
			{
                dataBase = null;
			}
			catch (Exception e)
			{
				Log.writeError("[Sql].Cleanup", e);
			}
			finally
			{
			}
		}
		/////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Checks whether a column exists in a table.
		/// </summary>
		/// <param name="table">name of the table</param>
		/// <param name="column">name of the column</param>
		/// <returns>success</returns>
        public static bool ColumnExists(string table, string column)
        {
            bool ok = false;
            // Declared outside the try so the finally block can close it after a failure.
            SqliteConnection objSearchConnection = null;
            try
            {
                DataSet dsSearch = new DataSet();
                // Trim removes surrounding whitespace from the combined connection string, so a
                // path with stray spaces still opens.
                objSearchConnection = new SqliteConnection((conStr + dataBase).Trim());
                SqliteDataAdapter adapterSearch = new SqliteDataAdapter();
                objSearchConnection.Open();
                // Closing brackets in the names are doubled so a name like "a]b" stays one
                // bracketed identifier. TOP 1 keeps the probe to at most one row.
                SqliteCommand objSearchCommand = new SqliteCommand("SELECT TOP 1 [" + column.Replace("]", "]]") + "] FROM [" + table.Replace("]", "]]") + "]", objSearchConnection);
                adapterSearch.SelectCommand = objSearchCommand;
                adapterSearch.Fill(dsSearch);
                objSearchCommand.Connection.Close();
                objSearchConnection.Close();
                // Reached only when the select succeeded, so any failure (missing table, missing
                // column, no database) reads as "does not exist" and is not logged.
                ok = true;
            }
            catch
            {
            }
            finally
            {
                if (objSearchConnection != null) objSearchConnection.Close();
            }
            return ok;
        }
		/////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// SQL query returning a DataSet.
		/// </summary>
        public static DataSet Query(string sqlString)
        {
            // Created before the try so callers always get a DataSet; on failure it is empty and
            // the error is only logged.
            DataSet dsSearch = new DataSet();
            SqliteConnection objSearchConnection = null;
            try
            {
                objSearchConnection = new SqliteConnection((conStr + dataBase).Trim());
                SqliteDataAdapter adapterSearch = new SqliteDataAdapter();
                objSearchConnection.Open();
                SqliteCommand objSearchCommand = new SqliteCommand(sqlString, objSearchConnection);
                adapterSearch.SelectCommand = objSearchCommand;
                adapterSearch.Fill(dsSearch);
                objSearchCommand.Connection.Close();
                objSearchConnection.Close();
            }
            catch (Exception e)
            {
                Log.writeError("[Sql].Query", e);
            }
            finally
            {
                if (objSearchConnection != null) objSearchConnection.Close();
            }
            return dsSearch;
        }
		/////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// SQL query with param returning a DataSet.
		/// </summary>
        public static DataSet Query(string sqlString, ArrayList sqlParams)
        {
            DataSet dsSearch = new DataSet();
            SqliteConnection objSearchConnection = null;
            try
            {
                objSearchConnection = new SqliteConnection((conStr + dataBase).Trim());
                SqliteDataAdapter adapterSearch = new SqliteDataAdapter();
                objSearchConnection.Open();
                SqliteCommand objSearchCommand = new SqliteCommand(sqlString, objSearchConnection);
                adapterSearch.SelectCommand = objSearchCommand;
                // SQLite binds the named parameters by their names, so each placeholder needs a
                // parameter of the same name in the list.
                if (sqlParams.Count > 0)
                {
                    // Every element must be a SqliteParameter; any other type throws here, and the
                    // error is caught and logged. A null list also throws at the Count check.
                    foreach (SqliteParameter p in sqlParams)
                    {
                        // A SqliteParameter can belong to only one parameter collection, so the
                        // same parameter objects cannot be passed to a second query.
                        adapterSearch.SelectCommand.Parameters.Add(p);
                    }
                }
                adapterSearch.Fill(dsSearch);
                objSearchCommand.Connection.Close();
                objSearchConnection.Close();
            }
            catch (Exception e)
            {
                Log.writeError("[Sql].Query", e);
            }
            finally
            {
                if (objSearchConnection != null) objSearchConnection.Close();
            }
            return dsSearch;
        }
		/////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// SQL command without return (delete, insert, update).
		/// </summary>
        public static void NonQuery(string sqlCommand, ArrayList sqlParams)
        {
            // Created outside the try so the catch block can still close them after a failure.
            SqliteConnection objConnection = new SqliteConnection();
            SqliteCommand objCommand = new SqliteCommand();
            try
            {
                objConnection.ConnectionString = (conStr + dataBase).Trim();
                objCommand.CommandText = sqlCommand;
                objCommand.Connection = objConnection;
                objConnection.Open();
                // A null list means the command runs without parameters.
                if (sqlParams != null) objCommand.Parameters.AddRange(sqlParams.ToArray());
                objCommand.ExecuteNonQuery();
                objCommand.Connection.Close();
                objConnection.Close();
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed; callers get no signal that the command failed.
                Log.writeError("[Sql].NonQuery", e);
                // cleanup
                try { objCommand.Connection.Close(); }
                catch { }
                try { objConnection.Close(); }
                catch { }
            }
            finally
            {
            }
        }
		/////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Add a sql param.
		/// </summary>
        public static SqliteParameter AddSqlParameter(string parameterName, DbType databaseType, object value)
        {
			try
			{
                // Parameters are not passed through as regular Text. They need to be passed through in this format:
                SqliteParameter parameter = new SqliteParameter();
                parameter.ParameterName = parameterName;
                // The type is always set to string, whatever databaseType was passed, so the
                // provider converts each value as text.
                parameter.DbType = DbType.String;
                parameter.Value = value;
                return parameter;
			}
			catch (Exception e)
			{
				Log.writeError("[Sql].AddSqlParameter", e);
				return null;
			}
			finally
			{
			}
		}
    }
}
