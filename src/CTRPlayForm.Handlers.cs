using System;
using System.ComponentModel;
using System.Windows.Forms;
using Steema.TeeChart;


namespace Mitavel.Zenderel.PMR
{
	/// <summary>
	/// Summary description for MG
	/// </summary>
	public partial class CTRPlayForm: System.Windows.Forms.Form
	{

		#region 声明器件
		/// <summary>
		/// Keeps the previous serving cell when the new value starts with "I-" or "E-", then cuts
		/// any parenthesised suffix, so "1234(56)" becomes "1234". Both arguments must be non-null
		/// because Trim runs before the null check.
		/// </summary>
		internal static string FilterInvalidCell(string old_cell, string cell)
		{
			old_cell = old_cell.Trim();
			cell = cell.Trim();
			if(cell == null)
				return old_cell;

			string new_cell = cell;
			if(cell.StartsWith("I-"))
				new_cell = old_cell;
			else if(cell.StartsWith("E-"))
				new_cell = old_cell;
		
			// Without a "(" the cell text comes back whole.
			int pos = new_cell.IndexOf("(", 0);
			if(pos == -1)
				return new_cell;
			else
				return new_cell.Substring(0, pos);
			
		}


		/// <summary>
		/// Clicking a chart point moves the progress bar to that point's X value; this is ignored
		/// while replay is running.
		/// </summary>
		private void tchartMTRPlaying_ClickSeries(object sender, Steema.TeeChart.Styles.Series s, int valueIndex, System.Windows.Forms.MouseEventArgs e)
		{
			if(isplaying == true)
				return ;
			// The X value has to fall inside the scroll bar's Minimum..Maximum, or setting Value
			// throws.
			hsbProgress.Value  = Convert.ToInt32(s.XValues[valueIndex]);
		}

		private void tchartMTRPlaying_ClickLegend(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			tchartMTRPlaying.Refresh();
		}

	

		private System.Data.IDbConnection GetConnection()
		{
			// The connection is opened before it is returned, so the caller owns it and must close
			// or dispose it.
			System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["Mitavel.DBProvider.root"]);
			conn.Open() ;
			return conn;
		}

		private void lblNCell1Val_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Label lbl = sender as System.Windows.Forms.Label;
			if(lbl == null)
				return;
			// The parse assumes fixed positions: one digit at index 10, one at index 12, the BCCH
			// from index 14 up to "(", and the RX level between "(" and ")". A label of a different
			// shape throws.
			if(lbl.Text.StartsWith("UNDEFINED"))
			{
				int ncc = Convert.ToInt16(lbl.Text.Substring(10, 1));
				int bcc = Convert.ToInt16(lbl.Text.Substring(12, 1));
				int bcch = Convert.ToInt16(lbl.Text.Substring(14, lbl.Text.IndexOf("(") - 14));
				// NCC and BCC form the two-digit number the lookup takes, e.g. 3 and 7 give 37.
				int nccBcc = ncc*10+bcc;
				string rxLevel = lbl.Text.Substring(lbl.Text.IndexOf("(") + 1, lbl.Text.IndexOf(")") - lbl.Text.IndexOf("(") - 1);
				string result = string.Empty;
				MTRParser parser = new MTRParser();
				parser.ParseUNDEFIEDCell(lblSCellVal.Text, bcch, nccBcc, ref result);
				// The label is rewritten only when the parser returns a value, and the original
				// RX level is kept in parentheses.
				if(result != null)
					lbl.Text = string.Format("{0}({1})", result, rxLevel);
			}
		}
		#endregion

		#region 回放时接口状态检查
		/// <summary>
		/// Event codes 15, 17, 18, 20 and 24 always count as a drop. Codes 12, 13, 14, 16, 21 and
		/// 22 count only for the cause codes listed; any other event code returns false.
		/// </summary>
		public bool IsDropCall(int eventCode, int CauseCode)
		{
			bool retVal = false;
			switch(eventCode)
			{
				case 15: // 信道释放
				case 17: // 主叫挂机
				case 18: // 被叫挂机
				case 20: // 移动台发起清除
				case 24: // 基站发起清楚：OML链路被切断或基站设备故障
					retVal = true;
					break;
				case 12: // 鉴权失败
				case 13: // 用户密钥失败
				case 21: // 请求管理事务
					// ---- 这些是呼叫失败的原因
					if(CauseCode < 9 || CauseCode > 13)
						retVal = true;
					break;
				case 14: // 业务发起
					if(CauseCode != 0) // 由第五版本产生
						retVal = true;
					break;
				case 16: //MS Capability 
					if(CauseCode == 1 || CauseCode == 3 || CauseCode == 4 || CauseCode == 5 || CauseCode == 6 || CauseCode == 7) // 第五版本产生 
						retVal = true;
					break;
				case 22: // 资源不可用
					if(CauseCode == 1 || CauseCode == 2 || CauseCode == 3 || CauseCode == 4)
						retVal = true;
					break;

			}
			return retVal;
		}

		/// <summary>
		/// Only codes 4, 8, 44 and 48 are treated as handovers.
		/// </summary>
		public bool IsHandoverEvent(int eventCode)
		{
			bool retVal = false;
			switch(eventCode)
			{
				case 4: // 切换成功
				case 8: // 基站要求切换
				case 44: // 切换到基站允许的时隙
				case 48: // 切换到协议栈允许的信道/时隙
					retVal = true;
					break;
			}
			return retVal;
		}
		#endregion

		#region 表格显示相关
		private void ckChartVisible_CheckedChanged(object sender, System.EventArgs e)
		{
			// The chart is shown when the box is unchecked; the comparison skips redundant
			// updates.
			if(tchartMTRPlaying.Visible == this.ckChartVisible.Checked)
				tchartMTRPlaying.Visible = !this.ckChartVisible.Checked;
		}

		private void ckLengendVisible_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.ckLegendVisible.Checked != tchartMTRPlaying.Legend.Visible)
			{
				tchartMTRPlaying.Legend.Visible = this.ckLegendVisible.Checked;
				this.lbBlackToolLegend.Visible = this.ckLegendVisible.Checked;
				this.lbRedToolLegend.Visible = this.ckLegendVisible.Checked;
			}
		}

		#endregion

		#region 状态切换最大化回放
		private void cbMaxPlay_CheckedChanged(object sender, System.EventArgs e)
		{
			// Checking "max play" hides the left and custom axes so the series fill the plot.
			if(tchartMTRPlaying.Axes.Left.Visible == cbMaxPlay.Checked)
			{
				tchartMTRPlaying.Axes.Left.Visible = !cbMaxPlay.Checked;
				customaxis1.Visible = !cbMaxPlay.Checked;
				customaxis2.Visible = !cbMaxPlay.Checked;
			}
		}
		#endregion

		private void CTRPlayForm_Load(object sender, System.EventArgs e)
		{

		}

		private void CTRPlayForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}
	}
}
