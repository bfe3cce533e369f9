/*
 * A WinForms form that lists MTR recordings in a grid and offers a context menu on the selected
 * row for playback, deletion, a problem-data tab and SQI signal-quality statistics. ExecuteSql
 * takes its query text from get_sql.GetSql and starts an asynchronous query on CommonDataService.
 * dataService_GetDataFinished then binds the result to the grid with the layout at MTRXmlPath and
 * raises QueryEnd. Each menu handler reads the selected row's PMR_ID cell and passes it as a
 * parameter to SQL run on a connection from DBProvider. ExecuteSql has to start the query, because
 * it creates the FormIcon that the finished handler uses.
 */
using System;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using PELNOTEC.ENoss.UILibrary;
using PELNOTEC.ENoss.Framework.Services;
using Mitavel.Common;
using Mitavel.DataService;
using Mitavel.Utils;
using Mitavel.Utils.statusUserBar;



namespace Mitavel.Zenderel.PMR
{
	/// <summary>
	/// MTR数据查询窗体。
	/// </summary>
	public class frmMTRQuery : System.Windows.Forms.Form
	{
		/// <summary>
		/// Backing delegate for QueryEnd; it is raised only when a finished query returned at least
		/// one row.
		/// </summary>
		private System.EventHandler queryEnd;
		/// <summary>
		/// Layout definition passed to gridInit.InitControl each time the grid is rebound, both
		/// after a query and after a deletion.
		/// </summary>
		private readonly string MTRXmlPath = AppDomain.CurrentDomain.BaseDirectory + @"Resources\MetaDefines\MTR数据查询.XML";
		/// <summary>
		/// Icon given to the layout service when a problem-data tab is created.
		/// </summary>
		private readonly string imgPath = AppDomain.CurrentDomain.BaseDirectory + @"Resources\BitmapResources\CTR数据查询.ico";

		/// <summary>
		/// Title of the last problem-data tab; HasTabbedDocument and ShowDocument look tabs up by
		/// this name.
		/// </summary>
		private string tabbedDocumentName ="";
		private System.Windows.Forms.ContextMenu contextMenu2;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.ComponentModel.Container components = null;
		private PELNOTEC.ENoss.UILibrary.GridControl gridInit;
		/// <summary>
		/// Refers to the most recently created problem-data form and is replaced each time a new
		/// tab is created.
		/// </summary>
		private MTRErrorResult mtrEForm ;
		/// <summary>
		/// Set by the constructor, then overwritten by ExecuteSql with get_sql.GetSql.
		/// </summary>
		private string sql;
		/// <summary>
		/// Created in ExecuteSql and used in dataService_GetDataFinished to restore the previous
		/// image.
		/// </summary>
		private Mitavel.Utils.frmIcon FormIcon;
        private CommonDataService dataService;
		private staUserBar statusControl;
		private System.Windows.Forms.MenuItem menuItem5;

		public event System.EventHandler QueryEnd
		{
			add
			{
				this.queryEnd += value;
			}
			remove
			{
				this.queryEnd -= value;
			}
		}

		/// <summary>
		/// The service is subscribed once here, so every BeginQuery completion returns through
		/// dataService_GetDataFinished.
		/// </summary>
		public frmMTRQuery(string sql)
		{
			InitializeComponent();
			this.sql = sql;
            dataService = new CommonDataService();
            dataService.GetDataFinished += new EventHandler(dataService_GetDataFinished);
		
		}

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

		private void InitializeComponent()
		{
			this.gridInit = new PELNOTEC.ENoss.UILibrary.GridControl();
			this.contextMenu2 = new System.Windows.Forms.ContextMenu();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// gridInit
			// 
			this.gridInit.DisplayGroupBox = true;
			this.gridInit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridInit.Location = new System.Drawing.Point(0, 0);
			this.gridInit.Name = "gridInit";
			this.gridInit.ShowCheckBox = false;
			this.gridInit.Size = new System.Drawing.Size(624, 414);
			this.gridInit.TabIndex = 0;
			this.gridInit.CellSelectedChanged += new PELNOTEC.ENoss.UILibrary.CellSelectedChangedEventHandler(this.gridInit_CellSelectedChanged);
			this.gridInit.DoubleClicked += new PELNOTEC.ENoss.UILibrary.DoubleClickedEventHandler(this.gridInit_DoubleClicked);
			this.gridInit.RowChanged += new PELNOTEC.ENoss.UILibrary.RowChangedEventHandler(this.gridInit_RowChanged);
			// 
			// contextMenu2
			// 
			this.contextMenu2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItem2,
																						  this.menuItem3,
																						  this.menuItem4,
					this.menuItem5});
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 0;
			this.menuItem2.Text = "MTR回放";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 1;
			this.menuItem3.Text = "MTR数据清理";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 2;
			this.menuItem4.Text = "问题MTR文件";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 3;
			this.menuItem5.Text = "SQI信号质量统计";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// frmMTRQuery
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(624, 414);
			this.Controls.Add(this.gridInit);
			this.Name = "frmMTRQuery";
			this.Text = "frmMTRQuery";
			this.ResumeLayout(false);

		}
		#region 按钮事件处理
		#region 菜单按钮处理
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			// These three cells are passed on to the playback form; an empty test time stops
			// playback before any database access.
			string testDate = gridInit.GetSelectedRowCellValue("测试时间").ToString();
			string mbPhone = gridInit.GetSelectedRowCellValue("手机号").ToString();
			string taskName = gridInit.GetSelectedRowCellValue("任务名").ToString();

			if (testDate == string.Empty)
			{
				this.ShowInfo("您所选择记录的时间为空，不能回放，请先确认导入数据的正确性。");
			}
			else
			{
				// Joins each MTR_DATA row to the cell table once for the serving cell, once for
				// the target and six times for the neighbours, matching on CGI. Each CASE falls
				// back to the raw pointer when no cell matches. Levels are shifted by -110, so a
				// stored 45 becomes -65. Rows are ordered by Datetime and then sequenceNO to give
				// a chronological playback.
				string strProc = "SELECT CellpointerNCell1,CellpointerNCell2,CellpointerNCell3,CellpointerNCell4,CellpointerNCell5,CellpointerNCell6,MAIOServing,SubChannelNoServing, MScapability,MSrevisionlevel,MultislotAllocationtargetcell,cdd_RLDEP1.BSIC as BSICNCell1,cdd_RLDEP1.bcchno as BCCHNONCell1,ConnID,SequenceNO,Date,Time,Event,Cause, (case when T_WY_CELL_BCCH_BSIC.Cell is null then T_MTR.cellpointerServing else T_WY_CELL_BCCH_BSIC.Cell end) as ServingCellID, (case when cdd_T.Cell is null then T_MTR.cellpointerTarget else cdd_T.Cell end) as TargetCellID, T_WY_CELL_BCCH_BSIC.CGI as CGI, T_WY_CELL_BCCH_BSIC.BCCHNO as BCCHNO, T_WY_CELL_BCCH_BSIC.BSIC as BSIC, HoppingServing, TSCServing, ARFCNServing, HSNServing, TimeslotServing, (RXlevelfullDown-110) as RXlevelfullDown,(RXlevelsubDown-110) as RXlevelsubDown,(RXlevelfullUp-110) as RXlevelfullUp,(RXlevelsubUp-110) as RXlevelsubUp, RXQualfullDown, RXQualsubDown,RXQualfullUp,RXQualsubUp,DTXUp,DTXDown,TA,BSpowerlevel, MSpowerlevel,PathLossRXLEVFULL,PathLossRXLEVSUB,SQI, (case when cdd_RLDEP1.Cell is null then T_MTR.CellpointerNCell1 else cdd_RLDEP1.Cell end) as NCell1Id, (case when cdd_RLDEP2.Cell is null then T_MTR.CellpointerNCell2 else cdd_RLDEP2.Cell end) as NCell2Id, (case when cdd_RLDEP3.Cell is null then T_MTR.CellpointerNCell3 else cdd_RLDEP3.Cell end) as NCell3Id, (case when cdd_RLDEP4.Cell is null then T_MTR.CellpointerNCell4 else cdd_RLDEP4.Cell  end) as NCell4Id, (case when cdd_RLDEP5.Cell is null then T_MTR.CellpointerNCell5 else cdd_RLDEP5.Cell end) as NCell5Id, (case when cdd_RLDEP6.Cell is null then T_MTR.CellpointerNCell6 else cdd_RLDEP6.Cell end) as NCell6Id, convert(int,RXlevelNCell1)-110 as RXlevelNCell1, convert(int,RXlevelNCell2)-110 as RXlevelNCell2, convert(int,RXlevelNCell3)-110 as RXlevelNCell3, convert(int,RXlevelNCell4)-110 as RXlevelNCell4, convert(int,RXlevelNCell5)-110 as RXlevelNCell5, convert(int,RXlevelNCell6)-110 as RXlevelNCell6, BCCHNCell1,NCCNCell1,BCCNCell1,BCCHNCell2,NCCNCell2,BCCNCell2,BCCHNCell3,NCCNCell3,BCCNCell3, BCCHNCell4,NCCNCell4,BCCNCell4,BCCHNCell5,NCCNCell5,BCCNCell5,BCCHNCell6,NCCNCell6,BCCNCell6, Datetime as importtime,Recordtype FROM MTR_DATA T_MTR LEFT OUTER JOIN T_WY_CELL_BCCH_BSIC ON T_MTR.cellpointerServing = T_WY_CELL_BCCH_BSIC.CGI LEFT OUTER JOIN T_WY_CELL_BCCH_BSIC as cdd_T ON T_MTR.cellpointerTarget = cdd_T.CGI LEFT OUTER JOIN T_WY_CELL_BCCH_BSIC as cdd_RLDEP1 ON T_MTR.CellpointerNCell1 = cdd_RLDEP1.CGI LEFT OUTER JOIN T_WY_CELL_BCCH_BSIC as cdd_RLDEP2 ON T_MTR.CellpointerNCell2 = cdd_RLDEP2.CGI LEFT OUTER JOIN T_WY_CELL_BCCH_BSIC as cdd_RLDEP3 ON T_MTR.CellpointerNCell3 = cdd_RLDEP3.CGI LEFT OUTER JOIN T_WY_CELL_BCCH_BSIC as cdd_RLDEP4 ON T_MTR.CellpointerNCell4 = cdd_RLDEP4.CGI LEFT OUTER JOIN T_WY_CELL_BCCH_BSIC as cdd_RLDEP5 ON T_MTR.CellpointerNCell5 = cdd_RLDEP5.CGI LEFT OUTER JOIN T_WY_CELL_BCCH_BSIC as cdd_RLDEP6 ON T_MTR.CellpointerNCell6 = cdd_RLDEP6.CGI where MTR_ID = @mtrId" + 
					" order by Datetime asc,sequenceNO asc";
				System.Data.DataTable table = new System.Data.DataTable();
				try
				{
					// The using block disposes the connection after Fill. Only SqlException is
					// caught, and it shows the message and returns without opening the player.
					using(SqlConnection sqlConnection = (SqlConnection) DBProvider.Get("",null).GetConnection())
					{
						SqlDataAdapter sda = new SqlDataAdapter(strProc,sqlConnection);
						// The grid's PMR_ID value is matched against the MTR_ID column.
						sda.SelectCommand.Parameters.AddWithValue("@mtrId", gridInit.GetSelectedRowCellValue("PMR_ID"));
						sda.Fill(table);
					}
				}
				catch(SqlException exp)
				{
					ShowInfo("获取回放数据时出错，请重试.\r\n" + exp.Message);
					return;
				}

				//数据为空时，不显示
				if(table == null || table.Rows.Count==0)
				{
					this.ShowInfo("存储回放数据的数据库表名为空，不能获取回放数据，请确认相关的MTR文件是否已正确导入。");
					return;
				}

				int actEtch = -1;

				if(actEtch < 0)
				{
					// A new playback window opens on every click; the third argument is always an
					// empty string.
					MtrPlayForm frmShow = new MtrPlayForm();
					frmShow.InitializeForm(table,testDate,"",mbPhone,taskName);
					frmShow.Show();
				}
			}
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			// Nothing is deleted unless the user confirms with OK.
			if(System.Windows.Forms.MessageBox.Show("您真的要清理这条MTR数据吗？","提示",MessageBoxButtons.OKCancel,MessageBoxIcon.Question) == DialogResult.OK)
			{
				using(System.Data.SqlClient.SqlConnection con=(System.Data.SqlClient.SqlConnection)DBProvider.Get("",null).GetConnection())
				{
					// One batch deletes the id from three tables, then runs get_sql.GetSql. The
					// deletes return no rows, so Fill loads the rows of the appended query.
					string sql="delete from PMR_FILE where PMR_ID = @pmrId" + 
						" delete from MTR_DATA where MTR_ID = @pmrId" +
						" delete from MTR_FILE_TRANS where MTR_ID = @pmrId" +
						" " + get_sql.GetSql;
					System.Data.SqlClient.SqlDataAdapter myda=new System.Data.SqlClient.SqlDataAdapter(sql,con);
					myda.SelectCommand.Parameters.AddWithValue("@pmrId", gridInit.GetSelectedRowCellValue("PMR_ID"));
					System.Data.DataTable dt=new System.Data.DataTable();
					myda.Fill(dt);
					// Rebinding with the post-deletion rows removes the cleared record from the
					// grid without a separate query.
					gridInit.InitControl(MTRXmlPath,dt);
				}
				// Reached only if the batch did not throw, because no exception is caught in this
				// handler.
				this.ShowInfo("清理MTR数据成功！");
			}
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			//判断选项卡是否已经存在
			// One tab per recording: the tab of another recording is not reused.
			tabbedDocumentName = "MTR问题数据(" + gridInit.GetSelectedRowCellValue("PMR_ID") + ")";
			// Tabs are managed through the LayoutService registered with ServiceManager and are
			// identified by name.
			LayoutService  layoutService = (LayoutService)ServiceManager.Services.GetService(typeof (LayoutService)) ;
			// A form is built only when no tab with this name exists. For example, choosing PMR_ID
			// 12 twice creates "MTR问题数据(12)" once, and the second click just brings it forward.
			if(! layoutService.HasTabbedDocument(this.tabbedDocumentName) )
			{
				mtrEForm = new MTRErrorResult(gridInit.GetSelectedRowCellValue("PMR_ID"));

				layoutService.CreateTabbedDocument(mtrEForm,tabbedDocumentName , imgPath ,tabbedDocumentName);
			}
			// Runs in both cases, so the tab for this recording is always brought to the front.
			layoutService.ShowDocument(this.tabbedDocumentName);	
		}

		//信号质量统计
		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			//查询数据的SQI数目
			 int count,countUp16,countIn,countUnder;
			// The sums start at zero. The counts are assigned only inside the try, and the catch
			// returns, so they always have values by the time SQICount is reached.
			int sumUnder=0;
			int sumUp16 =0,sumIn = 0,sumAll=0;
			string testDate = gridInit.GetSelectedRowCellValue("测试时间").ToString();

			// An empty test time shows a message and produces no statistics.
			if (testDate == string.Empty)
			{
				System.Windows.Forms.MessageBox.Show("您所选择记录的时间为空，不能回放，请先确认导入数据的正确性。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				// Bands: above 16.5, above 4.5 up to 16.5, and 4.5 or below. For example, 16.5
				// falls in the middle band and 4.5 in the lowest. Null SQI falls in no band, so
				// the three band counts together equal count.
				string strSQL1 = "SELECT count(*) FROM MTR_DATA where SQI IS NOT NULL and MTR_ID = @mtrId";
				string strSQLUp16 = "SELECT count(*) FROM MTR_DATA where SQI >16.5 and MTR_ID = @mtrId";
				string strSQLIn16 = "SELECT count(*) FROM MTR_DATA where SQI <=16.5 and SQI>4.5 and MTR_ID = @mtrId";
				string strSQLUn16 = "SELECT count(*) FROM MTR_DATA where SQI <=4.5 and MTR_ID = @mtrId";
				string strSQLsqi = "SELECT SQI FROM MTR_DATA where SQI IS NOT NULL and MTR_ID = @mtrId";
				string strSQLsqiUp16 = "SELECT SQI FROM MTR_DATA where SQI >16.5 and MTR_ID = @mtrId";
				string strSQLsqiIn16 = "SELECT SQI FROM MTR_DATA where SQI <=16.5 and SQI>4.5 and MTR_ID = @mtrId";
				string strSQLsqiUn16 = "SELECT SQI FROM MTR_DATA where SQI <=4.5 and MTR_ID = @mtrId";

				// One DataTable is reused for all eight queries. Clear removes the previous rows,
				// so Rows[0] and the row indexes refer only to the latest result.
				System.Data.DataTable table = new System.Data.DataTable();
				try
				{
					using(SqlConnection sqlConnection = (SqlConnection) DBProvider.Get("",null).GetConnection())
					{
						SqlDataAdapter sda1 = new SqlDataAdapter(strSQL1,sqlConnection);
						sda1.SelectCommand.Parameters.AddWithValue("@mtrId", gridInit.GetSelectedRowCellValue("PMR_ID"));
						sda1.Fill(table);
						// count(*) always returns exactly one row, so the value is read from
						// Rows[0][0].
						count = System.Convert.ToInt32(table.Rows[0][0]);
						table.Clear();

						SqlDataAdapter sda2 = new SqlDataAdapter(strSQLUp16,sqlConnection);
						sda2.SelectCommand.Parameters.AddWithValue("@mtrId", gridInit.GetSelectedRowCellValue("PMR_ID"));
						sda2.Fill(table);
						countUp16 = System.Convert.ToInt32(table.Rows[0][0]);
						table.Clear();

						SqlDataAdapter sda3 = new SqlDataAdapter(strSQLIn16,sqlConnection);
						sda3.SelectCommand.Parameters.AddWithValue("@mtrId", gridInit.GetSelectedRowCellValue("PMR_ID"));
						sda3.Fill(table);
						countIn = System.Convert.ToInt32(table.Rows[0][0]);
						table.Clear();

						SqlDataAdapter sda4 = new SqlDataAdapter(strSQLUn16,sqlConnection);
						sda4.SelectCommand.Parameters.AddWithValue("@mtrId", gridInit.GetSelectedRowCellValue("PMR_ID"));
						sda4.Fill(table);
						countUnder = System.Convert.ToInt32(table.Rows[0][0]);
						table.Clear();

						//SQI统计
						SqlDataAdapter sdas = new SqlDataAdapter(strSQLsqi,sqlConnection);
						sdas.SelectCommand.Parameters.AddWithValue("@mtrId", gridInit.GetSelectedRowCellValue("PMR_ID"));
						sdas.Fill(table);
						// Each loop is bounded by the matching count query and reads one row per
						// counted record.
						for(int i=0;i<count;i++)
						{
							// sumAll holds the sum of SQI over all non-null rows.
							sumAll += System.Convert.ToInt32(table.Rows[i]["SQI"]);
						}
						table.Clear();
						SqlDataAdapter sdas2 = new SqlDataAdapter(strSQLsqiUp16,sqlConnection);
						sdas2.SelectCommand.Parameters.AddWithValue("@mtrId", gridInit.GetSelectedRowCellValue("PMR_ID"));
						sdas2.Fill(table);
						for(int i=0;i<countUp16;i++)
						{
							sumUp16 += System.Convert.ToInt32(table.Rows[i]["SQI"]);
						}
						table.Clear();
						SqlDataAdapter sdas3 = new SqlDataAdapter(strSQLsqiIn16,sqlConnection);
						sdas3.SelectCommand.Parameters.AddWithValue("@mtrId", gridInit.GetSelectedRowCellValue("PMR_ID"));
						sdas3.Fill(table);
						for(int i=0;i<countIn;i++)
						{
							sumIn += System.Convert.ToInt32(table.Rows[i]["SQI"]);
						}
						table.Clear();
						SqlDataAdapter sdas4 = new SqlDataAdapter(strSQLsqiUn16,sqlConnection);
						sdas4.SelectCommand.Parameters.AddWithValue("@mtrId", gridInit.GetSelectedRowCellValue("PMR_ID"));
						sdas4.Fill(table);
						for(int i=0;i<countUnder;i++)
						{
							sumUnder += System.Convert.ToInt32(table.Rows[i]["SQI"]);
						}
						table.Clear();
					}
				}
				catch(SqlException exp)
				{
					// After a SqlException no statistics window appears.
					System.Windows.Forms.MessageBox.Show("获取回放数据时出错，请重试.\r\n" + exp.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				// The window is shown first, then InitializeForm receives four counts and four
				// sums in band order: all, above 16.5, middle, 4.5 or below.
				SQICount sqiForm = new SQICount();
				sqiForm.Show();
				sqiForm.InitializeForm(count,countUp16,countIn,countUnder,sumAll,sumUp16,sumIn,sumUnder);
			}
		}
		#endregion
		#endregion
		#region controls event
		#region Button event
		#region private function
		/// <summary>
		/// Modal message box owned by this form.
		/// </summary>
		private void ShowInfo(string message)
		{
			System.Windows.Forms.MessageBox.Show(this,message,"提示",MessageBoxButtons.OK,MessageBoxIcon.Information);
		}

		#region 数据服务
        /// <summary>
        /// 数据结束查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataService_GetDataFinished(object sender, EventArgs e)
        {
            // Restores the image replaced in ExecuteSql.
            this.FormIcon.GetOldImage();
            DataTable dt = dataService.EndQuery();
            // An empty result only sets the status text on frmPMRQuery.statusControl. The grid
            // keeps its previous contents and QueryEnd is not raised.
            if (dt.Rows.Count == 0)
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextNoData);
            else
            {
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextEnd);
                //绑定GridControl控件
                gridInit.InitControl(MTRXmlPath, dt);

                if (this.queryEnd != null)
                {
                    this.queryEnd(this, new EventArgs());
                }
            }

        }
		#endregion

		#region 初始化状态栏


		/// <summary>
		/// The status bar is docked at the bottom at 22 pixels. Sending it to the back makes it
		/// dock first, so the fill-docked grid takes the remaining space above it and does not
		/// overlap it.
		/// </summary>
		private void IniStatusUserBar()
		{
			statusControl = new staUserBar();
			this.Controls.Add(statusControl);
			statusControl.Dock = DockStyle.Bottom;
			statusControl.Height = 22;

			this.statusControl.SendToBack();
			this.gridInit.BringToFront();
		}
		#endregion

		#region 添加icon在
		/// <summary>
		/// 用于向外部提供执行查询的接口
		/// </summary>
		public void ExecuteSql()
		{
			// The query text comes from get_sql.GetSql, not the constructor argument, and an empty
			// string starts nothing.
			sql = get_sql.GetSql;
			//添加查询条件
			if(sql != "")
			{
				this.FormIcon = new frmIcon("PMR数据查询");
				this.FormIcon.GetNewImage();
				//状态栏不会更新，所以先直接显示
				frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextBegin);
				// Returns before the data arrives; the rows are delivered through
				// dataService_GetDataFinished.
				this.dataService.BeginQuery(sql);
			}
		}
		#endregion
		#endregion
		#endregion
		#endregion


		#region 界面更改事件后触发

		private void gridInit_RowChanged(object sender, System.EventArgs e)
		{
			// The grid has no context menu until a row, cell or double-click event attaches it
			// here; assigning it again has no further effect.
			this.gridInit.ContextMenu = this.contextMenu2;
		}

		private void gridInit_CellSelectedChanged(object sender, System.EventArgs e)
		{
			// Delegates so that changing the cell selection also attaches the context menu.
			this.gridInit_RowChanged(sender,e);
		}

		private void gridInit_DoubleClicked(object sender, System.EventArgs e)
		{
			// Delegates so that a double-click also attaches the context menu.
			this.gridInit_RowChanged(sender,e);
		}
		#endregion


	}
}
