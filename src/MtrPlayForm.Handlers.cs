using System;
using System.ComponentModel;
using System.Windows.Forms;
using Steema.TeeChart;


namespace Mitavel.Zenderel.PMR
{
	/// <summary>
	/// Summary description for MG
	/// </summary>
	public partial class MtrPlayForm: System.Windows.Forms.Form
	{

		#region 声明器件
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

		private void MtrPlayForm_Load(object sender, System.EventArgs e)
		{

		}

		private void MtrPlayForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}
	}
}
