/*
 * Lists recording records returned by an SQL query and, for a selected CTR record, shows its
 * summary, its reported cell names and six pie-chart statistics. ExecuteSql starts the list query,
 * and every answer from the single CommonDataService arrives in dataService_GetDataFinished. That
 * handler picks its branch by a numeric query kind taken from the queryKinds FIFO, which each
 * starter fills as it calls BeginQuery. Selecting a row resets all per-record state and starts the
 * summary query; switching tabs in tabControl1 or tabControl2 starts each other query at most once
 * per record, guarded by the *QueryDue flags. The context menu opens a statistics document for the
 * selected cell through the layout service.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Data;
using System.Data.SqlClient;

using Dalvonor2.eNoss.Views;
using Mitavel.Utils;
using Mitavel.DataService;
using PELNOTEC.ENoss.Framework.Services;
using PELNOTEC.ENoss.UILibrary;
using Mitavel.Common; 
using Mitavel.Chart;

//查询所得的PMR记录，单击后，显示该记录的 数据库再现

namespace Mitavel.Zenderel.PMR
{
	/// <summary>
	/// Form with gridInit on top and, below a collapsible splitter, pndResult holding three detail
	/// tabs; tabControl1 starts disabled and is enabled once a CTR row is chosen or its summary
	/// arrives.
	/// </summary>
	public class frmCTRQuery : System.Windows.Forms.Form
    {
		#region Fields
        /// <summary>
        /// 自定义任务名
        /// </summary>
        private string TaskName = "";
        /// <summary>
        /// TabbedDocument显示名
        /// </summary>
        private string tabbedDocumentName = "";
        /// <summary>
        /// 执行SQL类型
        /// </summary>
        private int queryKind = 0;
        // The kind of each query started, in order; the service answers the queries in the order
        // they were started.
        private System.Collections.Queue queryKinds = new System.Collections.Queue();
        /// <summary>
        /// Per-record flags: true means the query behind that tab has not yet been started for the
        /// current PMR_ID. Each starter sets its flag false after queuing, and gridInit_RowChanged
        /// sets them all true again, so each query runs at most once per selected record.
        /// </summary>
        private bool rxQualQueryDue = true, rxLevQueryDue = true, taQueryDue = true, powerQueryDue = true;
        /// <summary>
        /// fileInfoQueryDue guards query kind 8 (summary into propertyGrid1) and cellInfoQueryDue
        /// guards kind 9 (cell names into gridCellInfo).
        /// </summary>
        private bool pathLossQueryDue = true, powerReductionQueryDue = true, fileInfoQueryDue=true, cellInfoQueryDue=true;
        /// <summary>
        /// Id of the record whose details are shown; gridInit_RowChanged compares it with the
        /// selected row so reselecting the same record starts nothing, and every detail query
        /// embeds it in its SQL text.
        /// </summary>
        private int PMR_ID;
        /// <summary>
        /// fileName and Creator come from the selected grid row; BSC, Cell, Start and Stop come
        /// from the kind 8 result, and CellByCGI joins Cell and CGI from that result.
        /// menuItem1_Click passes them all to frmCTRStastics.
        /// </summary>
        private string fileName, Creator, BSC, Cell, Start, Stop, CellByCGI;
        /// <summary>
        /// Largest ConId from the summary query; stays 0 when that value is NULL, and is shown as
        /// the connection count and passed to frmCTRStastics.
        /// </summary>
        private int connIdNum;
        /// <summary>
        /// Text label chosen from the numeric trigger event in the summary result.
        /// </summary>
        private string TrigEvent;
        /// <summary>
        /// Average of CellCount from CTR_TRANS_DATA, rounded to one decimal by the SQL; 0 when the
        /// value is NULL.
        /// </summary>
        private float AvgNoOfReportedNCells;
        /// <summary>
        /// 数据库访问对象
        /// </summary>
        private Mitavel.DataService.CommonDataService dataService;
        /// <summary>
        /// 小区信息
        /// </summary>
        private GridControl gridCellInfo;
        /// <summary>
        /// gridControl1展示数据
        /// </summary>
        private DataTable dt1, dt2, dt3, dt4, dt5, dt6, dt8, dt9;
        /// <summary>
        /// Top grid listing the records returned by the list query; its row, cell and double-click
        /// events all lead into gridInit_RowChanged.
        /// </summary>
        private GridControl gridInit;
        /// <summary>
        /// Grid layout definition passed together with the list result to gridInit.InitControl;
        /// resolved against the application base directory.
        /// </summary>
        private readonly string InitGridXmlPath = AppDomain.CurrentDomain.BaseDirectory + @"Resources\MetaDefines\CTR数据查询_GRID.XML";
        /// <summary>
        /// Icon used for the statistics tabbed document created by menuItem1_Click.
        /// </summary>
        private readonly string imgPath = AppDomain.CurrentDomain.BaseDirectory + @"Resources\BitmapResources\CTR数据查询.ico";
        /// <summary>
        /// Docked at the bottom with ControlToHide set to pndResult, so collapsing it hides the
        /// whole detail area.
        /// </summary>
        private Dalvonor2.eNoss.Views.CollapsibleSplitter collapsibleSplitter2;
        /// <summary>
        /// Busy indicator; created in ExecuteSql, switched by GetNewImage when a query starts and
        /// by GetOldImage when any result arrives.
        /// </summary>
        private Mitavel.Utils.frmIcon FormIcon;
        private System.Windows.Forms.Panel pndResult;
        /// <summary>
        /// Pages 0, 1 and 2 are the summary, the cell-name list and the chart tabs;
        /// tabControl1_SelectedIndexChanged keys on these indexes, so reordering the pages changes
        /// which query runs.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabFileInfo;
        private System.Windows.Forms.TabPage tabCellInfo;
        /// <summary>
        /// Chart sub-tabs: index 0 to 5 start query kinds 1 to 6, and each page holds the matching
        /// wellChart1 to wellChart6.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl2;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPage5;
        /// <summary>
        /// SQL text for the record list; the constructor stores its argument here and ExecuteSql
        /// overwrites it with get_sql.GetSql before querying.
        /// </summary>
        private string sql = "";
        /// <summary>
        /// Each chart's series are cleared when its result arrives and when a new record is
        /// selected, before new series are drawn.
        /// </summary>
        private Mitavel.Chart.WellChart wellChart1;
        private Mitavel.Chart.WellChart wellChart3;
        private Mitavel.Chart.WellChart wellChart4;
        /// <summary>
        /// Shows an AppSetting built from the kind 8 result; set to null when the list query
        /// returns no rows.
        /// </summary>
        private System.Windows.Forms.PropertyGrid propertyGrid1;
        private Mitavel.Chart.WellChart wellChart5;
        private Mitavel.Chart.WellChart wellChart2;
        private System.Windows.Forms.TabPage tabPage6;
        private Mitavel.Chart.WellChart wellChart6;
        private System.Windows.Forms.TabPage tabChart;
        /// <summary>
        /// Attached to gridInit only after a CTR row is selected; its single item opens the
        /// statistics document.
        /// </summary>
        private System.Windows.Forms.ContextMenu contextMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        /// <summary>
        /// Designer container released in Dispose; InitializeComponent never assigns it, so it
        /// stays null here.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// View model handed to propertyGrid1. Every property is a string with a Category
        /// attribute, which the PropertyGrid uses to group the first ten under 文件信息 and the last
        /// six under 其他信息; edits in the grid write back through the setters.
        /// </summary>
        [Category("文件信息")]
		public class AppSetting
		{
            /// <summary>
            /// Backing fields start as empty strings, so a property returns null only if null was
            /// passed to the constructor or a setter.
            /// </summary>
            private string recordingName = "";
            private string creator = "";
            private string accessCell = "";
            private string recordingArea = "";
            private string start = "";
            private string stop = "";
            private string startCriterion = "";
            private string recordingType = "";
            private string timeRange = "";
            private string networkElement = "";
            private string noOfConnections = "";
            private string noOfEvents = "";
            private string noOfMeasurements = "";
            private string maxNoOfCallsInProgress = "";
            private string meanConnHoldingTimes = "";
            private string avgNoOfReportedNCells = "";
			/// <summary>
			/// Copies all sixteen values into the backing fields; the only construction shown, in
			/// dataService_GetDataFinished, passes empty strings for MaxNoOfCallsInProgress and
			/// MeanConnHoldingTimes.
			/// </summary>
			public AppSetting(string RecordingName,string Creator,string AccessCell,string RecordingArea,
                string Start,string Stop,string StartCriterion,string RecordingType,string TimeRange,
                string NetworkElement,string NoOfConnections,string NoOfEvents,string NoOfMeasurements, 
                string MaxNoOfCallsInProgress, string MeanConnHoldingTimes, string AvgNoOfReportedNCells)
			{
                this.recordingName = RecordingName;
                this.accessCell = AccessCell;
                this.creator = Creator;
                this.avgNoOfReportedNCells = AvgNoOfReportedNCells;
                this.maxNoOfCallsInProgress = MaxNoOfCallsInProgress;
                this.meanConnHoldingTimes = MeanConnHoldingTimes;
                this.networkElement = NetworkElement;
                this.noOfConnections = NoOfConnections;
                this.noOfEvents = NoOfEvents;
                this.noOfMeasurements = NoOfMeasurements;
                this.recordingArea = RecordingArea;
                this.recordingType = RecordingType;
                this.start = Start;
                this.startCriterion = StartCriterion;
                this.stop = Stop;
                this.timeRange = TimeRange;
                // Writes avgNoOfReportedNCells a second time through its property setter, with the
                // same string value.
                this.AvgNoOfReportedNCells = AvgNoOfReportedNCells.ToString();
            }
            [Category("文件信息")]
			public string RecordingName
			{
				get { return recordingName;}
				set { recordingName = value;}
			}
            /// <summary>
            /// Filled from the 测试人员 column of the selected grid row.
            /// </summary>
            [Category("文件信息")]
            public string Creator
            {
                get { return creator; }
                set { creator = value; }
            }
            /// <summary>
            /// Receives CellByCGI: the cell name followed by ,CGI= and the CGI, or the CGI alone
            /// when the name is empty.
            /// </summary>
            [Category("文件信息")]
            public string AccessCell
            {
                get { return accessCell; }
                set { accessCell = value; }
            }
            [Category("文件信息")]
            public string RecordingArea
            {
                get { return recordingArea; }
                set { recordingArea = value; }
            }
            [Category("文件信息")]
            public string Start
            {
                get { return start; }
                set { start = value; }
            }
            [Category("文件信息")]
            public string Stop
            {
                get { return stop; }
                set { stop = value; }
            }
            /// <summary>
            /// Receives the trigger event label: Cell access, Connection release, Handover or Trace
            /// invocation.
            /// </summary>
            [Category("文件信息")]
            public string StartCriterion
            {
                get { return startCriterion; }
                set { startCriterion = value; }
            }
            /// <summary>
            /// Receives Events only or Events and measurement data, chosen from TypeofRec.
            /// </summary>
            [Category("文件信息")]
            public string RecordingType
            {
                get { return recordingType; }
                set { recordingType = value; }
            }
            /// <summary>
            /// Receives TimeWin from the summary as raw text.
            /// </summary>
            [Category("文件信息")]
            public string TimeRange
            {
                get { return timeRange; }
                set { timeRange = value; }
            }
            /// <summary>
            /// Receives the BSC of the access cell.
            /// </summary>
            [Category("文件信息")]
            public string NetworkElement
            {
                get { return networkElement; }
                set { networkElement = value; }
            }
            /// <summary>
            /// Receives the largest ConId for the record, not a count of distinct connections.
            /// </summary>
            [Category("其他信息")]
            public string NoOfConnections
            {
                get { return noOfConnections; }
                set { noOfConnections = value; }
            }
            /// <summary>
            /// Receives the count of EventCode values in CTR_EVENT_DATA for the record.
            /// </summary>
            [Category("其他信息")]
            public string NoOfEvents
            {
                get { return noOfEvents; }
                set { noOfEvents = value; }
            }
            /// <summary>
            /// Receives the number of CTR_MEA_DATA rows for the record.
            /// </summary>
            [Category("其他信息")]
            public string NoOfMeasurements
            {
                get { return noOfMeasurements; }
                set { noOfMeasurements = value; }
            }
            [Category("其他信息")]
            public string MaxNoOfCallsInProgress
            {
                get { return maxNoOfCallsInProgress; }
                set { maxNoOfCallsInProgress = value; }
            }
            [Category("其他信息")]
            public string MeanConnHoldingTimes
            {
                get { return meanConnHoldingTimes; }
                set { meanConnHoldingTimes = value; }
            }
            [Category("其他信息")]
            public string AvgNoOfReportedNCells
            {
                get { return avgNoOfReportedNCells; }
                set { avgNoOfReportedNCells = value; }
            }
        }
        /// <summary>
        /// Last statistics form created by menuItem1_Click; replaced each time a document with a
        /// new name is opened.
        /// </summary>
        frmCTRStastics frmCTRStastics = null;
        /// <summary>
        /// Raised only after a non-empty list result has been loaded into gridInit.
        /// </summary>
        public event EventHandler QueryEnd; //结束执行事件
        #endregion
        #region "初始化事件"
        /// <summary>
        /// Builds the controls, then subscribes one handler to the data service's completion event;
        /// every asynchronous result in this form arrives through that handler.
        /// </summary>
        public frmCTRQuery(string sql)
        {
            #region Windows 窗体设计器生成的代码
            InitializeComponent();

            this.sql = sql;
            this.dataService = new CommonDataService();
            // One CommonDataService serves all query kinds, so results come back through one event
            // and are told apart only by the queryKinds queue.
            this.dataService.GetDataFinished += new System.EventHandler(this.dataService_GetDataFinished);

            #endregion
        }
        /// <summary>
        /// 释放资源,接收系统的消息
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on explicit disposal, not when called from a
            // finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容
        /// </summary>
        private void InitializeComponent()
        {
            this.gridInit = new PELNOTEC.ENoss.UILibrary.GridControl();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.collapsibleSplitter2 = new Dalvonor2.eNoss.Views.CollapsibleSplitter();
            this.pndResult = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabFileInfo = new System.Windows.Forms.TabPage();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.tabCellInfo = new System.Windows.Forms.TabPage();
            this.gridCellInfo = new PELNOTEC.ENoss.UILibrary.GridControl();
            this.tabChart = new System.Windows.Forms.TabPage();
            this.tabControl2 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.wellChart1 = new Mitavel.Chart.WellChart();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.wellChart2 = new Mitavel.Chart.WellChart();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.wellChart3 = new Mitavel.Chart.WellChart();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.wellChart4 = new Mitavel.Chart.WellChart();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.wellChart5 = new Mitavel.Chart.WellChart();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.wellChart6 = new Mitavel.Chart.WellChart();
            this.pndResult.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabFileInfo.SuspendLayout();
            this.tabCellInfo.SuspendLayout();
            this.tabChart.SuspendLayout();
            this.tabControl2.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridInit
            // 
            this.gridInit.DisplayGroupBox = true;
            this.gridInit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridInit.Location = new System.Drawing.Point(0, 0);
            this.gridInit.Name = "gridInit";
            this.gridInit.ShowCheckBox = false;
            this.gridInit.Size = new System.Drawing.Size(504, 176);
            this.gridInit.TabIndex = 2;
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
            this.menuItem1.Text = "CTR统计分析";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // collapsibleSplitter2
            // 
            this.collapsibleSplitter2.AnimationDelay = 20;
            this.collapsibleSplitter2.AnimationStep = 20;
            this.collapsibleSplitter2.BorderStyle3D = System.Windows.Forms.Border3DStyle.RaisedInner;
            this.collapsibleSplitter2.ControlToHide = this.pndResult;
            this.collapsibleSplitter2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.collapsibleSplitter2.ExpandParentForm = false;
            this.collapsibleSplitter2.Location = new System.Drawing.Point(0, 176);
            this.collapsibleSplitter2.Name = "collapsibleSplitter2";
            this.collapsibleSplitter2.TabIndex = 1;
            this.collapsibleSplitter2.TabStop = false;
            this.collapsibleSplitter2.UseAnimations = false;
            this.collapsibleSplitter2.VisualStyle = Dalvonor2.eNoss.Views.VisualStyles.Mozilla;
            // 
            // pndResult
            // 
            this.pndResult.Controls.Add(this.tabControl1);
            this.pndResult.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pndResult.Location = new System.Drawing.Point(0, 184);
            this.pndResult.Name = "pndResult";
            this.pndResult.Size = new System.Drawing.Size(504, 398);
            this.pndResult.TabIndex = 4;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabFileInfo);
            this.tabControl1.Controls.Add(this.tabCellInfo);
            this.tabControl1.Controls.Add(this.tabChart);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Enabled = false;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(504, 398);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabFileInfo
            // 
            this.tabFileInfo.AutoScroll = true;
            this.tabFileInfo.Controls.Add(this.propertyGrid1);
            this.tabFileInfo.Location = new System.Drawing.Point(4, 21);
            this.tabFileInfo.Name = "tabFileInfo";
            this.tabFileInfo.Size = new System.Drawing.Size(496, 373);
            this.tabFileInfo.TabIndex = 0;
            this.tabFileInfo.Text = "小区基本信息";
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.propertyGrid1.CommandsVisibleIfAvailable = true;
            this.propertyGrid1.HelpVisible = false;
            this.propertyGrid1.LargeButtons = false;
            this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.propertyGrid1.Location = new System.Drawing.Point(0, 27);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.Size = new System.Drawing.Size(496, 320);
            this.propertyGrid1.TabIndex = 0;
            this.propertyGrid1.Text = "propertyGrid1";
            this.propertyGrid1.ToolbarVisible = false;
            this.propertyGrid1.ViewBackColor = System.Drawing.SystemColors.Window;
            this.propertyGrid1.ViewForeColor = System.Drawing.SystemColors.WindowText;
            // 
            // tabCellInfo
            // 
            this.tabCellInfo.Controls.Add(this.gridCellInfo);
            this.tabCellInfo.Location = new System.Drawing.Point(4, 21);
            this.tabCellInfo.Name = "tabCellInfo";
            this.tabCellInfo.Size = new System.Drawing.Size(496, 373);
            this.tabCellInfo.TabIndex = 1;
            this.tabCellInfo.Text = "小区信息";
            // 
            // gridCellInfo
            // 
            this.gridCellInfo.DisplayGroupBox = true;
            this.gridCellInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridCellInfo.Location = new System.Drawing.Point(0, 0);
            this.gridCellInfo.Name = "gridCellInfo";
            this.gridCellInfo.ShowCheckBox = false;
            this.gridCellInfo.Size = new System.Drawing.Size(496, 373);
            this.gridCellInfo.TabIndex = 0;
            // 
            // tabChart
            // 
            this.tabChart.Controls.Add(this.tabControl2);
            this.tabChart.Location = new System.Drawing.Point(4, 21);
            this.tabChart.Name = "tabChart";
            this.tabChart.Size = new System.Drawing.Size(496, 373);
            this.tabChart.TabIndex = 2;
            this.tabChart.Text = "测试报告的汇总";
            // 
            // tabControl2
            // 
            this.tabControl2.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControl2.Controls.Add(this.tabPage1);
            this.tabControl2.Controls.Add(this.tabPage2);
            this.tabControl2.Controls.Add(this.tabPage3);
            this.tabControl2.Controls.Add(this.tabPage4);
            this.tabControl2.Controls.Add(this.tabPage5);
            this.tabControl2.Controls.Add(this.tabPage6);
            this.tabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl2.Location = new System.Drawing.Point(0, 0);
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedIndex = 0;
            this.tabControl2.Size = new System.Drawing.Size(496, 373);
            this.tabControl2.TabIndex = 0;
            this.tabControl2.SelectedIndexChanged += new System.EventHandler(this.tabControl2_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.wellChart1);
            this.tabPage1.Location = new System.Drawing.Point(4, 4);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(480, 326);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "RXQ(F/S/U/D)";
            // 
            // wellChart1
            // 
            this.wellChart1.Caption = null;
            this.wellChart1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wellChart1.GroupColumn = null;
            this.wellChart1.Location = new System.Drawing.Point(0, 0);
            this.wellChart1.MaxRow = 65536;
            this.wellChart1.Name = "wellChart1";
            this.wellChart1.Size = new System.Drawing.Size(480, 326);
            this.wellChart1.Status = Mitavel.Chart.ChartStatus.Uninitialize;
            this.wellChart1.TabIndex = 0;
            this.wellChart1.TopN = 0;
            this.wellChart1.ValueList = null;
            this.wellChart1.XClolumn = null;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.wellChart2);
            this.tabPage2.Location = new System.Drawing.Point(4, 4);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(480, 326);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "RXLev(F/S/U/D)";
            // 
            // wellChart2
            // 
            this.wellChart2.Caption = null;
            this.wellChart2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wellChart2.GroupColumn = null;
            this.wellChart2.Location = new System.Drawing.Point(0, 0);
            this.wellChart2.MaxRow = 65536;
            this.wellChart2.Name = "wellChart2";
            this.wellChart2.Size = new System.Drawing.Size(480, 326);
            this.wellChart2.Status = Mitavel.Chart.ChartStatus.Uninitialize;
            this.wellChart2.TabIndex = 0;
            this.wellChart2.TopN = 0;
            this.wellChart2.ValueList = null;
            this.wellChart2.XClolumn = null;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.wellChart3);
            this.tabPage3.Location = new System.Drawing.Point(4, 4);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(480, 326);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "TA";
            // 
            // wellChart3
            // 
            this.wellChart3.Caption = null;
            this.wellChart3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wellChart3.GroupColumn = null;
            this.wellChart3.Location = new System.Drawing.Point(0, 0);
            this.wellChart3.MaxRow = 65536;
            this.wellChart3.Name = "wellChart3";
            this.wellChart3.Size = new System.Drawing.Size(480, 326);
            this.wellChart3.Status = Mitavel.Chart.ChartStatus.Uninitialize;
            this.wellChart3.TabIndex = 0;
            this.wellChart3.TopN = 0;
            this.wellChart3.ValueList = null;
            this.wellChart3.XClolumn = null;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.wellChart4);
            this.tabPage4.Location = new System.Drawing.Point(4, 4);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(480, 326);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Power";
            // 
            // wellChart4
            // 
            this.wellChart4.Caption = null;
            this.wellChart4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wellChart4.GroupColumn = null;
            this.wellChart4.Location = new System.Drawing.Point(0, 0);
            this.wellChart4.MaxRow = 65536;
            this.wellChart4.Name = "wellChart4";
            this.wellChart4.Size = new System.Drawing.Size(480, 326);
            this.wellChart4.Status = Mitavel.Chart.ChartStatus.Uninitialize;
            this.wellChart4.TabIndex = 0;
            this.wellChart4.TopN = 0;
            this.wellChart4.ValueList = null;
            this.wellChart4.XClolumn = null;
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.wellChart5);
            this.tabPage5.Location = new System.Drawing.Point(4, 4);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(480, 326);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "Pathloss(U/D)";
            // 
            // wellChart5
            // 
            this.wellChart5.Caption = null;
            this.wellChart5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wellChart5.GroupColumn = null;
            this.wellChart5.Location = new System.Drawing.Point(0, 0);
            this.wellChart5.MaxRow = 65536;
            this.wellChart5.Name = "wellChart5";
            this.wellChart5.Size = new System.Drawing.Size(480, 326);
            this.wellChart5.Status = Mitavel.Chart.ChartStatus.Uninitialize;
            this.wellChart5.TabIndex = 0;
            this.wellChart5.TopN = 0;
            this.wellChart5.ValueList = null;
            this.wellChart5.XClolumn = null;
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.wellChart6);
            this.tabPage6.Location = new System.Drawing.Point(4, 4);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Size = new System.Drawing.Size(480, 326);
            this.tabPage6.TabIndex = 5;
            this.tabPage6.Text = "功率衰减统计";
            // 
            // wellChart6
            // 
            this.wellChart6.Caption = null;
            this.wellChart6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wellChart6.GroupColumn = null;
            this.wellChart6.Location = new System.Drawing.Point(0, 0);
            this.wellChart6.MaxRow = 65536;
            this.wellChart6.Name = "wellChart6";
            this.wellChart6.Size = new System.Drawing.Size(480, 326);
            this.wellChart6.Status = Mitavel.Chart.ChartStatus.Uninitialize;
            this.wellChart6.TabIndex = 0;
            this.wellChart6.TopN = 0;
            this.wellChart6.ValueList = null;
            this.wellChart6.XClolumn = null;
            // 
            // frmCTRQuery
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(504, 582);
            this.Controls.Add(this.gridInit);
            this.Controls.Add(this.collapsibleSplitter2);
            this.Controls.Add(this.pndResult);
            this.Name = "frmCTRQuery";
            this.Text = "CTR数据查询";
            this.pndResult.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabFileInfo.ResumeLayout(false);
            this.tabCellInfo.ResumeLayout(false);
            this.tabChart.ResumeLayout(false);
            this.tabControl2.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabPage6.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
		#endregion
		#region Methods
        /// <summary>
        /// 显示信息
        /// </summary>
        /// <param name="message"></param>
        private void ShowInfo(string message)
        {
            // Modal information box owned by this form.
            MessageBox.Show(this, message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        #endregion

        #region 表格的事件处理
        /// <summary>
        /// Switches the detail area to the selected record. It acts only when a row is selected,
        /// its PMR_ID differs from the one shown, and its PMR_TYPE contains CTR; otherwise the
        /// previous details stay. It then drops every cached table, resets all flags and starts the
        /// summary query at once.
        /// </summary>
        private void gridInit_RowChanged(object sender, EventArgs e)
        {
            // The three tests short-circuit left to right, so PMR_ID is parsed from the cell text
            // only when a row is selected.
            if (gridInit.SelectedRow.Count != 0 && 
                this.PMR_ID != int.Parse(gridInit.GetSelectedRowCellValue("PMR_ID")) &&
                gridInit.GetSelectedRowCellValue("PMR_TYPE").IndexOf("CTR") != -1)
            {
                // The statistics menu is attached only here, after a CTR row has been accepted.
                gridInit.ContextMenu = this.contextMenu1;
                menuItem1.Enabled = true;
                this.tabControl1.Enabled = true;
                // Stored before the SQL below is built, because that text embeds it.
                PMR_ID = int.Parse(gridInit.GetSelectedRowCellValue("PMR_ID"));
                this.Creator = gridInit.GetSelectedRowCellValue("测试人员");
                this.fileName = gridInit.GetSelectedRowCellValue("文件名");

                this.TaskName = gridInit.GetSelectedRowCellValue("任务名");
                // Views of the previous record are cleared so no tab shows another record's data
                // while new results load.
                this.gridCellInfo.ClearControl();
                wellChart1.TChart.Series.Clear();
                wellChart2.TChart.Series.Clear();
                wellChart3.TChart.Series.Clear();
                wellChart4.TChart.Series.Clear();
                wellChart5.TChart.Series.Clear();
                wellChart6.TChart.Series.Clear();
                this.tabControl2.Enabled = true;
                // These index changes run before the flags are reset below, so any
                // SelectedIndexChanged they raise still sees the previous record's flags.
                this.tabControl1.SelectedIndex = 0;
                this.tabControl2.SelectedIndex = 0;
                // Null marks each result table as not loaded for the new record.
                this.dt1 = null;
                this.dt2 = null;
                this.dt3 = null;
                this.dt4 = null;
                this.dt5 = null;
                this.dt6 = null;
                this.dt8 = null;
                this.dt9 = null;
                this.rxQualQueryDue = true;
                this.rxLevQueryDue = true;
                this.taQueryDue = true;
                this.powerQueryDue = true;
                this.pathLossQueryDue = true;
                this.powerReductionQueryDue = true;
                this.fileInfoQueryDue = true;
                this.cellInfoQueryDue = true;
                // This is always true, because fileInfoQueryDue was reset just above. The details query
                // therefore always runs as soon as a new record is selected.
                if (this.fileInfoQueryDue == true)
                {
                    // Summary query: T-SQL variables collect cell name, CGI and BSC through the
                    // CellP join, the average CellCount, the trigger event, the measurement count,
                    // the start time from the SequenceNo = 0 row, the stop time from a SequenceNo
                    // > 0 row, and the event count and largest ConId. The final select returns
                    // them beside TimeWin, DurTime, RecArea and TypeofRec from CTR_ADM_DATA. Start
                    // and stop times here are read from the DataTime column.
                    string sql = " Declare @StartTime varchar(100); Declare @StopTime varchar(100);Declare @MeaNum int; Declare @EventNum int;" +
                                 "Declare @ConIdNum int; Declare @Cell varchar(100); Declare @BSC varchar(100); Declare @CGI varchar(100); Declare @CellCount varchar(100); " +
                                 "select @Cell = b.name,@CGI = b.CGI,@BSC = b.BSC from CTR_ADM_DATA a,T_WY_CTR_TRANS_ALL b where a.PMR_ID = " + this.PMR_ID + " and a.CellP = b.CellP " +
                                 "select @CellCount = cast(AVG(cast(CellCount as float)) as numeric(10,1)) from CTR_TRANS_DATA where PMR_ID = " + this.PMR_ID + " " +
                                 "Declare @TrigEvent int; select @TrigEvent = RecTrigEvent from CTR_ADM_DATA where PMR_ID =" + this.PMR_ID + " " +
                                 "select @MeaNum = Count(*) from CTR_MEA_DATA where PMR_ID = " + this.PMR_ID + "; select @startTime = DataTime from CTR_ADM_DATA where PMR_ID =" + this.PMR_ID +
                                 " and SequenceNo = 0; select @StopTime = DataTime from CTR_ADM_DATA where PMR_ID =" + this.PMR_ID + " and SequenceNo > 0; " +
                                 "select @EventNum = Count(EventCode),@ConIdNum = Max(ConId) from CTR_EVENT_DATA where PMR_ID = " + this.PMR_ID + "; select distinct @EventNum As EventNum,@MeaNum As MeaNum,@ConIdNum As ConIdNum, " +
                                 "@StartTime as StartTime,@StopTime As StopTime,a.TimeWin,a.DurTime,a.RecArea, a.TypeofRec,@Cell as Cell,@CGI as CGI,@BSC as bsc,@TrigEvent as TrigEvent,@CellCount as AvgNoOfReportedNCells from CTR_ADM_DATA a where a.PMR_ID = " + this.PMR_ID;

                    // Kind 8 is queued before BeginQuery, so the code is already in the queue
                    // whenever the completion handler dequeues it.
                    this.queryKinds.Enqueue(8);
                    this.fileInfoQueryDue = false;
                    // Status panel 1 shows the begin text until a handler branch writes the end or
                    // no-data text.
                    frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextBegin);
                    dataService.BeginQuery(sql);
                    // Busy icon on; dataService_GetDataFinished switches it back for every result.
                    FormIcon.GetNewImage();
                }             
            }
        }

        /// <summary>
        /// Cell selection reuses the row-change logic; its PMR_ID check makes repeated events for
        /// the same record do nothing.
        /// </summary>
        private void gridInit_CellSelectedChanged(object sender, EventArgs e)
        {
            gridInit_RowChanged(sender, e);
        }

        /// <summary>
        /// Double clicks go through the same row-change logic and its same-record check.
        /// </summary>
        private void gridInit_DoubleClicked(object sender, EventArgs e)
        {
            gridInit_RowChanged(sender, e);
        }
        /// <summary>
        /// Runs the tab logic for whichever tabControl1 page is current, starting its query if it
        /// is still due.
        /// </summary>
        private void showTask(object sender, EventArgs e)
        {
            tabControl1_SelectedIndexChanged(sender, e);
        }
        /// <summary>
        /// 异步处理数据源返回的结果
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataService_GetDataFinished(object sender, EventArgs e)
        {
            // Completion handler for every asynchronous query. The icon is restored first, then
            // the oldest queued kind is taken; since answers come back in start order, it names
            // the query whose result EndQuery now returns. Kind 7 is the list, 8 the summary, 9
            // the cell names, and 1 to 6 the chart tabs.
            FormIcon.GetOldImage();
            // The non-generic queue holds boxed ints, unboxed here; Dequeue throws
            // InvalidOperationException if nothing was queued.
            this.queryKind = (int)this.queryKinds.Dequeue();
            // Kind 7 is the record list started by ExecuteSql.
            if (this.queryKind == 7)
            {
                // EndQuery is called exactly once per result, inside the branch for its kind.
                DataTable tempDataTable = dataService.EndQuery();

                // An empty list leaves gridInit as it was but clears every chart, gridCellInfo,
                // propertyGrid1 and cached table, and reports no data.
                if (tempDataTable.Rows.Count == 0)
                {
                    gridCellInfo.ClearControl();
                    wellChart1.TChart.Series.Clear();
                    wellChart2.TChart.Series.Clear();
                    wellChart3.TChart.Series.Clear();
                    wellChart4.TChart.Series.Clear();
                    wellChart5.TChart.Series.Clear();
                    wellChart6.TChart.Series.Clear();
                    this.propertyGrid1.SelectedObject = null;

                    this.dt1 = null;
                    this.dt2 = null;
                    this.dt3 = null;
                    this.dt4 = null;
                    this.dt5 = null;
                    this.dt6 = null;
                    this.dt8 = null;
                    this.dt9 = null;
                    this.tabControl2.SelectedIndex = 0;
                    frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextNoData);
                }
                else
                {
                    // gridInit_RowChanged later reads PMR_ID, PMR_TYPE, 测试人员, 文件名 and 任务名 from the
                    // selected row of this grid.
                    gridInit.InitControl(this.InitGridXmlPath, tempDataTable);
                    // After a list arrives, a collapsed detail panel is shown again.
                    if (collapsibleSplitter2.IsCollapsed)
                        collapsibleSplitter2.ToggleState();
                    // Status end is written only after any QueryEnd handlers have returned.
                    if (QueryEnd != null)
                        QueryEnd(this, new EventArgs());
                    frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextEnd);
                }
            }
            // Each branch is a separate if on the same unchanged value, so exactly one matches per
            // result.
            if (this.queryKind == 8)
            {
                // Only the first row of the summary is used.
                dt8 = dataService.EndQuery();
                if (dt8.Rows.Count == 0)
                    frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextNoData);
                else
                {
                    this.tabControl1.Enabled = true;
                    this.tabControl2.Enabled = true;
                    // The SQL aliases this column as bsc; DataTable column lookup by name falls
                    // back to a case-insensitive match, so BSC finds it.
                    BSC = dt8.Rows[0]["BSC"].ToString();
                    Cell = dt8.Rows[0]["Cell"].ToString();
                    string CGI = dt8.Rows[0]["CGI"].ToString();
                    Start = dt8.Rows[0]["StartTime"].ToString();
                    Stop = dt8.Rows[0]["StopTime"].ToString();

                    // For example Cell C1 and CGI G give C1,CGI=G; an empty or NULL cell name
                    // gives just G.
                    if (Cell != string.Empty)
                        CellByCGI = Cell + ",CGI=" + CGI;
                    else
                        CellByCGI = CGI;

                    // The summary query returns NULL when the recording has no event rows or no
                    // cell-count rows; DBNull.ToString() gives an empty string, which counts as 0.
                    int.TryParse(dt8.Rows[0]["ConIdNum"].ToString(), out connIdNum);

                    float.TryParse(dt8.Rows[0]["AvgNoOfReportedNCells"].ToString(), out AvgNoOfReportedNCells);

                    // int.Parse of the trigger code: 0, 1 and 2 map to named events, any other
                    // number to Trace invocation.
                    if (int.Parse(dt8.Rows[0]["TrigEvent"].ToString()) == 0)
                        TrigEvent = "Cell access";
                    else if (int.Parse(dt8.Rows[0]["TrigEvent"].ToString()) == 1)
                        TrigEvent = "Connection release";
                    else if (int.Parse(dt8.Rows[0]["TrigEvent"].ToString()) == 2)
                        TrigEvent = "Handover";
                    else
                        TrigEvent = "Trace invocation";

                    string RecArea, TypeofRec;
                    string EventNum = dt8.Rows[0]["EventNum"].ToString();
                    string MeaNum = dt8.Rows[0]["MeaNum"].ToString();
                    string TimeWin = dt8.Rows[0]["TimeWin"].ToString();
                    // TypeofRec 0 means events only; every other value is treated as events plus
                    // measurements.
                    if (int.Parse(dt8.Rows[0]["TypeofRec"].ToString()) == 0)
                        TypeofRec = "Events only";
                    else
                        TypeofRec = "Events and measurement data";
                    // RecArea 0 and 1 get named areas; any other value shows as BSC.
                    if (int.Parse(dt8.Rows[0]["RecArea"].ToString()) == 0)
                        RecArea = "Access cell";
                    else if (int.Parse(dt8.Rows[0]["RecArea"].ToString()) == 1)
                        RecArea = "Access cell and defined neighbours";
                    else
                        RecArea = "BSC";
                    this.propertyGrid1.Text = "小区信息";
                    // Arguments map by position: file name to RecordingName, CellByCGI to
                    // AccessCell, TrigEvent to StartCriterion, TimeWin to TimeRange, BSC to
                    // NetworkElement and the largest ConId to NoOfConnections.
                    AppSetting objApp = new AppSetting(this.fileName, this.Creator, this.CellByCGI,
                       RecArea, this.Start, this.Stop, this.TrigEvent, TypeofRec, TimeWin,
                       this.BSC, this.connIdNum.ToString(), EventNum, MeaNum, "", "", this.AvgNoOfReportedNCells.ToString());
                    this.propertyGrid1.SelectedObject = objApp;
                    this.propertyGrid1.Refresh();
                    frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextEnd);
                }
            }
                // Kind 9 fills gridCellInfo with the record's distinct cell names, unnamed cells
                // appearing as Undefined= followed by their CGI.
                if (this.queryKind == 9)
                {
                    dt9 = dataService.EndQuery();
                    if (dt9.Rows.Count == 0)
                        frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextNoData);
                    else
                    {
                        // Uses the InitControl overload without a layout file, unlike the list
                        // grid.
                        this.gridCellInfo.InitControl(dt9);
                        frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextEnd);
                    }
                }

            // Kind 1: four pie series drawn from one table, one call per count column (full and
            // sub, up and S), all keyed by the quality value column.
            if (this.queryKind == 1)
            {
                this.wellChart1.TChart.Series.Clear();
                dt1 = dataService.EndQuery();
                wellChart1.ShowChart(dt1, "RXQFull(U/D) VS RXQSub(U/D)", "RXQFULUP", "RXQFULUPNum", Mitavel.Chart.WellChartStyle.Pie);
                wellChart1.ShowChart(dt1, "RXQFull(U/D) VS RXQSub(U/D)", "RXQFULUP", "RXQFULSNum", Mitavel.Chart.WellChartStyle.Pie);
                wellChart1.ShowChart(dt1, "RXQFull(U/D) VS RXQSub(U/D)", "RXQFULUP", "RXQSubUpNum", Mitavel.Chart.WellChartStyle.Pie);
                wellChart1.ShowChart(dt1, "RXQFull(U/D) VS RXQSub(U/D)", "RXQFULUP", "RXQSubSNum", Mitavel.Chart.WellChartStyle.Pie);
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextEnd);
            }
            // Kind 2: the same four-series layout for received level, keyed by the shifted RXLev
            // column.
            if (this.queryKind == 2)
            {
                this.wellChart2.TChart.Series.Clear();
                dt2 = dataService.EndQuery();
                wellChart2.ShowChart(dt2, "RXLevFull(U/D) VS RXLevSub(U/D)", "RXLev", "RXLevFulUNum", Mitavel.Chart.WellChartStyle.Pie);
                wellChart2.ShowChart(dt2, "RXLevFull(U/D) VS RXLevSub(U/D)", "RXLev", "RXLevFulSNum", Mitavel.Chart.WellChartStyle.Pie);
                wellChart2.ShowChart(dt2, "RXLevFull(U/D) VS RXLevSub(U/D)", "RXLev", "RXLevSubUNum", Mitavel.Chart.WellChartStyle.Pie);
                wellChart2.ShowChart(dt2, "RXLevFull(U/D) VS RXLevSub(U/D)", "RXLev", "RXLevSubSNum", Mitavel.Chart.WellChartStyle.Pie);
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextEnd);
            }
            // Kind 3: one series of measurement counts per ActualTA value, in ascending order.
            if (this.queryKind == 3)
            {
                this.wellChart3.TChart.Series.Clear();
                dt3 = dataService.EndQuery();
                wellChart3.ShowChart(dt3, "ActualTA", "ActualTA", "ActualTANum", Mitavel.Chart.WellChartStyle.Pie);
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextEnd);
            }
            // Kind 4: base station and mobile level counts share one key column, BsPwrLev, which
            // holds the mobile level for rows only the mobile side has.
            if (this.queryKind == 4)
            {
                this.wellChart4.TChart.Series.Clear();
                dt4 = dataService.EndQuery();
                wellChart4.ShowChart(dt4, "Power", "BsPwrLev", "BsPwrLevNum", Mitavel.Chart.WellChartStyle.Pie);
                wellChart4.ShowChart(dt4, "Power", "BsPwrLev", "MsPowLevNum", Mitavel.Chart.WellChartStyle.Pie);
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextEnd);
            }
            // Kind 5: full and sub path loss counts keyed by the Path column, sorted ascending.
            if (this.queryKind == 5)
            {
                this.wellChart5.TChart.Series.Clear();
                dt5 = dataService.EndQuery();
                wellChart5.ShowChart(dt5, "Path", "Path", "PathLssFuNum", Mitavel.Chart.WellChartStyle.Pie);
                wellChart5.ShowChart(dt5, "Path", "Path", "PathLssSuNum", Mitavel.Chart.WellChartStyle.Pie);
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextEnd);
            }
            // Kind 6 turns the joined reduction counts into percentages over sixteen fixed levels,
            // using two synchronous scalar queries on a separate connection for the totals; the
            // using block disposes that connection.
            if (this.queryKind == 6)
            {
                this.wellChart6.TChart.Series.Clear();
                using (SqlConnection conn = DBProvider.Get("conn", "").GetConnection() as SqlConnection)
                {
                    // Reduction levels in dB, 0 down to -30 in steps of 2. BsPwrLev b maps to -2b
                    // and MsPowLev m to (m-5)*-2, so BsPwrLev 3 and MsPowLev 8 both land on -6; a
                    // mapped value outside this list gets no row.
                    int[] reductionLevels = { 0, -2, -4, -6, -8, -10, -12, -14, -16, -18, -20, -22, -24, -26, -28, -30 };
                    float sumBPow;
                    float sumMPow;
                    // Columns are created without a DataType, so they hold strings; the numeric
                    // percentages below are stored as their text.
                    DataTable reductionTable = new DataTable();
                    DataColumn PowerReductionLevel = new DataColumn();
                    DataColumn BsReduceMeasure = new DataColumn();
                    DataColumn MsReduceMeasure = new DataColumn();
                    PowerReductionLevel.ColumnName = "Power Reduction Level(dB)";
                    reductionTable.Columns.Add(PowerReductionLevel);
                    BsReduceMeasure.ColumnName = "BS Power Reduction No.of Measurements(%)";
                    reductionTable.Columns.Add(BsReduceMeasure);
                    MsReduceMeasure.ColumnName = "MS Power Reduction No.of Measurements(%)";
                    reductionTable.Columns.Add(MsReduceMeasure);
                    DataRow dr;

                    // Each dt6 row pairs the mobile and base station counts for one mapped value;
                    // the full join leaves one side NULL where only the other side has that value.
                    dt6 = dataService.EndQuery();
                    // Total base station measurements: the sum of the per-level counts, which
                    // equals the number of non-NULL BsPwrLev values for the record, or 0 through
                    // isnull when there are none.
                    string strBsCountSum = "select isnull(sum(a.BsReduceMeasure), 0)as sum from (select d.BsPwrLev*(-2) as  BsPwrLev,count(d.BsPwrLev) as BsReduceMeasure from (select  * from ctr_mea_data where PMR_ID=" + PMR_ID + ")d group by d.BsPwrLev)a";
                    SqlCommand bsSumCommand = new SqlCommand(strBsCountSum, conn);
                    // ExecuteScalar yields a boxed int here, unboxed and then widened to float so
                    // the percentages below use floating-point division.
                    sumBPow = (int)bsSumCommand.ExecuteScalar();
                    // Same total for the mobile side, counting non-NULL MsPowLev values.
                    string strMsCountSum = "select  isnull(sum(a.MsReduceMeasure), 0)as sum from (select  (c.MsPowLev-5)*(-2) as MsPowLev,count(c.MsPowLev) as MsReduceMeasure from (select  * from ctr_mea_data where PMR_ID=" + PMR_ID + ")c group by c.MsPowLev )a";
                    SqlCommand msSumCommand = new SqlCommand(strMsCountSum, conn);
                    sumMPow = (int)msSumCommand.ExecuteScalar();
                    // Worked example: if 50 of sumBPow = 200 base station measurements sit at -4,
                    // the -4 row gets 50*100/200 = 25 after rounding to two decimals; the integer
                    // product 50*100 is formed first, then divided as float.
                    for (int i = 0; i < reductionLevels.Length; i++)
                    {
                        dr = reductionTable.NewRow();
                        dr["Power Reduction Level(dB)"] = reductionLevels[i].ToString();
                        // Linear scan of dt6 for each level; values are matched by text, so -4
                        // matches the string -4, and a NULL side (empty text) matches no level.
                        for (int j = 0; j < dt6.Rows.Count; j++)
                        {
                            if (dt6.Rows[j]["MsPowLev"].ToString() == reductionLevels[i].ToString())
                                dr["MS Power Reduction No.of Measurements(%)"] = Math.Round(Convert.ToInt32(dt6.Rows[j]["MsReduceMeasure"]) * 100 / sumMPow, 2);
                            if (dt6.Rows[j]["BsPwrLev"].ToString() == reductionLevels[i].ToString())
                                dr["BS Power Reduction No.of Measurements(%)"] = Math.Round(Convert.ToInt32(dt6.Rows[j]["BsReduceMeasure"]) * 100 / sumBPow, 2);
                        }
                        // A row is added for every level even when nothing matched, leaving its
                        // percentage cells DBNull.
                        reductionTable.Rows.Add(dr);
                    }
                    //防止有空白及空
                    for (int k = 0; k < reductionTable.Rows.Count; k++)
                    {
                        // DBNull reads as empty text, so levels with no measurements end up as 0
                        // rather than blank in the chart table.
                        for (int m = 0; m < reductionTable.Columns.Count; m++)
                            if (reductionTable.Rows[k][m].ToString() == string.Empty)
                                reductionTable.Rows[k][m] = "0";
                    }
                    // Two series from the same table, base station then mobile percentages, both
                    // keyed by the level text.
                    wellChart6.ShowChart(reductionTable, "PowerReduction", "Power Reduction Level(dB)", "BS Power Reduction No.of Measurements(%)", Mitavel.Chart.WellChartStyle.Pie);
                    wellChart6.ShowChart(reductionTable, "PowerReduction", "Power Reduction Level(dB)", "MS Power Reduction No.of Measurements(%)", Mitavel.Chart.WellChartStyle.Pie);
                    frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextEnd);
                }
            }
        }

        //小区无名时，用小区的CGI来代替
        private void menuItem1_Click(object sender, EventArgs e)
        {
            // The resulting name is also the key for finding an already open document.
            if (this.Cell != string.Empty)
                tabbedDocumentName = "小区" + this.Cell + "CTR统计分析";
            else
                tabbedDocumentName = "小区" + this.CellByCGI + "CTR统计分析";

            // Looked up from the framework service registry on each click.
            LayoutService layoutService = (LayoutService)PELNOTEC.ENoss.Framework.Services.ServiceManager.Services.GetService(typeof(LayoutService));
            // A document is created only when none with this name exists; otherwise the existing
            // one is just shown, so two records with the same cell name share one document and its
            // data.
            if (!layoutService.HasTabbedDocument(tabbedDocumentName))
            {
                // The new form receives the current record's id, largest ConId, cell text, start
                // and stop, file name, BSC, cell name, document name and task name.
                frmCTRStastics = new frmCTRStastics(this.PMR_ID, this.connIdNum, this.CellByCGI, this.Start, this.Stop,
                    this.fileName, this.BSC, this.Cell, this.tabbedDocumentName, this.TaskName);
                layoutService.CreateTabbedDocument(frmCTRStastics, tabbedDocumentName, imgPath, tabbedDocumentName);
            }
            layoutService.ShowDocument(tabbedDocumentName);
        }
        #endregion

        #region Tab控件有关的事件处理
        /// <summary>
        /// Starts the query behind the newly selected page if it is still due for this record: page
        /// 0 starts kind 8, page 1 kind 9, and page 2 only enables the chart tabs and hands over to
        /// tabControl2_SelectedIndexChanged for its current page.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.tabControl1.SelectedIndex == 0 && this.fileInfoQueryDue == true)
            {
                // Same summary query as in gridInit_RowChanged, except that start and stop times
                // are built as Data + ' ' + Time instead of read from DataTime.
                string sql = " Declare @StartTime varchar(100); Declare @StopTime varchar(100);Declare @MeaNum int; Declare @EventNum int;" +
                                 "Declare @ConIdNum int; Declare @Cell varchar(100); Declare @BSC varchar(100); Declare @CGI varchar(100); Declare @CellCount varchar(100); " +
                                 "select @Cell = b.name,@CGI = b.CGI,@BSC = b.BSC from CTR_ADM_DATA a,T_WY_CTR_TRANS_ALL b where a.PMR_ID = " + this.PMR_ID + " and a.CellP = b.CellP " +
                                 "select @CellCount = cast(AVG(cast(CellCount as float)) as numeric(10,1)) from CTR_TRANS_DATA where PMR_ID = " + this.PMR_ID + " " +
                                 "Declare @TrigEvent int; select @TrigEvent = RecTrigEvent from CTR_ADM_DATA where PMR_ID =" + this.PMR_ID + " " +
                                 "select @MeaNum = Count(*) from CTR_MEA_DATA where PMR_ID = " + this.PMR_ID + "; select @startTime = Data + ' ' + Time from CTR_ADM_DATA where PMR_ID =" + this.PMR_ID +
                                 " and SequenceNo = 0; select @StopTime = Data + ' ' + Time from CTR_ADM_DATA where PMR_ID =" + this.PMR_ID + " and SequenceNo > 0; " +
                                 "select @EventNum = Count(EventCode),@ConIdNum = Max(ConId) from CTR_EVENT_DATA where PMR_ID = " + this.PMR_ID + "; select distinct @EventNum As EventNum,@MeaNum As MeaNum,@ConIdNum As ConIdNum, " +
                                 "@StartTime as StartTime,@StopTime As StopTime,a.TimeWin,a.DurTime,a.RecArea, a.TypeofRec,@Cell as Cell,@CGI as CGI,@BSC as bsc,@TrigEvent as TrigEvent,@CellCount as AvgNoOfReportedNCells from CTR_ADM_DATA a where a.PMR_ID = " + this.PMR_ID;

                this.queryKinds.Enqueue(8);
                this.fileInfoQueryDue = false;
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextBegin);
                this.dataService.BeginQuery(sql);
                FormIcon.GetNewImage();
            }
            if (this.tabControl1.SelectedIndex == 1 && this.cellInfoQueryDue == true)
            {
                // Distinct cell names for the record; rows with a NULL name contribute
                // 'Undefined=' plus their CGI, and UNION removes duplicates across both halves.
                string sql = "select name from T_WY_CTR_TRANS_All where name is not null and PMR_ID =" + this.PMR_ID.ToString() +
                    " union select 'Undefined=' + CGI from T_WY_CTR_TRANS_ALL where name is null and PMR_ID = " + this.PMR_ID.ToString();
                this.queryKinds.Enqueue(9);
                this.dataService.BeginQuery(sql);
                this.cellInfoQueryDue = false;
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextBegin);
                FormIcon.GetNewImage();

            }
            // The chart page has no query of its own; a sub-tab already loaded is not queried
            // again because its flag is false.
            if (this.tabControl1.SelectedIndex == 2)
            {
                this.tabControl2.Enabled = true;
                this.tabControl2_SelectedIndexChanged(sender, e);
            }
        }

        /// <summary>
        /// Each chart sub-tab starts its query the first time it is shown for a record: index i
        /// queues kind i+1, starts BeginQuery and clears the matching flag.
        /// </summary>
        private void tabControl2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.tabControl2.SelectedIndex == 0 && this.rxQualQueryDue == true)
            {
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextBegin);
                // Full-outer-join built from joins: each count is grouped per value with -1
                // excluded, and a left join UNION a right join on the value gives one row per
                // value seen on either side, since matched values produce identical rows in both
                // halves and UNION keeps one. This is done for the full pair, the sub pair, then
                // between the two results. E.g. value 3 with 10 RXQFulUp rows and none in RXQFulS
                // yields 3,10,NULL.
                string sql = "select S.RXQFulUp,S.RXQFulUpNum,S.RXQFulSNum,W.RXQSubUpNum,W.RXQSubSNum from " +
                                "(select S.RXQFulUp,S.RXQFulUpNum,W.RXQFulSNum from (select RXQFulUp,count(RXQFulUp) as RXQFulUpNum from CTR_MEA_DATA where RXQFulUp <> -1 and PMR_Id = " + this.PMR_ID.ToString() + " group by RXQFulUp) S left join " +
                                 "(select RXQFulS,count(RXQFulS) as RXQFulSNum from CTR_MEA_DATA where RXQFulS <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by RXQFulS) W " +
                                 "on S.RXQFulUp = W.RXQFulS union select W.RXQFulS,S.RXQFulUpNum,W.RXQFulSNum from (select RXQFulUp,count(RXQFulUp) as RXQFulUpNum from CTR_MEA_DATA " +
                                 " where RXQFulUp <> -1 and PMR_Id = " + this.PMR_ID.ToString() + " group by RXQFulUp) S right join (select RXQFulS,count(RXQFulS) as RXQFulSNum from CTR_MEA_DATA " +
                                 " where RXQFulS <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by RXQFulS) W on S.RXQFulUp = W.RXQFulS) S left join " +
                                 "(select S.RXQSubUp,S.RXQSubUpNum,W.RXQSubSNum from (select RXQSubUp,count(RXQSubUp) as RXQSubUpNum from CTR_MEA_DATA " +
                                 " where RXQSubUp <> -1 and PMR_Id = " + this.PMR_ID.ToString() + " group by RXQSubUp) S left join (select RXQSubS,count(RXQSubS) as RXQSubSNum from CTR_MEA_DATA " +
                                 " where RXQSubS <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by RXQSubS) W on S.RXQSubUp = W.RXQSubS union select W.RXQSubS,S.RXQSubUpNum,W.RXQSubSNum " +
                                 "from (select RXQSubUp,count(RXQSubUp) as RXQSubUpNum from CTR_MEA_DATA " +
                                 " where RXQSubUp <> -1 and PMR_Id = " + this.PMR_ID.ToString() + " group by RXQSubUp) S right join (select RXQSubS,count(RXQSubS) as RXQSubSNum from CTR_MEA_DATA " +
                                 " where RXQSubS <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by RXQSubS) W on S.RXQSubUp = W.RXQSubS) W on S.RXQFulUp = W.RXQSubUp" +
                                " union select W.RXQSubUp,S.RXQFulUpNum,S.RXQFulSNum,W.RXQSubUpNum,W.RXQSubSNum from " +
                                "(select S.RXQFulUp,S.RXQFulUpNum,W.RXQFulSNum from (select RXQFulUp,count(RXQFulUp) as RXQFulUpNum from CTR_MEA_DATA where RXQFulUp <> -1 and PMR_Id = " + this.PMR_ID.ToString() + " group by RXQFulUp) S left join " +
                                 "(select RXQFulS,count(RXQFulS) as RXQFulSNum from CTR_MEA_DATA " +
                                 " where RXQFulS <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by RXQFulS) W " +
                                 "on S.RXQFulUp = W.RXQFulS union select W.RXQFulS,S.RXQFulUpNum,W.RXQFulSNum from (select RXQFulUp,count(RXQFulUp) as RXQFulUpNum from CTR_MEA_DATA where RXQFulUp <> -1 and PMR_Id = " + this.PMR_ID.ToString() + " group by RXQFulUp) S right join " +
                                 "(select RXQFulS,count(RXQFulS) as RXQFulSNum from CTR_MEA_DATA  where RXQFulS <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by RXQFulS) W on S.RXQFulUp = W.RXQFulS) S right join " +
                                 "(select S.RXQSubUp,S.RXQSubUpNum,W.RXQSubSNum from " +
                                 " (select RXQSubUp,count(RXQSubUp) as RXQSubUpNum from CTR_MEA_DATA  where RXQSubUp <> -1 and PMR_Id = " + this.PMR_ID.ToString() + " group by RXQSubUp) S left join " +
                                 "(select RXQSubS,count(RXQSubS) as RXQSubSNum from CTR_MEA_DATA  where RXQSubS <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by RXQSubS) W on S.RXQSubUp = W.RXQSubS " +
                                 "union select W.RXQSubS,S.RXQSubUpNum,W.RXQSubSNum from (select RXQSubUp,count(RXQSubUp) as RXQSubUpNum from CTR_MEA_DATA where RXQSubUp <> -1 and PMR_Id = " + this.PMR_ID.ToString() + " group by RXQSubUp) S right join " +
                                 "(select RXQSubS,count(RXQSubS) as RXQSubSNum from CTR_MEA_DATA where RXQSubS <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by RXQSubS) W on S.RXQSubUp = W.RXQSubS) W on S.RXQFulUp = W.RXQSubUp";
                this.queryKinds.Enqueue(1);
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextBegin);
                dataService.BeginQuery(sql);
                this.rxQualQueryDue = false;
                FormIcon.GetNewImage();

            }
            if (this.tabControl2.SelectedIndex == 1 && this.rxLevQueryDue == true)
            {
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextBegin);
                // Same join shape as the quality query, with the key shifted by -110.5, so a
                // stored level of 20 comes back as RXLev -90.5; rows whose key exists only on the
                // sub side get the same shift in the second union half.
                string sql = "select (S.RXLevFulU - 110.5) as RXLev,S.RXLevFulUNum,S.RXLevFulSNum,W.RXLevSubUNum,W.RXLevSubSNum from " +
                                "(select S.RXLevFulU,S.RXLevFulUNum,W.RXLevFulSNum from (select RXLevFulU,count(RXLevFulU) as RXLevFulUNum from CTR_MEA_DATA where RXLevFulU <> -1 and PMR_Id = " + this.PMR_ID.ToString() + " group by RXLevFulU) S left join " +
                                 "(select RXLevFulS,count(RXLevFulS) as RXLevFulSNum from CTR_MEA_DATA  where RXLevFulS <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by RXLevFulS) W " +
                                 "on S.RXLevFulU = W.RXLevFulS union select W.RXLevFulS,S.RXLevFulUNum,W.RXLevFulSNum from (select RXLevFulU,count(RXLevFulU) as RXLevFulUNum from CTR_MEA_DATA " +
                                 " where RXLevFulU <> -1 and PMR_Id = " + this.PMR_ID.ToString() + " group by RXLevFulU) S right join (select RXLevFulS,count(RXLevFulS) as RXLevFulSNum from CTR_MEA_DATA " +
                                 " where RXLevFulS <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by RXLevFulS) W on S.RXLevFulU = W.RXLevFulS) S left join " +
                                 "(select S.RXLevSubU,S.RXLevSubUNum,W.RXLevSubSNum from (select RXLevSubU,count(RXLevSubU) as RXLevSubUNum from CTR_MEA_DATA " +
                                 " where RXLevSubU <> -1 and PMR_Id = " + this.PMR_ID.ToString() + " group by RXLevSubU) S left join (select RXLevSubS,count(RXLevSubS) as RXLevSubSNum from CTR_MEA_DATA " +
                                 " where RXLevSubS <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by RXLevSubS) W on S.RXLevSubU = W.RXLevSubS union select W.RXLevSubS,S.RXLevSubUNum,W.RXLevSubSNum " +
                                 "from (select RXLevSubU,count(RXLevSubU) as RXLevSubUNum from CTR_MEA_DATA " +
                                 " where RXLevSubU <> -1 and PMR_Id = " + this.PMR_ID.ToString() + " group by RXLevSubU) S right join (select RXLevSubS,count(RXLevSubS) as RXLevSubSNum from CTR_MEA_DATA " +
                                 " where RXLevSubS <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by RXLevSubS) W on S.RXLevSubU = W.RXLevSubS) W on S.RXLevFulU = W.RXLevSubU" +
                                " union select (W.RXLevSubU - 110.5) as RXLev,S.RXLevFulUNum,S.RXLevFulSNum,W.RXLevSubUNum,W.RXLevSubSNum from " +
                                "(select S.RXLevFulU,S.RXLevFulUNum,W.RXLevFulSNum from (select RXLevFulU,count(RXLevFulU) as RXLevFulUNum from CTR_MEA_DATA  where RXLevFulU <> -1 and PMR_Id = " + this.PMR_ID.ToString() + " group by RXLevFulU) S left join " +
                                 "(select RXLevFulS,count(RXLevFulS) as RXLevFulSNum from CTR_MEA_DATA " +
                                 " where RXLevFulS <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by RXLevFulS) W " +
                                 "on S.RXLevFulU = W.RXLevFulS union select W.RXLevFulS,S.RXLevFulUNum,W.RXLevFulSNum from (select RXLevFulU,count(RXLevFulU) as RXLevFulUNum from CTR_MEA_DATA  where RXLevFulU <> -1 and PMR_Id = " + this.PMR_ID.ToString() + " group by RXLevFulU) S right join " +
                                 "(select RXLevFulS,count(RXLevFulS) as RXLevFulSNum from CTR_MEA_DATA  where RXLevFulS <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by RXLevFulS) W on S.RXLevFulU = W.RXLevFulS) S right join " +
                                 "(select S.RXLevSubU,S.RXLevSubUNum,W.RXLevSubSNum from " +
                                 "(select RXLevSubU,count(RXLevSubU) as RXLevSubUNum from CTR_MEA_DATA where RXLevSubU <> -1 and PMR_Id = " + this.PMR_ID.ToString() + " group by RXLevSubU) S left join " +
                                 "(select RXLevSubS,count(RXLevSubS) as RXLevSubSNum from CTR_MEA_DATA  where RXLevSubS <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by RXLevSubS) W on S.RXLevSubU = W.RXLevSubS " +
                                 "union select W.RXLevSubS,S.RXLevSubUNum,W.RXLevSubSNum from (select RXLevSubU,count(RXLevSubU) as RXLevSubUNum from CTR_MEA_DATA  where RXLevSubU <> -1 and PMR_Id = " + this.PMR_ID.ToString() + " group by RXLevSubU) S right join " +
                                 "(select RXLevSubS,count(RXLevSubS) as RXLevSubSNum from CTR_MEA_DATA  where RXLevSubS <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by RXLevSubS) W on S.RXLevSubU = W.RXLevSubS) W on S.RXLevFulU = W.RXLevSubU";
                this.queryKinds.Enqueue(2);
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextBegin);
                dataService.BeginQuery(sql);
                this.rxLevQueryDue = false;
                FormIcon.GetNewImage();

            }
            if (this.tabControl2.SelectedIndex == 2 && this.taQueryDue == true)
            {
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextBegin);
                // -1 values are left out, as in the other chart queries.
                string sql = "select ActualTA,count(ActualTA) as ActualTANum from CTR_MEA_DATA where ActualTA <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by ActualTA order by ActualTA";
                this.queryKinds.Enqueue(3);
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextBegin);
                dataService.BeginQuery(sql);
                this.taQueryDue = false;
                FormIcon.GetNewImage();

            }
            if (this.tabControl2.SelectedIndex == 3 && this.powerQueryDue == true)
            {
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextBegin);
                // Base station and mobile level counts joined on equal level values; the union of
                // the left and right joins keeps levels present on only one side.
                string sql = "select BsPwrLev,BsPwrLevNum,MsPowLevNum from " +
                                "(select BsPwrLev,count(BsPwrLev) as BsPwrLevNum from CTR_MEA_DATA where BsPwrLev <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by BsPwrLev) S left join " +
                                "(select MsPowLev,count(MsPowLev) as MsPowLevNum from CTR_MEA_DATA where MsPowLev <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by MsPowLev) W on S.BsPwrLev = W.MsPowLev" +
                                " union select MsPowLev,BsPwrLevNum,MsPowLevNum from " +
                                "(select BsPwrLev,count(BsPwrLev) as BsPwrLevNum from CTR_MEA_DATA where BsPwrLev <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by BsPwrLev) S right join " +
                                "(select MsPowLev,count(MsPowLev) as MsPowLevNum from CTR_MEA_DATA where MsPowLev <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by MsPowLev) W on S.BsPwrLev = W.MsPowLev";
                this.queryKinds.Enqueue(4);
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextBegin);
                dataService.BeginQuery(sql);
                this.powerQueryDue = false;
                FormIcon.GetNewImage();

            }
            if (this.tabControl2.SelectedIndex == 4 && this.pathLossQueryDue == true)
            {
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextBegin);
                // Same left/right join union for full and sub path loss; the final order by Path
                // sorts the whole union.
                string sql = "select PathLssFu as Path,PathLssFuNum,PathLssSuNum from " +
                                " (select PathLssFu,count(PathLssFu) as PathLssFuNum from CTR_MEA_DATA where PathLssFu <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by PathLssFu) S left join " +
                                " (select PathLssSu,count(PathLssSu) as PathLssSuNum from CTR_MEA_DATA where PathLssSu <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by PathLssSu) W on S.PathLssFu = W.PathLssSu" +
                                " union select PathLssSu as path,PathLssFuNum,PathLssSuNum from (select PathLssFu,count(PathLssFu) as PathLssFuNum from CTR_MEA_DATA where PathLssFu <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by PathLssFu) S right join" +
                                " (select PathLssSu,count(PathLssSu) as PathLssSuNum from CTR_MEA_DATA where PathLssSu <> -1 and PMR_ID = " + this.PMR_ID.ToString() + " group by PathLssSu) W on S.PathLssFu = W.PathLssSu" +
                                " order by Path";
                this.queryKinds.Enqueue(5);
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextBegin);
                dataService.BeginQuery(sql);
                this.pathLossQueryDue = false;
                FormIcon.GetNewImage();
            }
            if (this.tabControl2.SelectedIndex == 5 && this.powerReductionQueryDue == true)
            {
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextBegin);
                // Maps mobile level m to (m-5)*-2 and base station level b to -2b, counts each per
                // mapped value, and full-joins the two on equal values.
                string sql = "select * from (select  (c.MsPowLev-5)*(-2) as MsPowLev,count(c.MsPowLev) as MsReduceMeasure from (select  * from ctr_mea_data where PMR_ID=" + this.PMR_ID.ToString() + ")c group by c.MsPowLev)a full "
                              + "join (select d.BsPwrLev*(-2) as  BsPwrLev,count(d.BsPwrLev) as BsReduceMeasure from (select  * from ctr_mea_data where PMR_ID=" + this.PMR_ID.ToString() + ")d group by d.BsPwrLev)b on a.MsPowLev=b.BsPwrLev ";
                this.queryKinds.Enqueue(6);
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextBegin);
                dataService.BeginQuery(sql);
                this.powerReductionQueryDue = false;
                FormIcon.GetNewImage();

            }
        }
      
        #endregion

        /// <summary>
        /// 用于本窗体调用执行
        /// </summary>
        public void ExecuteSql()
        {
            //标记正在查询，
            this.tabControl1.Enabled = false;
            this.tabControl2.Enabled = false;
            // The SQL comes from get_sql.GetSql, not from the constructor argument; an empty
            // string starts nothing and leaves both tab controls disabled.
            this.sql = get_sql.GetSql;
            //判断是否打开已关闭的查询
            if (this.sql != "")
            {
                // A new busy icon is created for each run, and every later query in this form uses
                // it.
                FormIcon = new frmIcon("PMR数据查询");
                FormIcon.GetNewImage();
                frmPMRQuery.statusControl.setOnePanelText(1, Application.StatusTextBegin);
                dataService.BeginQuery(this.sql);
                // The query-kind code is queued after BeginQuery, so the completion handler depends
                // on GetDataFinished arriving only after this line has run.
                this.queryKinds.Enqueue(7);
            }
        }
    }
}
