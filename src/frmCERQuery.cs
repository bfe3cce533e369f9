/*
 * Shows the rows of a SQL query in a grid. When a row of type CER is selected, it runs a second
 * query for that recording and shows the details in a property grid below. Both queries use one
 * CommonDataService asynchronously. senderName records which query was started last, and the
 * single GetDataFinished handler uses it to decide whether to fill the grid or build an
 * AppSetting. The selected PMR_ID also names the statistics tab that the context menu opens.
 * FormIcon is created only in ExecuteSql, and both handlers call it, so ExecuteSql is the call
 * that starts the sequence.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace Mitavel.Zenderel.PMR
{
	public class frmCERQuery : System.Windows.Forms.Form
	{
		#region 窗体字段
		//定义查询完成事件
		public event System.EventHandler QueryEnd;
		/// <summary>
		/// Tab key built from PMR_ID in menuItem1_Click and used both to look up and to show the
		/// tab.
		/// </summary>
		private string tabbedDocumentName = "";
		private readonly string imgPath = AppDomain.CurrentDomain.BaseDirectory + @"Resources\BitmapResources\CTR数据查询.ico";
		/// <summary>
		/// Names the query the shared dataService is running, either "CERQuery" or
		/// "CellGeneralInfo". With any other value, the finish handler only restores the icon.
		/// </summary>
		private string senderName = "";
		/// <summary>
		/// ID of the last selected CER row, 0 until one is chosen. The row handler skips a row
		/// whose ID equals it, so selecting the same recording again issues no new query.
		/// </summary>
		private int PMR_ID = 0;
		private string RecName = "";
		private string Creator = "";

		private string sql;			//要执行的SQL字符串

		private PELNOTEC.ENoss.UILibrary.GridControl gridInit;		//显示查询结果

		//MR查询路径
		readonly private string InitGridXmlPath = AppDomain.CurrentDomain.BaseDirectory + @"Resources\MetaDefines\CTR数据查询_GRID.XML";

		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private Dalvonor2.eNoss.Views.CollapsibleSplitter collapsibleSplitter2;
		private System.Windows.Forms.Panel pndResult;		//显示文件详细信息
		private Mitavel.Utils.frmIcon FormIcon;
		private CERStatistics CERStatistics;
		//公用服务，用于执行SQL并将结果返回
		private Mitavel.DataService.CommonDataService dataService;
		private System.Windows.Forms.PropertyGrid propertyGrid1;

		private System.ComponentModel.Container components = null;				//必需的设计器变量
		#endregion

		#region 窗体构造
		public frmCERQuery(string sql)
		{
			InitializeComponent(); //计算机生成的代码

			//初始化SQL语句
			this.sql = sql;
			// Built while PMR_ID is still 0. The menu handler replaces it with one for the
			// selected ID when it creates a tab.
			this.CERStatistics = new CERStatistics(PMR_ID);
			dataService = new Mitavel.DataService.CommonDataService();

			//预先绑定GetDataFinished事件到委托dataService_GetDataFinished
			dataService.GetDataFinished+=new EventHandler(dataService_GetDataFinished);		
		}
		#endregion

		#region Dispose
		/// <summary>
		/// 清理所有正在使用的资源。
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
		#endregion

		#region 组件设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.gridInit = new PELNOTEC.ENoss.UILibrary.GridControl();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.collapsibleSplitter2 = new Dalvonor2.eNoss.Views.CollapsibleSplitter();
			this.pndResult = new System.Windows.Forms.Panel();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.pndResult.SuspendLayout();
			this.SuspendLayout();
			// 
			// gridInit
			// 
			this.gridInit.DisplayGroupBox = true;
			this.gridInit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridInit.Location = new System.Drawing.Point(0, 0);
			this.gridInit.Name = "gridInit";
			this.gridInit.ShowCheckBox = false;
			this.gridInit.Size = new System.Drawing.Size(568, 545);
			this.gridInit.TabIndex = 7;
			this.gridInit.CellSelectedChanged += new PELNOTEC.ENoss.UILibrary.CellSelectedChangedEventHandler(this.gridInit_CellSelectedChanged);
			this.gridInit.DoubleClicked += new PELNOTEC.ENoss.UILibrary.DoubleClickedEventHandler(this.gridInit_DoubleClicked);
			this.gridInit.RowChanged += new PELNOTEC.ENoss.UILibrary.RowChangedEventHandler(this.gridInit_RowChanged);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItem1});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "CER统计分析";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// collapsibleSplitter2
			// 
			this.collapsibleSplitter2.AnimationDelay = 20;
			this.collapsibleSplitter2.AnimationStep = 20;
			this.collapsibleSplitter2.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
			this.collapsibleSplitter2.ControlToHide = this.pndResult;
			this.collapsibleSplitter2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.collapsibleSplitter2.ExpandParentForm = false;
			this.collapsibleSplitter2.Location = new System.Drawing.Point(0, 139);
			this.collapsibleSplitter2.Name = "collapsibleSplitter2";
			this.collapsibleSplitter2.TabIndex = 6;
			this.collapsibleSplitter2.TabStop = false;
			this.collapsibleSplitter2.UseAnimations = false;
			this.collapsibleSplitter2.VisualStyle = Dalvonor2.eNoss.Views.VisualStyles.Default;
			// 
			// pndResult
			// 
			this.pndResult.Controls.Add(this.propertyGrid1);
			this.pndResult.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pndResult.Location = new System.Drawing.Point(0, 147);
			this.pndResult.Name = "pndResult";
			this.pndResult.Size = new System.Drawing.Size(568, 398);
			this.pndResult.TabIndex = 8;
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.propertyGrid1.CommandsVisibleIfAvailable = true;
			this.propertyGrid1.HelpVisible = false;
			this.propertyGrid1.LargeButtons = false;
			this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid1.Location = new System.Drawing.Point(0, 16);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.Size = new System.Drawing.Size(560, 360);
			this.propertyGrid1.TabIndex = 1;
			this.propertyGrid1.Text = "propertyGrid1";
			this.propertyGrid1.ToolbarVisible = false;
			this.propertyGrid1.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid1.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// frmCERQuery
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(568, 545);
			this.Controls.Add(this.collapsibleSplitter2);
			this.Controls.Add(this.pndResult);
			this.Controls.Add(this.gridInit);
			this.Name = "frmCERQuery";
			this.Text = "frmCERQuery";
			this.pndResult.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region 右键，矩形统计
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// One tab per recording: the tab of another recording is not reused.
			tabbedDocumentName = "CER统计分析(" + this.PMR_ID + ")";
			// The layout service is fetched from the shared service registry on each click.
			PELNOTEC.ENoss.Framework.Services.LayoutService mgr = (PELNOTEC.ENoss.Framework.Services.LayoutService)PELNOTEC.ENoss.Framework.Services.ServiceManager.Services.GetService(typeof(PELNOTEC.ENoss.Framework.Services.LayoutService));
			//如果未打开表格数据文档，则创建一个表格文档
			if (!mgr.HasTabbedDocument(tabbedDocumentName))
			{
				// A new CERStatistics is made only when the tab is missing, and an existing tab
				// keeps its earlier instance. For example, PMR_ID 12 gives the tab "CER统计分析(12)",
				// which is reused on later clicks for 12.
				this.CERStatistics = new CERStatistics(this.PMR_ID); 
				mgr.CreateTabbedDocument(this.CERStatistics, tabbedDocumentName, imgPath, tabbedDocumentName);
			}

			//显示出已经存在的表格数据文档
			mgr.ShowDocument(tabbedDocumentName);
		}
		#endregion

		#region 执行SQL，并得到结果
		//执行SQL
		public void ExecuteSql()
		{
			// The sql given to the constructor is replaced here by get_sql.GetSql. An empty string
			// means nothing is queried and neither the icon nor the status bar changes.
			sql = get_sql.GetSql;
			if (sql != "")
			{
				//创建icon对象，并初始化（在框架中添加资源，并且已经加载了）
				FormIcon = new Mitavel.Utils.frmIcon("PMR数据查询");
				//设置显示的icon，并启动自动刷新
				FormIcon.GetNewImage();
			
				//启动状态栏
				frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextBegin);

				//将sender设置为Query
				senderName = "CERQuery";

				//通过公共服务查询数据（异步）
				dataService.BeginQuery(sql);
			}
		}

		//获取到数据后的处理事件
		private void dataService_GetDataFinished(object sender, System.EventArgs e)
		{
			//停止刷新
			FormIcon.GetOldImage();

			// EndQuery is called in exactly one branch, chosen by the senderName set just before
			// BeginQuery.
			if (senderName =="CERQuery")
			{
				//获取数据
				DataTable dt = dataService.EndQuery();

				//如果没有返回数据
				if(dt.Rows.Count == 0)
				{
					//提示没有返回数据
					frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextNoData);
				}
				else
				{
					//初始化grid,显示数据
					this.gridInit.InitControl(InitGridXmlPath, dt);

					//如果结果面板是隐藏的的话，显示结果面板
					if(this.collapsibleSplitter2.IsCollapsed)
					{
						// Toggled only when collapsed, so an already open result panel is not
						// closed.
						this.collapsibleSplitter2.ToggleState();
					}
					
					// QueryEnd is raised only when rows came back; the no-data path does not raise
					// it.
					if (QueryEnd != null)
					{
						QueryEnd(this,new System.EventArgs());
					}

					//更改状态栏
					frmPMRQuery.statusControl.setOnePanelText(1,Application.StatusTextEnd);
				}
			}

			if (senderName == "CellGeneralInfo")
			{
				DataTable dt = dataService.EndQuery();
				//如果没有返回数据
				if (dt.Rows.Count == 0)
				{
					//提示没有返回数据
					frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextNoData);
				}
				else
				{
					this.propertyGrid1.Text = "小区信息";
					// Only the first row is read. RecName and Creator come from the grid row
					// rather than from the result, and the BSC column fills NetworkElement.
					AppSetting appsetting = new AppSetting(this.RecName,
						this.Creator,
						dt.Rows[0]["BSC"].ToString(),
						dt.Rows[0]["RecCategory"].ToString(),
						dt.Rows[0]["Start"].ToString(),
						dt.Rows[0]["Stop"].ToString()
						);

					// The PropertyGrid lists AppSetting's public properties under their category.
					this.propertyGrid1.SelectedObject = appsetting;
					this.propertyGrid1.Refresh();
					//更改状态栏
					frmPMRQuery.statusControl.setOnePanelText(1,Application.StatusTextEnd);
				}
			}

		}
		#endregion

		#region 事件处理程序
		//如果gridInit的行发生变化
		private void gridInit_RowChanged(object sender, System.EventArgs e)
		{
			// With no selected row there is no cell value to read, so nothing happens.
			if (this.gridInit.SelectedRow.Count == 0)
				return;

			// A query is started only for a CER row whose ID differs from the last one; the
			// context menu is attached only at that point.
			if (PMR_ID != int.Parse(this.gridInit.GetSelectedRowCellValue("PMR_ID")) && 
				this.gridInit.GetSelectedRowCellValue("PMR_TYPE") == "CER")
			{
				//设置gridInit的ContextMenu
				this.gridInit.ContextMenu = this.contextMenu1;

				//获取细化统计需要的变量
				PMR_ID = int.Parse(this.gridInit.GetSelectedRowCellValue("PMR_ID"));
				Creator = this.gridInit.GetSelectedRowCellValue("测试人员");
				RecName = this.gridInit.GetSelectedRowCellValue("任务名");
				// Single quotes are doubled so the values fit inside the SQL string literals
				// below, and a null value becomes an empty string.
				string safeRecName = RecName == null ? "" : RecName.Replace("'", "''");
				string safeCreator = Creator == null ? "" : Creator.Replace("'", "''");
				// The batch takes the minimum and maximum Time for the PMR_ID as Start and Stop,
				// then the cell, CGI and BSC from CER_ADMINISTRATIVE, and returns one row. CELL is
				// 'CGI=' plus the CGI when no cell name matches. PMR_ID is an int, so it is
				// concatenated directly.
				string sql = @"declare @RecCategory varchar(10) 
				declare @RecName varchar(8)
				declare @Creator varchar(50) 
				declare @Cell varchar(50) 
				declare @BSC varchar(30) 
				declare @Start dateTime
				declare @Stop  dateTime  
				declare @CGI varchar(20) 
				select @Start = Min(Time),@Stop = Max(Time) from dbo.CER_CHANNEL_ADMINISTRATION_EVENT where PMR_ID = " + PMR_ID +" group by PMR_ID " +
					" select @CELL = b.name,@CGI = a.CGI,@BSC = a.BscDes " +
					" from CER_ADMINISTRATIVE a left join App_CELL_INFO_RES b on a.CGI = b.CGI " +
					" where PMR_ID = "+PMR_ID+
					" set @RecCategory = 'CHANNEL' " +
					" set @RecName = '"+safeRecName+"' "+
					" set @Creator = '"+safeCreator+"' "+
					" select @RecCategory as RecCategory,@RecName as RecName,@Creator as Creator,(case when @Cell is null then 'CGI=' + @CGI else @CELL + ' CGI=' + @CGI end) as CELL,@BSC as BSC,@Start as Start,@Stop as Stop";

				//将sender设置为CellGeneralInfo
				senderName = "CellGeneralInfo";

				//通过公共服务查询数据（异步）
				dataService.BeginQuery(sql);

				//启动状态栏
				frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextBegin);

				//设置显示的icon，并启动自动刷新
				FormIcon.GetNewImage();
			}
		}

		/// <summary>
		/// Double clicks go through the same guard as row changes.
		/// </summary>
		private void gridInit_DoubleClicked(object sender, System.EventArgs e)
		{
			this.gridInit_RowChanged(sender,e);
		}

		/// <summary>
		/// Cell selection also goes through the same guard as row changes.
		/// </summary>
		private void gridInit_CellSelectedChanged(object sender, System.EventArgs e)
		{
			this.gridInit_RowChanged(sender,e);
		}
		#endregion

		#region AppSetting类
		/// <summary>
		/// Holder for six strings that the PropertyGrid displays, all under one category.
		/// </summary>
		[CategoryAttribute("文件信息")]
		public class AppSetting
		{
			private string recordingName = "";
			private string creator = "";
			private string networkElement = "";
			private string start = "";
			private string stop = "";
			private string recordingCategory = "";

			public AppSetting(string RecordingName, string Creator, string NetworkElement,string RecordingCategory, string Start, string Stop)
			{
				this.recordingName = RecordingName;
				this.creator = Creator;
				this.networkElement = NetworkElement;
				this.recordingCategory = RecordingCategory;
				this.start = Start;
				this.stop = Stop;
			}

			[CategoryAttribute("文件信息")]
			public string RecordingName
			{
				get { return recordingName;}
				set { recordingName = value;}
			}

			[CategoryAttribute("文件信息")]
			public string Creator
			{
				get { return creator ;}
				set { creator  = value ;}
			}

			[CategoryAttribute("文件信息")]
			public string NetworkElement
			{
				get { return networkElement ;}
				set { networkElement  = value ;}
			}

			[CategoryAttribute("文件信息")]
			public string Start
			{
				get { return start ;}
				set { start  = value ;}
			}

			[CategoryAttribute("文件信息")]
			public string Stop
			{
				get { return stop ;}
				set { stop  = value ;}
			}

			[CategoryAttribute("文件信息")]
			public string RecordingCategory
			{
				get { return recordingCategory ;}
				set { recordingCategory  = value ;}
			}
		}
		#endregion
	}
}
