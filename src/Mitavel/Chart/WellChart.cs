using System;
using System.Data;
using System.Windows.Forms;

namespace Mitavel.Chart
{
	/// <summary>
	/// 统计图控件: a TChart docked to fill the control. ShowChart adds one series per call, so
	/// several calls put their series side by side until the caller clears TChart.Series.
	/// </summary>
	public class WellChart : UserControl
	{
		private Steema.TeeChart.TChart tChart1;

		public WellChart()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.tChart1 = new Steema.TeeChart.TChart();
			this.SuspendLayout();
			// 
			// tChart1
			// 
			this.tChart1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tChart1.Location = new System.Drawing.Point(0, 0);
			this.tChart1.Name = "tChart1";
			this.tChart1.Size = new System.Drawing.Size(480, 326);
			this.tChart1.TabIndex = 0;
			// 
			// WellChart
			// 
			this.Controls.Add(this.tChart1);
			this.Name = "WellChart";
			this.Size = new System.Drawing.Size(480, 326);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// 图表标题; ShowChart sets it to its caption.
		/// </summary>
		public string Caption { get; set; }

		/// <summary>
		/// 分组列
		/// </summary>
		public string GroupColumn { get; set; }

		/// <summary>
		/// 最大行数
		/// </summary>
		public int MaxRow { get; set; }

		/// <summary>
		/// 图表状态
		/// </summary>
		public ChartStatus Status { get; set; }

		/// <summary>
		/// 前N项
		/// </summary>
		public int TopN { get; set; }

		/// <summary>
		/// 值列
		/// </summary>
		public string[] ValueList { get; set; }

		/// <summary>
		/// X轴列
		/// </summary>
		public string XClolumn { get; set; }

		/// <summary>
		/// 图表
		/// </summary>
		public Steema.TeeChart.TChart TChart
		{
			get { return this.tChart1; }
		}

		/// <summary>
		/// Adds a pie of valueColumn, one slice per row labelled by labelColumn, and shows caption
		/// as the header. Column names are matched without regard to case; values are read with
		/// Convert.ToDouble, so text such as "12.5" is accepted; a DBNull value is a slice of 0, so
		/// every pie of a chart has the same slices as the legend. Pie is the only style.
		/// </summary>
		public void ShowChart(DataTable data, string caption, string labelColumn, string valueColumn, WellChartStyle style)
		{
			DataColumn label = data.Columns[labelColumn];
			DataColumn value = data.Columns[valueColumn];
			Steema.TeeChart.Styles.Pie pie = new Steema.TeeChart.Styles.Pie();
			pie.Title = valueColumn;
			foreach (DataRow row in data.Rows)
			{
				pie.Add(row[value] == DBNull.Value ? 0 : Convert.ToDouble(row[value]), row[label].ToString());
			}
			this.tChart1.Series.Add(pie);
			this.Caption = caption;
			this.tChart1.Header.Lines = new string[] { caption };
		}
	}
}
