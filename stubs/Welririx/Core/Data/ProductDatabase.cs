// Stand-in for the Welririx framework (Core.Data): the product family's SQLite database, the file
// named by the "Database" setting of Web.config (or the host's --db); a missing file is created from
// the schema named by the "Schema" setting.
using System.Configuration;
using System.Data;
using System.IO;
using System.Web;
using Mono.Data.Sqlite;

namespace Welririx.Core.Data
{
	public static class ProductDatabase
	{
		/// <summary>Set by the host to point the site at another database file.</summary>
		public static string PathOverride;

		public static string FilePath
		{
			get { return PathOverride ?? SitePath(ConfigurationManager.AppSettings["Database"]); }
		}

		/// <summary>A path relative to the site root.</summary>
		public static string SitePath(string p_RelativePath)
		{
			return Path.Combine(HttpRuntime.AppDomainAppPath ?? System.AppDomain.CurrentDomain.BaseDirectory, p_RelativePath);
		}

		public static IDbConnection Open()
		{
			bool create = !File.Exists(FilePath);
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			SqliteConnection connection = new SqliteConnection("Data Source=" + FilePath);
			connection.Open();
			if (create)
			{
				Execute(connection, File.ReadAllText(SitePath(ConfigurationManager.AppSettings["Schema"])));
			}
			return connection;
		}

		/// <summary>Runs p_Sql with parameters @p0, @p1, ... taken from p_Values; gives the rows changed.</summary>
		public static int Execute(IDbConnection p_Connection, string p_Sql, params object[] p_Values)
		{
			using (IDbCommand command = CreateCommand(p_Connection, p_Sql, p_Values))
			{
				return command.ExecuteNonQuery();
			}
		}

		/// <summary>The rows of a query with parameters @p0, @p1, ...</summary>
		public static DataTable Query(string p_Sql, params object[] p_Values)
		{
			using (IDbConnection connection = Open())
			using (IDbCommand command = CreateCommand(connection, p_Sql, p_Values))
			using (IDataReader reader = command.ExecuteReader())
			{
				DataTable table = new DataTable();
				table.Load(reader);
				return table;
			}
		}

		public static IDbCommand CreateCommand(IDbConnection p_Connection, string p_Sql, params object[] p_Values)
		{
			IDbCommand command = p_Connection.CreateCommand();
			command.CommandText = p_Sql;
			for (int i = 0; i < p_Values.Length; i++)
			{
				IDbDataParameter parameter = command.CreateParameter();
				parameter.ParameterName = "@p" + i;
				parameter.Value = p_Values[i] is System.DateTime ? ((System.DateTime)p_Values[i]).ToString("yyyy-MM-dd HH:mm:ss") : (p_Values[i] ?? System.DBNull.Value);
				command.Parameters.Add(parameter);
			}
			return command;
		}
	}
}
