/*
 * Runs SQL queries on background tasks, one after another in the order they were submitted.
 * BeginQuery chains each query onto the previous task. When a query finishes, its table goes into
 * a shared field and the event is raised, posted back to the caller's synchronization context when
 * there is one. EndQuery only reads that field, so it returns the table from the latest finished
 * query. Query catches every exception and hands back an empty table.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using Mitavel.Common;

namespace Mitavel.DataService
{
	/// <summary>
	/// 异步查询服务。BeginQuery 立即返回，查询在后台按提交顺序逐个执行；
	/// 每个查询完成后在调用 BeginQuery 的界面线程上触发一次 GetDataFinished，
	/// 事件处理中用 EndQuery 取得该查询的结果。
	/// </summary>
	public class CommonDataService
	{
		public event EventHandler GetDataFinished;

		/// <summary>
		/// Tail of the query chain; it starts as a completed task, so the first query runs at once.
		/// </summary>
		private Task lastQuery = Task.FromResult(0);

		private DataTable result = new DataTable();

		public CommonDataService()
		{
		}

		/// <summary>
		/// parameters为参数名和值交替，如 "@id", 1。
		/// </summary>
		public void BeginQuery(string sql, params object[] parameters)
		{
			// Captured on the calling thread, because the continuation runs on a pool thread.
			SynchronizationContext context = SynchronizationContext.Current;
			lastQuery = lastQuery.ContinueWith(delegate
			{
				DataTable table = Query(sql, parameters);
				if (context == null)
					Finish(table);
				else
					context.Post(delegate { Finish(table); }, null);
			});
		}

		/// <summary>
		/// 返回当前完成的查询结果；查询出错时为空表。
		/// </summary>
		public DataTable EndQuery()
		{
			return result;
		}

		private void Finish(DataTable table)
		{
			result = table;
			if (GetDataFinished != null)
				GetDataFinished(this, EventArgs.Empty);
		}

		private static DataTable Query(string sql, object[] parameters)
		{
			DataTable table = new DataTable();
			try
			{
				using (SqlConnection conn = (SqlConnection)DBProvider.Get().GetConnection())
				{
					SqlDataAdapter adapter = new SqlDataAdapter(sql, conn);
					adapter.SelectCommand.CommandTimeout = 600;
					// Names and values are read in pairs from index 0; a trailing name without a
					// value is skipped, e.g. {"@id", 1, "@x"} adds only @id.
					for (int i = 0; i + 1 < parameters.Length; i += 2)
						adapter.SelectCommand.Parameters.AddWithValue((string)parameters[i], parameters[i + 1]);
					adapter.Fill(table);
				}
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("CommonDataService: " + ex.Message);
				table = new DataTable();
			}
			return table;
		}
	}
}
