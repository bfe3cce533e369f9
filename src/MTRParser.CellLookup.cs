/*
 * Resolves a neighbour cell's name from its BCCH and BSIC by querying the database, first among
 * the serving cell's defined neighbours and then among all cells.
 */
using System;
using System.Data.SqlClient;

namespace Mitavel.Zenderel.PMR
{
	public partial class MTRParser
	{
		/// <summary>
		/// 计算出指定BCCH和BSIC的小区名：先在服务小区的邻区定义(cdd_RLNRP)中找，找不到再在全部小区
		/// (T_WY_CELL_BCCH_BSIC)中找；都找不到时result为null。
		/// </summary>
		/// <param name="servingCell">服务小区名</param>
		/// <param name="bcch">邻区的BCCH频点</param>
		/// <param name="nccBcc">邻区的BSIC，按NCC*10+BCC，如NCC为3、BCC为7时为37</param>
		/// <param name="result">找到的小区名</param>
		public void ParseUNDEFIEDCell(string servingCell, int bcch, int nccBcc, ref string result)
		{
			// GetConnection returns an already opened connection; the using block closes it.
			using (SqlConnection conn = (SqlConnection)Mitavel.Common.DBProvider.Get().GetConnection())
			{
				SqlCommand cmd = new SqlCommand("select n.CELLR from cdd_RLNRP n inner join T_WY_CELL_BCCH_BSIC c on c.Cell = n.CELLR " +
					"where n.CELL = @cell and c.BCCHNO = @bcch and c.BSIC = @bsic", conn);
				cmd.Parameters.AddWithValue("@cell", servingCell);
				cmd.Parameters.AddWithValue("@bcch", bcch);
				cmd.Parameters.AddWithValue("@bsic", nccBcc);
				object cell = cmd.ExecuteScalar();
				if (cell == null || cell == DBNull.Value)
				{
					// The same command and parameters are reused. @cell stays attached but this
					// query does not read it.
					cmd.CommandText = "select Cell from T_WY_CELL_BCCH_BSIC where BCCHNO = @bcch and BSIC = @bsic";
					cell = cmd.ExecuteScalar();
				}
				// ExecuteScalar gives the first column of the first row. If several cells share
				// the BCCH and BSIC, whichever row comes first is returned, since there is no
				// ordering.
				result = (cell == null || cell == DBNull.Value) ? null : cell.ToString();
			}
		}
	}
}
