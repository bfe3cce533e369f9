/*
 * Shows per-frequency statistics from the CTR tables for one PMR_ID in a grid. On Load the form
 * adds a status bar and a busy icon, sets the status text, builds one SQL statement and starts it
 * as a background query. When the query ends, dataService_GetDataFinished restores the icon and
 * reads the table. With no rows it shows the no-data status and leaves the grid empty; otherwise
 * it fills the grid using the XML layout file. FormIcon and statusControl are created in Load and
 * used by the completion handler, so Load must run before the query can finish.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Mitavel.DataService;
using System.Data;
using PELNOTEC.ENoss.Framework.Services;
using Mitavel.Utils;

namespace Mitavel.Zenderel.PMR
{
	/// <summary>
	/// Summary description for frmCTRFreStastics.
	/// </summary>
	public class frmCTRFreStastics : System.Windows.Forms.Form
	{
		private PELNOTEC.ENoss.UILibrary.GridControl gridControl1;
		private Mitavel.DataService.CommonDataService dataService;
		/// <summary>
		/// Every subquery in the Load SQL filters on this value, which is concatenated into the
		/// statement text.
		/// </summary>
		private int PMR_ID;

		/// <summary>
		/// Layout definition handed to gridControl1.InitControl together with the query result; the
		/// path is resolved against the application base directory.
		/// </summary>
		private readonly string FreStastics = AppDomain.CurrentDomain.BaseDirectory+"Resources\\MetaDefines\\CTR数据查询_Fre_Stastics.XML";
		private string tabbedDocumentName;
		private Mitavel.Utils.frmIcon FormIcon;
		private Mitavel.Utils.statusUserBar.staUserBar statusControl;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmCTRFreStastics(int PMR_ID,string tabbedDocumentName)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.PMR_ID = PMR_ID;
			dataService=new Mitavel.DataService.CommonDataService();
			// Subscribing in the constructor puts the handler in place before Load calls
			// BeginQuery.
			dataService.GetDataFinished+=new EventHandler(dataService_GetDataFinished);
			this.tabbedDocumentName = tabbedDocumentName;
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
			this.gridControl1 = new PELNOTEC.ENoss.UILibrary.GridControl();
			this.SuspendLayout();
			// 
			// gridControl1
			// 
			this.gridControl1.DisplayGroupBox = true;
			this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControl1.Location = new System.Drawing.Point(0, 0);
			this.gridControl1.Name = "gridControl1";
			this.gridControl1.ShowCheckBox = false;
			this.gridControl1.Size = new System.Drawing.Size(624, 382);
			this.gridControl1.TabIndex = 0;
			// 
			// frmCTRFreStastics
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(624, 382);
			this.Controls.Add(this.gridControl1);
			this.Name = "frmCTRFreStastics";
			this.Text = "frmCTRFreStastics";
			this.Load += new System.EventHandler(this.frmCTRFreStastics_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void frmCTRFreStastics_Load(object sender, System.EventArgs e)
		{

			// Must come first, because statusControl is created there and used two lines below.
			IniStatusUserBar();

			FormIcon = new frmIcon(tabbedDocumentName);
			statusControl.setOnePanelText(1,Application.StatusTextBegin);
			// C keeps this PMR's measurement rows whose seven measures are all non-negative. B
			// takes events with HOPT 0 and adds one to SEQUENCENO, so each measurement joins the
			// event one step earlier on the same CONID. S counts HOPT 0 events per ArfcnHsnT. Each
			// measure is cast to float before AVG, so integers 3 and 4 average to 3.5, not 3. The
			// result is then rounded to one decimal as numeric(10,1).
			string sql="SELECT W.ARFCNHSNT,S.Count, cast(AVG(cast(ActualTA as float)) as numeric(10,1)) "+
				"as ActualTAAVG, cast(AVG(cast(BsPwrlev as float)) as numeric(10,1)) as BsPwrlevAVG, "+
				"cast(AVG(cast(MsPowlev as float)) as numeric(10,1)) "+
				"as MsPowlevAVG, "+
				"cast(AVG(cast(RxLevsubU as float)) as numeric(10,1)) "+
				"as RxLevsubUAVG, cast(AVG(cast(RxLevsubS as float)) as numeric(10,1)) as RxLevsubSAVG, "+
				"cast(AVG(cast(RxQsubUp as float)) as numeric(10,1)) "+
				"as RxQsubUpAVG, cast(AVG(cast(RxQSubS as float)) as numeric(10,1)) as RxQSubSAVG "+

				"FROM (SELECT B.ARFCNHSNT,B.SEQUENCENO,C.ActualTA,C.BsPwrlev,C.MsPowlev, C.RxLevsubU,C.RxLevsubS,"+
				"C.RxQsubUp,C.RxQSubS"+
				" from (select * FROM CTR_MEA_DATA where ActualTA>=0 and BsPwrlev >= 0 "+
				" and MsPowlev >= 0 and RxLevsubU >= 0 and RxLevsubS >= 0 and RxQsubUp >= 0 "+
				"and RxQSubS >= 0 and PMR_ID = "+PMR_ID+" ) C INNER JOIN "+
				"(SELECT DISTINCT ARFCNHSNT,SEQUENCENO + 1 AS SEQUENCENO, CONID "+
				"FROM ctr_event_data"+		
				" WHERE HOPT = 0 and PMR_ID = "+PMR_ID+
				" group by ARFCNHSNT,SEQUENCENO,CONID) B ON C.SEQUENCENO = B.SEQUENCENO "+
				"AND C.CONID = B.CONID) W inner join "+
				"(select ArfcnHsnT,count(sequenceNo) as count from CTR_EVENT_DATA a "+
				"where HOPT = '0' and PMR_ID = "+PMR_ID+" and ArfcnHsnT in (select distinct ArfcnHsnT "+
				"from CTR_EVENT_DATA where PMR_ID = "+PMR_ID+" ) group by ArfcnHsnT) S on W.ARFCNHSNT = S.ArfcnHsnT "+
				"GROUP BY W.ARFCNHSNT,S.count";
			// The query runs in the background; its rows are collected in
			// dataService_GetDataFinished.
			dataService.BeginQuery(sql);

			FormIcon.GetNewImage();
		}

		private void dataService_GetDataFinished(object sender, System.EventArgs e)
		{
			
			FormIcon.GetOldImage();

			DataTable dataTable=dataService.EndQuery();
			// With zero rows InitControl is never called, so the grid keeps no columns.
			if(dataTable.Rows.Count==0)
				statusControl.setOnePanelText(1,Application.StatusTextNoData);
			else
			{
				this.gridControl1.InitControl(FreStastics,dataTable);
				statusControl.setOnePanelText(1,Application.StatusTextEnd);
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
			// Docking is laid out from the back of the z-order. The status bar therefore claims
			// the bottom 22 pixels first, and the Fill-docked grid takes the remaining area.
			statusControl.SendToBack();
			gridControl1.BringToFront();
		}
	}
}
