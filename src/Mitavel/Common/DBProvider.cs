using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace Mitavel.Common
{
	/// <summary>
	/// 数据库连接提供者。所有连接都取自配置项 Mitavel.DBProvider.root 的连接串。
	/// </summary>
	public class DBProvider
	{
		private DBProvider()
		{
		}

		public static DBProvider Get()
		{
			return new DBProvider();
		}

		/// <summary>
		/// The arguments name the provider in the callers; every caller uses the root connection.
		/// </summary>
		public static DBProvider Get(string name, string arg)
		{
			return new DBProvider();
		}

		/// <summary>
		/// 返回已打开的连接，由调用者关闭。
		/// </summary>
		public IDbConnection GetConnection()
		{
			SqlConnection conn = new SqlConnection(ConfigurationManager.AppSettings["Mitavel.DBProvider.root"]);
			conn.Open();
			return conn;
		}
	}
}
