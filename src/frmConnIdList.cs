/*
 * Lists the calls (ConIds) recorded under one PMR_ID in a grid and opens a playback form for the
 * chosen call. On load it starts an asynchronous per-ConId summary query, and the data service's
 * completion event fills the grid. Once a row is selected, a right-click menu becomes available;
 * its command runs a second, synchronous query that merges measurement rows and event rows for
 * that call. The command then hands the table to CTRPlayForm.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mitavel.Zenderel.PMR
{
	/// <summary>
	/// Created with the PMR, task and document context it needs; each instance owns its own data
	/// service.
	/// </summary>
	public class frmConnIdList : System.Windows.Forms.Form
	{
		/// <summary>
		/// Constructor arguments, kept for the form's lifetime. PMR_ID filters both queries,
		/// TaskName is passed to playback as the BSC argument, and tabbedDocumentName names the
		/// form icon.
		/// </summary>
		private int PMR_ID;
		private int connIdNum;
		private string CellByCGI;
		private string Start;
		private string Stop;
		private string fileName;
		private string BSC;
		private string Cell;
		private string TaskName;
		private string tabbedDocumentName;


		/// <summary>
		/// Grid layout definition, resolved under the application's base directory and passed to
		/// InitControl together with the summary result.
		/// </summary>
		readonly string conIdStastics = AppDomain.CurrentDomain.BaseDirectory + @"Resources\MetaDefines\CTR数据查询_ConId_Stastics.XML";
		/// <summary>
		/// BeginQuery is called in Load and EndQuery in the GetDataFinished handler, so the query
		/// result moves between those two calls.
		/// </summary>
		private Mitavel.DataService.CommonDataService dataService;

		private PELNOTEC.ENoss.UILibrary.GridControl gridControl2;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private Mitavel.Utils.frmIcon FormIcon;
		private Mitavel.Utils.statusUserBar.staUserBar statusControl;


		public frmConnIdList(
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
			// Required for Win Form Designer support
			//
			InitializeComponent();
			this.PMR_ID = PMR_ID;
			this.connIdNum = connIdNum;
			this.CellByCGI = CellByCGI;
			this.Start = Start;
			this.Stop = Stop;
			this.fileName = fileName;
			this.Cell = Cell;
			this.BSC = BSC;
			this.TaskName = TaskName;
			this.tabbedDocumentName = tabbedDocumentName;

			// The completion handler is wired here, before Load calls BeginQuery, so a finished
			// query always reaches a subscriber.
			dataService = new Mitavel.DataService.CommonDataService();
			dataService.GetDataFinished += new EventHandler(dataService_GetDataFinished);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{
			this.gridControl2 = new PELNOTEC.ENoss.UILibrary.GridControl();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// gridControl2
			// 
			this.gridControl2.DisplayGroupBox = true;
			this.gridControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControl2.Location = new System.Drawing.Point(0, 0);
			this.gridControl2.Name = "gridControl2";
			this.gridControl2.ShowCheckBox = false;
			this.gridControl2.Size = new System.Drawing.Size(680, 470);
			this.gridControl2.TabIndex = 0;
			this.gridControl2.CellSelectedChanged += new PELNOTEC.ENoss.UILibrary.CellSelectedChangedEventHandler(this.gridControl2_CellSelectedChanged);
			this.gridControl2.DoubleClicked += new PELNOTEC.ENoss.UILibrary.DoubleClickedEventHandler(this.gridControl2_DoubleClicked);
			this.gridControl2.RowChanged += new PELNOTEC.ENoss.UILibrary.RowChangedEventHandler(this.gridControl2_RowChanged);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItem1});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "回放该通话过程";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// frmConnIdList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(680, 470);
			this.Controls.Add(this.gridControl2);
			this.Name = "frmConnIdList";
			this.Text = "frmConnIdList";
			this.Load += new System.EventHandler(this.frmConnIdList_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region 生成响应方法
		/// <summary>
		/// 窗体初始化
		/// </summary>
		private void frmConnIdList_Load(object sender, System.EventArgs e)
		{
			// The icon has to exist before the query starts, because GetNewImage below and
			// GetOldImage in the completion handler both use it.
			FormIcon = new Mitavel.Utils.frmIcon(this.tabbedDocumentName);
			IniStatusUserBar();
			//获取窗口数据
			System.Data.SqlClient.SqlConnection objConn = Mitavel.Common.DBProvider.Get("conn", "").GetConnection() as System.Data.SqlClient.SqlConnection;
			using(objConn)
			{
				string sqlString;
				// For each ConId it returns the first and last TIME and the number of event rows.
				// For example, three rows at 10:00, 10:01 and 10:05 give StartTime 10:00, StopTime
				// 10:05 and Occurrences 3. PMR_ID is an int, so concatenating it only adds digits
				// to the SQL.
				sqlString = " select a.ConId,a.StartTime,a.StopTime,b.Occurrences " +
					"	from " +
					"		(select ConId, Min(TIME) As StartTime ,MAX(TIME) As StopTime " +
					"			from CTR_EVENT_DATA " +
					"			where PMR_ID = " + this.PMR_ID + " and ConId in" + 
					"				(select distinct ConID from CTR_EVENT_DATA where PMR_ID = " + this.PMR_ID + " ) " +
					"			group by ConId" +
					"		) as a," +
					"		(select ConId,count(ConId) as Occurrences " +
					"			from CTR_EVENT_DATA where PMR_ID = " + this.PMR_ID +
					"			group by ConId) As b" +
					"	where a.ConId = b.ConId order by a.ConId" ;
				// The call returns at once; the result arrives through
				// dataService_GetDataFinished.
				dataService.BeginQuery(sqlString);
			}
			// Switches the icon to its busy image while the query runs; the completion handler
			// switches it back.
			FormIcon.GetNewImage();
		}

		/// <summary>
		/// Runs when the asynchronous query ends. An empty table only updates the status text, and
		/// the grid stays uninitialised.
		/// </summary>
		private void dataService_GetDataFinished(object sender, System.EventArgs e)
		{
			this.FormIcon.GetOldImage();
			System.Data.DataTable result = dataService.EndQuery();
			if(result.Rows.Count == 0)
			{
				statusControl.setOnePanelText(1, Application.StatusTextNoData);
			}
			else
			{
				gridControl2.InitControl(conIdStastics, result);
				statusControl.setOnePanelText(1, Application.StatusTextEnd);
			}			
		}

		/// <summary>
		/// 初始化状态栏
		/// </summary>
		private void IniStatusUserBar()
		{
			// The bar is created in code rather than in InitializeComponent, so it exists only
			// after Load has run.
			this.statusControl = new Mitavel.Utils.statusUserBar.staUserBar();
			this.Controls.Add(this.statusControl);
			this.statusControl.Dock = DockStyle.Bottom ;
			this.statusControl.Height = 22;
			// With docking, controls at the back of the z-order are laid out first. Putting the
			// bar at the back and the fill-docked grid at the front lets the grid take only the
			// space above the bar instead of running under it.
			this.statusControl.SendToBack();
			this.gridControl2.BringToFront();
		}

		//右键菜单处理
		private void gridControl2_RowChanged(object sender, System.EventArgs e)
		{
            // The menu is attached only once a row is selected. Nothing shown here detaches it
            // again, so it stays after the first selection.
            if (this.gridControl2.SelectedRow.Count != 0)
            {
                this.gridControl2.ContextMenu = this.contextMenu1;
            }
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			//设置回放所需参数
            string startTime = this.gridControl2.GetSelectedRowCellValue("startTime");
            // The playback form's BSC argument is the task name, not the BSC field.
            string inputBSC = this.TaskName;
            string connId = this.gridControl2.GetSelectedRowCellValue("ConId");

			// Only the start time is checked. An empty ConId still reaches the query and simply
			// matches nothing.
			if(startTime == string.Empty)
				ShowInfo("您所选择记录的时间为空，不能回放，请先确认导入数据的正确性。");
			else
			{
				//设置回放的SQL语句
				string sqlString = @"select (case when CellP1 is null then null else cdd_CELL_TRANS1.CGI end) as CellpointerNCell1,
(case when CellP2 is null then null else cdd_CELL_TRANS2.CGI end) as CellpointerNCell2,
(case when CellP3 is null then null else cdd_CELL_TRANS3.CGI end) as CellpointerNCell3,
(case when CellP4 is null then null else cdd_CELL_TRANS4.CGI end) as CellpointerNCell4,
(case when CellP5 is null then null else cdd_CELL_TRANS5.CGI end) as CellpointerNCell5,
(case when CellP6 is null then null else cdd_CELL_TRANS6.CGI end) as CellpointerNCell6,
null as MAIOServing,null as SubChannelNoServing,null as MScapability, null as MSrevisionlevel,null as MultislotAllocationtargetcell,cdd_RLDEP1.BSIC as BSICNCell1,cdd_RLDEP1.bcchno as BCCHNONCell1,ConID as ConnId,SequenceNO,null as date, null as Time,null as Event,null as Cause,
null as ServingCellID,null as TargetCellID,  null as CGI,null as BCCHNO,null as BSIC,null as HoppingServing,null as TSCServing,null as ARFCNServing,null as HSNServing,null as TimeslotServing, 
(RxLevFulS - 110) as RXlevelfullDown,(RxLevSubS - 110) as RXlevelsubDown,
(RXLevFulU - 110) as RXlevelfullUp,(RXLevSubU - 110) as RXlevelsubUp,
RxQFulS as RXQualfullDown,RxQSubS as RXQualsubDown,RxQFulUp as RXQualfullUp,RxQSubUp as RXQualsubUp,
(case DtxUsed when 0 then 'OFF' when 1 then 'ON' when -1 then null end) as DTXUp,
(case DLDTX when 0 then 'OFF' when 1 then 'ON' when -1 then null end) as DTXDown,
ActualTA as TA,BsPwrLev as BSpowerlevel,MsPowLev as MSpowerlevel,
PathLssFu as PathLossRXLEVFULL,PathLssSu as PathLossRXLEVSUB,SpeechQIndex as SQI,
(case when cdd_RLDEP1.Cell is null then cdd_CELL_TRANS1.CGI else cdd_RLDEP1.Cell end) as NCell1Id,
(case when cdd_RLDEP2.Cell is null then cdd_CELL_TRANS2.CGI else cdd_RLDEP2.Cell end) as NCell2Id,
(case when cdd_RLDEP3.Cell is null then cdd_CELL_TRANS3.CGI else cdd_RLDEP3.Cell end) as NCell3Id,
(case when cdd_RLDEP4.Cell is null then cdd_CELL_TRANS4.CGI else cdd_RLDEP4.Cell end) as NCell4Id,
(case when cdd_RLDEP5.Cell is null then cdd_CELL_TRANS5.CGI else cdd_RLDEP5.Cell end) as NCell5Id,
(case when cdd_RLDEP6.Cell is null then cdd_CELL_TRANS6.CGI else cdd_RLDEP6.Cell end) as NCell6Id, 
(RxLevN1 - 110) as RXlevelNCell1,(RxLevN2 - 110) as RXlevelNCell2,
(RxLevN3 - 110) as RXlevelNCell3,(RxLevN4 - 110) as RXlevelNCell4,
(RxLevN5 - 110) as RXlevelNCell5,(RxLevN6 - 110) as RXlevelNCell6,
BCCH1 as BCCHNCell1,bcc1 as BCCNCell1,ncc1 as NCCNCell1,
BCCH2 as BCCHNCell2,bcc2 as BCCNCell2,ncc2 as NCCNCell2,
BCCH3 as BCCHNCell3,bcc3 as BCCNCell3,ncc3 as NCCNCell3,
BCCH4 as BCCHNCell4,bcc4 as BCCNCell4,ncc4 as NCCNCell4,
BCCH5 as BCCHNCell5,bcc5 as BCCNCell5,ncc5 as NCCNCell5,
BCCH6 as BCCHNCell6,bcc6 as BCCNCell6,ncc6 as NCCNCell6,
null as importtime,RecType as Recordtype
from CTR_MEA_DATA T_MTR LEFT OUTER JOIN T_WY_CELL_BCCH_BSIC as cdd_RLDEP1
ON T_MTR.CellP1 = cdd_RLDEP1.CGI
LEFT OUTER JOIN T_WY_CELL_BCCH_BSIC as cdd_RLDEP2
ON T_MTR.CellP2 = cdd_RLDEP2.CGI
LEFT OUTER JOIN T_WY_CELL_BCCH_BSIC as cdd_RLDEP3
ON T_MTR.CellP3 = cdd_RLDEP3.CGI
LEFT OUTER JOIN T_WY_CELL_BCCH_BSIC as cdd_RLDEP4
ON T_MTR.CellP4 = cdd_RLDEP4.CGI
LEFT OUTER JOIN T_WY_CELL_BCCH_BSIC as cdd_RLDEP5
ON T_MTR.CellP5 = cdd_RLDEP5.CGI
LEFT OUTER JOIN T_WY_CELL_BCCH_BSIC as cdd_RLDEP6
ON T_MTR.CellP6 = cdd_RLDEP6.CGI
LEFT OUTER JOIN T_WY_CTR_TRANS_ALL as cdd_CELL_TRANS1
ON T_MTR.CellP1 = cdd_CELL_TRANS1.CellP
LEFT OUTER JOIN T_WY_CTR_TRANS_ALL as cdd_CELL_TRANS2
ON T_MTR.CellP2 = cdd_CELL_TRANS2.CellP
LEFT OUTER JOIN T_WY_CTR_TRANS_ALL as cdd_CELL_TRANS3
ON T_MTR.CellP3 = cdd_CELL_TRANS3.CellP
LEFT OUTER JOIN T_WY_CTR_TRANS_ALL as cdd_CELL_TRANS4
ON T_MTR.CellP4 = cdd_CELL_TRANS4.CellP
LEFT OUTER JOIN T_WY_CTR_TRANS_ALL as cdd_CELL_TRANS5
ON T_MTR.CellP5 = cdd_CELL_TRANS5.CellP
LEFT OUTER JOIN T_WY_CTR_TRANS_ALL as cdd_CELL_TRANS6
ON T_MTR.CellP6 = cdd_CELL_TRANS6.CellP
where T_MTR.PMR_ID =" + PMR_ID + " and ConId = @ConId" +
					" union" +
					" select null,null,null,null,null,null,MAIOS,SubChanNoS,MsFreq,MsLevel,MulAllocT," +
					" null,null,ConId as ConnID,SequenceNO,replace(convert(varchar(10),cast(Time as dateTime),112),'-',''),replace(convert(varchar(10),cast(Time as dateTime),114),':',''),rel.EventCodeBackup,rel.CauseCodeBackup," +
					" (case when T_WY_CELL_BCCH_BSIC.Cell is null then T_CTR.CellP else T_WY_CELL_BCCH_BSIC.Cell end) as ServingCellID," +
					" (case when cdd_T.Cell is null then T_CTR.CellT else cdd_T.Cell end) as TargetCellID," +
					" T_WY_CELL_BCCH_BSIC.CGI as CGI," +
					" T_WY_CELL_BCCH_BSIC.BCCHNO as BCCHNO," +
					" T_WY_CELL_BCCH_BSIC.BSIC as BSIC," +
					" (case HOPS when 0 then 'OFF' when 1 then 'ON' end) ,TSCS," +
					" (case when T_CTR.HOPS = 0 then T_CTR.ArfcnHsnS else null end) as ArfcnHsnS," +
					" (case when T_CTR.HOPS = 1 then T_CTR.ArfcnHsnS else null end) as HSNServing,Slots," +
					" null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null," +
					" null,null,null,null,null,null,null,null,null,null,null,null,null,null,null," +
					" null,null,null,null,null,null,null,null,null,null,null,null,null,null,null," +
					" Time,RecType" +
					" from T_WY_CTR_CELL_TRANS T_CTR LEFT OUTER JOIN T_WY_CELL_BCCH_BSIC" +
					" on T_CTR.CGIP = T_WY_CELL_BCCH_BSIC.CGI " +
					" LEFT OUTER JOIN T_WY_CELL_BCCH_BSIC as cdd_T" +
					" on T_CTR.CGIT = cdd_T.CGI" +
					" LEFT OUTER JOIN CTR_EVENT_CAUSE_DATA as Rel" +
					" on rel.Relation = T_CTR.EventCode * 1000 + T_CTR.CauseCode" +
					" where PMR_ID = " + PMR_ID + " and ConId = @ConId order by sequenceNO asc";
				
				// The first union branch gives measurement rows. Levels are shifted by 110, so a
				// raw 40 becomes -70, and DTX codes 0 and 1 map to OFF and ON. A neighbour's ID is
				// its cell name where the BCCH/BSIC table has one, otherwise the CGI from the
				// transfer table. The second branch gives event rows, with the event and cause
				// looked up on EventCode*1000+CauseCode, so event 15 with cause 3 matches relation
				// 15003. ARFCN is filled when HOPS is 0 and HSN when it is 1. The null padding
				// keeps both branches the same width, because UNION pairs columns by position.
				// Column names come from the first branch, and the rows are ordered by SequenceNO
				// across both branches. UNION also removes identical rows.
				DataTable result = new DataTable();
				try
				{
					using (System.Data.SqlClient.SqlConnection conn = (System.Data.SqlClient.SqlConnection)Mitavel.Common.DBProvider.Get("",null).GetConnection())
					{
						System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter(sqlString, conn);
						// ConId is bound as the @ConId parameter, which both branches use.
						adapter.SelectCommand.Parameters.AddWithValue("@ConId", connId);
						adapter.Fill(result);
					}
				}
				catch (System.Data.SqlClient.SqlException ex)
				{
					// Only SQL errors are reported here, and the method then returns. Other
					// exceptions leave the handler.
					ShowInfo("获取回放数据时出错，请重试.\r\n" + ex.Message);
					return;
				}


				if(result == null || result.Rows.Count == 0)
					ShowInfo("存储回放数据的数据库表名为空，不能获取回放数据，请确认相关的MTR文件是否已正确导入。");
				else
				{
					int flag = -1; 
					if(flag < 0)
					{
						// A new playback form is opened each time and shown non-modally, so
						// several calls can be played side by side.
						CTRPlayForm frm = new CTRPlayForm();
						frm.InitializeForm(result, startTime, "", connId, inputBSC);
						frm.Show();
					}
				}
			}
		}
		#endregion

		#region 双击显示对应的最大化窗口
		private void gridControl2_DoubleClicked(object sender, System.EventArgs e)
		{
			// Double-clicking and changing the selected cell both rerun the row check, so the menu
			// appears however the row was picked. Passing nulls is harmless because the handler
			// ignores its arguments.
			this.gridControl2_RowChanged(null,null);
		}

		private void gridControl2_CellSelectedChanged(object sender, System.EventArgs e)
		{
			this.gridControl2_RowChanged(null,null);
		}

		#endregion
        
		#region 信息显示
		private void ShowInfo(string message)
		{
			// The box is modal and owned by this form, so it blocks this form until it is
			// dismissed.
			MessageBox.Show(this, message,"提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		#endregion
	}
}
