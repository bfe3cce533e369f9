/*
 * Shows, for one PMR record, how many channel-administration events of each event code occurred
 * and what share of all its events each code has, as a grid above a chart. The constructor only
 * stores the id. On Load the form builds its status bar, starts an asynchronous query through
 * CommonDataService and swaps the form icon. When GetDataFinished fires, the form restores the
 * icon, takes the result table with EndQuery, and either reports that nothing matched or fills the
 * grid and the chart.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Mitavel.Utils;

namespace Mitavel.Zenderel.PMR
{
	/// <summary>
	/// CER统计分析：按事件代码统计一个CER记录的信道管理事件。
	/// </summary>
	public class CERStatistics : System.Windows.Forms.Form
	{
		private PELNOTEC.ENoss.UILibrary.GridControl gridControl1;
		private Mitavel.Chart.WellChart wellChart1;
		private System.Windows.Forms.Splitter splitter1;
		private Mitavel.DataService.CommonDataService dataService;
		private Mitavel.Utils.frmIcon FormIcon;
		private Mitavel.Utils.statusUserBar.staUserBar statusControl;
		private int PMR_ID;

		/// <summary>
		/// 表格的列定义文件。
		/// </summary>
		private readonly string StatisticsXmlPath = AppDomain.CurrentDomain.BaseDirectory + "Resources\\MetaDefines\\CER统计分析.XML";

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// 只保存PMR_ID，查询在Load时执行。
		/// </summary>
		public CERStatistics(int PMR_ID)
		{
			InitializeComponent();
			this.PMR_ID = PMR_ID;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.gridControl1 = new PELNOTEC.ENoss.UILibrary.GridControl();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.wellChart1 = new Mitavel.Chart.WellChart();
			this.SuspendLayout();
			// 
			// gridControl1
			// 
			this.gridControl1.DisplayGroupBox = true;
			this.gridControl1.Dock = System.Windows.Forms.DockStyle.Top;
			this.gridControl1.Location = new System.Drawing.Point(0, 0);
			this.gridControl1.Name = "gridControl1";
			this.gridControl1.ShowCheckBox = false;
			this.gridControl1.Size = new System.Drawing.Size(624, 160);
			this.gridControl1.TabIndex = 0;
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 160);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(624, 3);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// wellChart1
			// 
			this.wellChart1.Caption = null;
			this.wellChart1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wellChart1.Location = new System.Drawing.Point(0, 163);
			this.wellChart1.MaxRow = 65536;
			this.wellChart1.Name = "wellChart1";
			this.wellChart1.Size = new System.Drawing.Size(624, 219);
			this.wellChart1.Status = Mitavel.Chart.ChartStatus.Uninitialize;
			this.wellChart1.TabIndex = 2;
			// 
			// CERStatistics
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(624, 382);
			this.Controls.Add(this.wellChart1);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.gridControl1);
			this.Name = "CERStatistics";
			this.Text = "CER统计分析";
			this.Load += new System.EventHandler(this.CERStatistics_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// IniStatusUserBar must run first: statusControl is created there, and the status text is
		/// set a few lines below.
		/// </summary>
		private void CERStatistics_Load(object sender, System.EventArgs e)
		{
			IniStatusUserBar();

			dataService = new Mitavel.DataService.CommonDataService();
			// The handler is attached before BeginQuery, so the finish event already has a handler
			// when it fires.
			dataService.GetDataFinished += new EventHandler(dataService_GetDataFinished);
			FormIcon = new frmIcon("CER统计分析");
			statusControl.setOnePanelText(1, Application.StatusTextBegin);
			// 每个事件代码的发生次数及其占全部事件的百分比。
			string sql = "select EventCode, count(*) as Occurrences, " +
				"cast(count(*) * 100.0 / (select count(*) from CER_CHANNEL_ADMINISTRATION_EVENT where PMR_ID = @id) as numeric(5,1)) as Percentage " +
				"from CER_CHANNEL_ADMINISTRATION_EVENT where PMR_ID = @id " +
				"group by EventCode order by EventCode";
			// Percentage is count*100.0 divided by the record's total event count, rounded to one
			// decimal. For example, 3 of 8 events gives 37.5.
			dataService.BeginQuery(sql, "@id", PMR_ID);
			FormIcon.GetNewImage();
		}

		private void dataService_GetDataFinished(object sender, System.EventArgs e)
		{
			FormIcon.GetOldImage();

			// If no row matches, the grid and chart are left untouched and only the status text
			// changes.
			DataTable dataTable = dataService.EndQuery();
			if (dataTable.Rows.Count == 0)
				statusControl.setOnePanelText(1, Application.StatusTextNoData);
			else
			{
				this.gridControl1.InitControl(StatisticsXmlPath, dataTable);
				// The column names passed here must match the SQL aliases EventCode, Occurrences
				// and Percentage.
				new Axis_MultiScroll().tChartBy2Bar(wellChart1, "CER信道管理事件统计", "事件代码", "发生次数", "百分比(%)",
					dataTable, "EventCode", "Occurrences", "Percentage");
				statusControl.setOnePanelText(1, Application.StatusTextEnd);
			}
		}

		/// <summary>
		/// 初始化状态条
		/// </summary>
		private void IniStatusUserBar()
		{
			statusControl = new Mitavel.Utils.statusUserBar.staUserBar();
			this.Controls.Add(statusControl);
			statusControl.Dock = DockStyle.Bottom;
			statusControl.Height = 22;
			// WinForms docks controls from the back of the z-order forward. Sending the bar to the
			// back lets it claim the bottom edge first, and bringing the Fill-docked chart to the
			// front makes it take only the space that is left.
			statusControl.SendToBack();
			wellChart1.BringToFront();
		}
	}
}
