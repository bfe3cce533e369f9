/*
 * Statistics form for one CTR record, with four tab pages. Three pages host child forms that the
 * constructor creates and embeds through ShowInPage. The event page runs its own grouped query
 * through CommonDataService on Load and marks the document tab as busy. When the result arrives,
 * the handler restores the tab title and either fills the grid or reports no data in the status
 * bar. Once a row is selected, a context menu opens an event report for that row's event and
 * cause.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Mitavel.DataService;
using Mitavel.Utils;
using Mitavel.Utils.statusUserBar;

namespace Mitavel.Zenderel.PMR
{
	/// <summary>
	/// CTR统计分析：一个CTR记录的通话列表、事件统计、频点统计和切换统计，各占一个标签页。
	/// </summary>
	public class frmCTRStastics : System.Windows.Forms.Form
	{
		/// <summary>
		/// Constructor arguments are kept so that menuItem1_Click can pass them on to
		/// frmConnIdReport.
		/// </summary>
		private int PMR_ID;
		private int connIdNum;
		private string CellByCGI;
		private string Start;
		private string Stop;
		private string fileName;
		private string BSC;
		private string Cell;
		private string tabbedDocumentName;
		private string TaskName;

		private Mitavel.DataService.CommonDataService dataService;
		private frmIcon FormIcon;

		private frmConnIdList frmConnIdList;
		private frmCTRFreStastics frmCTRFreStastics;
		private frmHandOverStastics frmHandOverStastics;

		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabConnId;
		private System.Windows.Forms.TabPage tabEvent;
		private System.Windows.Forms.TabPage tabFre;
		private System.Windows.Forms.TabPage tabHandOver;
		private PELNOTEC.ENoss.UILibrary.GridControl gridEvent;
		private staUserBar statusControl;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmCTRStastics(
			int PMR_ID,
			int connIdNum,
			string CellByCGI,
			string Start,
			string Stop,
			string fileName,
			string BSC,
			string Cell,
			string tabbedDocumentName,
			string TaskName
			)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.PMR_ID = PMR_ID;
			this.connIdNum = connIdNum;
			this.CellByCGI = CellByCGI;
			this.Start = Start;
			this.Stop = Stop;
			this.fileName = fileName;
			this.BSC = BSC;
			this.Cell = Cell;
			this.tabbedDocumentName = tabbedDocumentName;
			this.TaskName = TaskName;

			// Subscribed before any query is started, so the result of the Load query always
			// reaches the handler.
			dataService = new Mitavel.DataService.CommonDataService();
			dataService.GetDataFinished += new EventHandler(dataService_GetDataFinished);

			// 各统计窗体嵌入自己的标签页，并在显示时各自查询
			frmConnIdList = new frmConnIdList(PMR_ID, connIdNum, CellByCGI, Start, Stop, fileName, BSC, Cell, tabbedDocumentName, TaskName);
			ShowInPage(frmConnIdList, tabConnId);
			frmCTRFreStastics = new frmCTRFreStastics(PMR_ID, tabbedDocumentName);
			ShowInPage(frmCTRFreStastics, tabFre);
			frmHandOverStastics = new frmHandOverStastics(PMR_ID, tabbedDocumentName);
			ShowInPage(frmHandOverStastics, tabHandOver);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabConnId = new System.Windows.Forms.TabPage();
			this.tabEvent = new System.Windows.Forms.TabPage();
			this.tabFre = new System.Windows.Forms.TabPage();
			this.tabHandOver = new System.Windows.Forms.TabPage();
			this.gridEvent = new PELNOTEC.ENoss.UILibrary.GridControl();
			this.statusControl = new staUserBar();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.tabControl1.SuspendLayout();
			this.tabEvent.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabConnId);
			this.tabControl1.Controls.Add(this.tabEvent);
			this.tabControl1.Controls.Add(this.tabFre);
			this.tabControl1.Controls.Add(this.tabHandOver);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(688, 494);
			this.tabControl1.TabIndex = 0;
			// 
			// tabConnId
			// 
			this.tabConnId.Location = new System.Drawing.Point(4, 21);
			this.tabConnId.Name = "tabConnId";
			this.tabConnId.Size = new System.Drawing.Size(680, 469);
			this.tabConnId.TabIndex = 0;
			this.tabConnId.Text = "通话列表";
			// 
			// tabEvent
			// 
			this.tabEvent.Controls.Add(this.gridEvent);
			this.tabEvent.Controls.Add(this.statusControl);
			this.tabEvent.Location = new System.Drawing.Point(4, 21);
			this.tabEvent.Name = "tabEvent";
			this.tabEvent.Size = new System.Drawing.Size(680, 469);
			this.tabEvent.TabIndex = 1;
			this.tabEvent.Text = "事件统计";
			// 
			// gridEvent
			// 
			this.gridEvent.DisplayGroupBox = true;
			this.gridEvent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridEvent.Location = new System.Drawing.Point(0, 0);
			this.gridEvent.Name = "gridEvent";
			this.gridEvent.ShowCheckBox = false;
			this.gridEvent.Size = new System.Drawing.Size(680, 447);
			this.gridEvent.TabIndex = 0;
			this.gridEvent.RowChanged += new PELNOTEC.ENoss.UILibrary.RowChangedEventHandler(this.gridEvent_RowChanged);
			// 
			// statusControl
			// 
			this.statusControl.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.statusControl.Height = 22;
			this.statusControl.Name = "statusControl";
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItem1});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "查看事件报告";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// tabFre
			// 
			this.tabFre.Location = new System.Drawing.Point(4, 21);
			this.tabFre.Name = "tabFre";
			this.tabFre.Size = new System.Drawing.Size(680, 469);
			this.tabFre.TabIndex = 2;
			this.tabFre.Text = "频点统计";
			// 
			// tabHandOver
			// 
			this.tabHandOver.Location = new System.Drawing.Point(4, 21);
			this.tabHandOver.Name = "tabHandOver";
			this.tabHandOver.Size = new System.Drawing.Size(680, 469);
			this.tabHandOver.TabIndex = 3;
			this.tabHandOver.Text = "切换统计";
			// 
			// frmCTRStastics
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(688, 494);
			this.Controls.Add(this.tabControl1);
			this.Name = "frmCTRStastics";
			this.Text = "CTR统计分析";
			this.Load += new System.EventHandler(this.frmCTRStastics_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabEvent.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 把统计窗体作为子窗体放入标签页
		/// </summary>
		private void ShowInPage(Form form, TabPage page)
		{
			// A form must stop being top-level before it can be added to another control's
			// Controls collection; adding a top-level form throws.
			form.TopLevel = false;
			form.FormBorderStyle = FormBorderStyle.None;
			form.Dock = DockStyle.Fill;
			page.Controls.Add(form);
			form.Show();
		}

		private void frmCTRStastics_Load(object sender, System.EventArgs e)
		{
			// dataService_GetDataFinished uses FormIcon, which is safe to do because the event can
			// only fire after the BeginQuery call below.
			FormIcon = new frmIcon(tabbedDocumentName);
			statusControl.setOnePanelText(1, Application.StatusTextBegin);
			// 按事件代码和原因代码统计该记录的事件次数，事件和原因的文字取自CTR_EVENT_CAUSE_DATA。
			string sql = "select e.EventCode as [事件代码], r.EventCodeBackup as [事件], e.CauseCode as [原因代码], r.CauseCodeBackup as [原因], count(*) as [次数] " +
				"from CTR_EVENT_DATA e left outer join CTR_EVENT_CAUSE_DATA r on r.Relation = e.EventCode * 1000 + e.CauseCode " +
				"where e.PMR_ID = @id " +
				"group by e.EventCode, e.CauseCode, r.EventCodeBackup, r.CauseCodeBackup order by e.EventCode, e.CauseCode";
			// Returns at once; the grouped rows arrive later in dataService_GetDataFinished. The
			// join key is EventCode*1000+CauseCode, e.g. event 12 with cause 5 matches Relation
			// 12005; because it is a left join, codes without a name row still appear with null
			// text.
			dataService.BeginQuery(sql, "@id", PMR_ID);
			FormIcon.GetNewImage();
		}

		private void dataService_GetDataFinished(object sender, System.EventArgs e)
		{
			FormIcon.GetOldImage();
			DataTable result = dataService.EndQuery();
			// A failed query also returns an empty table, so errors show up here as no data.
			if (result.Rows.Count == 0)
				statusControl.setOnePanelText(1, Application.StatusTextNoData);
			else
			{
				// The grid is only refilled when rows exist; otherwise it keeps whatever it showed
				// before.
				gridEvent.InitControl(result);
				statusControl.setOnePanelText(1, Application.StatusTextEnd);
			}
		}

		//右键菜单处理
		private void gridEvent_RowChanged(object sender, System.EventArgs e)
		{
			// The menu is attached once a row is selected and is not removed when the selection
			// later becomes empty.
			if (this.gridEvent.SelectedRow.Count != 0)
				this.gridEvent.ContextMenu = this.contextMenu1;
		}

		/// <summary>
		/// 打开所选事件和原因的事件报告，每次发生一页
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// The column names are the aliases from the Load query, so renaming either side breaks
			// this lookup. int.Parse throws if a cell is not a whole number.
			frmConnIdReport report = new frmConnIdReport(CellByCGI, Start, Stop,
				gridEvent.GetSelectedRowCellValue("事件"), gridEvent.GetSelectedRowCellValue("原因"),
				connIdNum, fileName, BSC, PMR_ID,
				int.Parse(gridEvent.GetSelectedRowCellValue("事件代码")),
				int.Parse(gridEvent.GetSelectedRowCellValue("原因代码")),
				int.Parse(gridEvent.GetSelectedRowCellValue("次数")));
			// Shown modeless, so each click opens another report window.
			report.Show();
		}
	}
}
