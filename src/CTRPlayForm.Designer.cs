namespace Mitavel.Zenderel.PMR
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Steema.TeeChart;	
	using System.Threading;
	using log4net;

	using Steema.TeeChart.Styles;
	using Steema.TeeChart.Tools;

	/// <summary>
	/// CTRPlayForm 的摘要说明。
	/// </summary>
	public partial class CTRPlayForm : System.Windows.Forms.Form
	{
         /// <summary>
         /// Builds the controls; all six neighbour-cell value labels share one click handler, and
         /// speed starts at 18 of 30.
         /// </summary>
         private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CTRPlayForm));
			this.tooltipPlay = new System.Windows.Forms.ToolTip(this.components);
			this.btnPause = new System.Windows.Forms.Button();
			this.imglstPlay = new System.Windows.Forms.ImageList(this.components);
			this.btnStop = new System.Windows.Forms.Button();
			this.btnPlay = new System.Windows.Forms.Button();
			this.hsbProgress = new System.Windows.Forms.HScrollBar();
			this.hsbSpeed = new System.Windows.Forms.HScrollBar();
			this.tchartMTRPlaying = new Steema.TeeChart.TChart();
			this.areaRxLevDL = new Steema.TeeChart.Styles.Area();
			this.lineRxLevUL = new Steema.TeeChart.Styles.Line();
			this.lineN1RxLevUL = new Steema.TeeChart.Styles.Line();
			this.lineRxQualDL = new Steema.TeeChart.Styles.Area();
			this.lineRxQualUL = new Steema.TeeChart.Styles.Line();
			this.lineATA = new Steema.TeeChart.Styles.Line();
			this.lineMSPwr = new Steema.TeeChart.Styles.Line();
			this.lineBSPwr = new Steema.TeeChart.Styles.Line();
			this.cursortoolPlaying = new Steema.TeeChart.Tools.CursorTool();
			this.pageNumber1 = new Steema.TeeChart.Tools.PageNumber();
			this.lblNCell6Val = new System.Windows.Forms.Label();
			this.lblNCell5Val = new System.Windows.Forms.Label();
			this.lblNCell4Val = new System.Windows.Forms.Label();
			this.lblNCell3Val = new System.Windows.Forms.Label();
			this.lblNCell2Val = new System.Windows.Forms.Label();
			this.lblNCell1Val = new System.Windows.Forms.Label();
			this.tmrPlay = new System.Windows.Forms.Timer(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.panel5 = new System.Windows.Forms.Panel();
			this.panelLeftTop = new System.Windows.Forms.Panel();
			this.panelPlay = new System.Windows.Forms.Panel();
			this.lbRedToolLegend = new System.Windows.Forms.Label();
			this.lbBlackToolLegend = new System.Windows.Forms.Label();
			this.panelPlayControl = new System.Windows.Forms.Panel();
			this.ckLegendVisible = new System.Windows.Forms.CheckBox();
			this.ckChartVisible = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lbControl = new System.Windows.Forms.Label();
			this.cbMaxPlay = new System.Windows.Forms.CheckBox();
			this.panelLeftBotom = new System.Windows.Forms.Panel();
			this.lstboxReason = new System.Windows.Forms.ListBox();
			this.panel6 = new System.Windows.Forms.Panel();
			this.lblMultitwo = new System.Windows.Forms.Label();
			this.lblMAIOServing = new System.Windows.Forms.Label();
			this.lblMAIOServingval = new System.Windows.Forms.Label();
			this.lblMScapability = new System.Windows.Forms.Label();
			this.lblMScapabilityval = new System.Windows.Forms.Label();
			this.lblMSrevisionlevel = new System.Windows.Forms.Label();
			this.lblMSrevisionlevelval = new System.Windows.Forms.Label();
			this.lblMultislotAllocationServing = new System.Windows.Forms.Label();
			this.lblMultislotAllocationServingval = new System.Windows.Forms.Label();
			this.lblARFCNServing = new System.Windows.Forms.Label();
			this.lblARFCNServingval = new System.Windows.Forms.Label();
			this.lblTSCServing = new System.Windows.Forms.Label();
			this.lblTSCServingval = new System.Windows.Forms.Label();
			this.lblSubChannelNoServing = new System.Windows.Forms.Label();
			this.SubChannelNoServingval = new System.Windows.Forms.Label();
			this.lblTNVal = new System.Windows.Forms.Label();
			this.lblTN = new System.Windows.Forms.Label();
			this.lblARFCNVal = new System.Windows.Forms.Label();
			this.lblSCellVal = new System.Windows.Forms.Label();
			this.lblTimeVal = new System.Windows.Forms.Label();
			this.lblTime = new System.Windows.Forms.Label();
			this.lblDateVal = new System.Windows.Forms.Label();
			this.lblDate = new System.Windows.Forms.Label();
			this.lbHopVal = new System.Windows.Forms.Label();
			this.lbHop = new System.Windows.Forms.Label();
			this.lblBSICValue = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.txtCGI = new System.Windows.Forms.Label();
			this.lblARFCN = new System.Windows.Forms.Label();
			this.panelRight = new System.Windows.Forms.Panel();
			this.panel8 = new System.Windows.Forms.Panel();
			this.lblSQIval = new System.Windows.Forms.Label();
			this.lblSQI = new System.Windows.Forms.Label();
			this.lblPathLossRxLSUBval = new System.Windows.Forms.Label();
			this.lblPathLossRxLSUB = new System.Windows.Forms.Label();
			this.lblPathLossRxLFullval = new System.Windows.Forms.Label();
			this.lblPathLossRxLFull = new System.Windows.Forms.Label();
			this.lblDTXDownval = new System.Windows.Forms.Label();
			this.lblDTXDown = new System.Windows.Forms.Label();
			this.lblDTXUpval = new System.Windows.Forms.Label();
			this.lblDTXUp = new System.Windows.Forms.Label();
			this.lblTAVal = new System.Windows.Forms.Label();
			this.lblTA = new System.Windows.Forms.Label();
			this.lblRxLevFDLVal = new System.Windows.Forms.Label();
			this.lblRxLevFDL = new System.Windows.Forms.Label();
			this.lblRxLevFULVal = new System.Windows.Forms.Label();
			this.lblRxLevFUL = new System.Windows.Forms.Label();
			this.lblBsPwrLev = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.lblBsPwrLevVal = new System.Windows.Forms.Label();
			this.lblMSPwrLev = new System.Windows.Forms.Label();
			this.lblMSPwrLevVal = new System.Windows.Forms.Label();
			this.lblRxQualFDLVal = new System.Windows.Forms.Label();
			this.lblRxQualFULVal = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.lblRxLevSubUL = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.lblRxLevSubDL = new System.Windows.Forms.Label();
			this.RxQualSubDL = new System.Windows.Forms.Label();
			this.lblRxQualSubDL = new System.Windows.Forms.Label();
			this.RxQualSubUL = new System.Windows.Forms.Label();
			this.lblRxQualSubUL = new System.Windows.Forms.Label();
			this.panel9 = new System.Windows.Forms.Panel();
			this.progressBar6 = new System.Windows.Forms.ProgressBar();
			this.progressBar5 = new System.Windows.Forms.ProgressBar();
			this.progressBar4 = new System.Windows.Forms.ProgressBar();
			this.progressBar3 = new System.Windows.Forms.ProgressBar();
			this.progressBar2 = new System.Windows.Forms.ProgressBar();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.lblNCell1 = new System.Windows.Forms.Label();
			this.lblNCell2 = new System.Windows.Forms.Label();
			this.lblNCell6 = new System.Windows.Forms.Label();
			this.lblNCell3 = new System.Windows.Forms.Label();
			this.lblNCell4 = new System.Windows.Forms.Label();
			this.lblNCell5 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.lblTestTask = new System.Windows.Forms.Label();
			this.lblMSISDN = new System.Windows.Forms.Label();
			this.lblBTime = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel5.SuspendLayout();
			this.panelLeftTop.SuspendLayout();
			this.panelPlay.SuspendLayout();
			this.panelPlayControl.SuspendLayout();
			this.panelLeftBotom.SuspendLayout();
			this.panel6.SuspendLayout();
			this.panelRight.SuspendLayout();
			this.panel8.SuspendLayout();
			this.panel9.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// btnPause
			this.btnPause.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.btnPause.ImageIndex = 2;
			this.btnPause.ImageList = this.imglstPlay;
			this.btnPause.Location = new System.Drawing.Point(96, 8);
			this.btnPause.Name = "btnPause";
			this.btnPause.Size = new System.Drawing.Size(25, 16);
			this.btnPause.TabIndex = 5;
			this.tooltipPlay.SetToolTip(this.btnPause, "暂停回放CTR");
			this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
			// imglstPlay
			this.imglstPlay.ImageSize = new System.Drawing.Size(16, 16);
			this.imglstPlay.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglstPlay.ImageStream")));
			this.imglstPlay.TransparentColor = System.Drawing.Color.Transparent;
			// btnStop
			this.btnStop.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.btnStop.ImageIndex = 1;
			this.btnStop.ImageList = this.imglstPlay;
			this.btnStop.Location = new System.Drawing.Point(128, 8);
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new System.Drawing.Size(28, 16);
			this.btnStop.TabIndex = 6;
			this.tooltipPlay.SetToolTip(this.btnStop, "停止回放MTR");
			this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
			// btnPlay
			this.btnPlay.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.btnPlay.ImageIndex = 0;
			this.btnPlay.ImageList = this.imglstPlay;
			this.btnPlay.Location = new System.Drawing.Point(64, 8);
			this.btnPlay.Name = "btnPlay";
			this.btnPlay.Size = new System.Drawing.Size(25, 16);
			this.btnPlay.TabIndex = 10;
			this.tooltipPlay.SetToolTip(this.btnPlay, "开始回放MTR");
			this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
			// hsbProgress
			this.hsbProgress.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.hsbProgress.LargeChange = 1;
			this.hsbProgress.Location = new System.Drawing.Point(0, 316);
			this.hsbProgress.Name = "hsbProgress";
			this.hsbProgress.Size = new System.Drawing.Size(744, 16);
			this.hsbProgress.TabIndex = 1;
			this.tooltipPlay.SetToolTip(this.hsbProgress, "你也可以使用方向键来控制进度");
			this.hsbProgress.ValueChanged += new System.EventHandler(this.hsbProgress_ValueChanged);
			// hsbSpeed
			this.hsbSpeed.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.hsbSpeed.LargeChange = 2;
			this.hsbSpeed.Location = new System.Drawing.Point(232, 8);
			this.hsbSpeed.Maximum = 30;
			this.hsbSpeed.Name = "hsbSpeed";
			this.hsbSpeed.Size = new System.Drawing.Size(176, 16);
			this.hsbSpeed.TabIndex = 0;
			this.tooltipPlay.SetToolTip(this.hsbSpeed, "调节这里你可以控制播放速度");
			this.hsbSpeed.Value = 18;
			this.hsbSpeed.ValueChanged += new System.EventHandler(this.hsbSpeed_ValueChanged);
			// tchartMTRPlaying
			this.tchartMTRPlaying.Aspect.ColorPaletteIndex = -1;
			this.tchartMTRPlaying.Aspect.View3D = false;
			this.tchartMTRPlaying.Axes.Bottom.Grid.Color = System.Drawing.Color.Gray;
			this.tchartMTRPlaying.Axes.Bottom.MinorTicks.Color = System.Drawing.Color.Black;
			this.tchartMTRPlaying.Axes.Bottom.Ticks.Length = 2;
			this.tchartMTRPlaying.Axes.Bottom.TicksInner.Color = System.Drawing.Color.Black;
			this.tchartMTRPlaying.Axes.Depth.Grid.Color = System.Drawing.Color.Gray;
			this.tchartMTRPlaying.Axes.Depth.MinorTicks.Color = System.Drawing.Color.Black;
			this.tchartMTRPlaying.Axes.Depth.Ticks.Length = 2;
			this.tchartMTRPlaying.Axes.Depth.TicksInner.Color = System.Drawing.Color.Black;
			this.tchartMTRPlaying.Axes.Left.Grid.Color = System.Drawing.Color.Gray;
			this.tchartMTRPlaying.Axes.Left.MinorTicks.Color = System.Drawing.Color.Black;
			this.tchartMTRPlaying.Axes.Left.Ticks.Length = 2;
			this.tchartMTRPlaying.Axes.Left.TicksInner.Color = System.Drawing.Color.Black;
			this.tchartMTRPlaying.Axes.Right.Grid.Color = System.Drawing.Color.Gray;
			this.tchartMTRPlaying.Axes.Right.MinorTicks.Color = System.Drawing.Color.Black;
			this.tchartMTRPlaying.Axes.Right.Ticks.Length = 2;
			this.tchartMTRPlaying.Axes.Right.TicksInner.Color = System.Drawing.Color.Black;
			this.tchartMTRPlaying.Axes.Right.Visible = false;
			this.tchartMTRPlaying.Axes.Top.Grid.Color = System.Drawing.Color.Gray;
			this.tchartMTRPlaying.Axes.Top.MinorTicks.Color = System.Drawing.Color.Black;
			this.tchartMTRPlaying.Axes.Top.Ticks.Length = 2;
			this.tchartMTRPlaying.Axes.Top.TicksInner.Color = System.Drawing.Color.Black;
			this.tchartMTRPlaying.Axes.Top.Visible = false;
			this.tchartMTRPlaying.BackColor = System.Drawing.Color.OldLace;
			this.tchartMTRPlaying.Cursor = System.Windows.Forms.Cursors.Default;
			this.tchartMTRPlaying.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tchartMTRPlaying.Header.Lines = new string[] {
																  ""};
			this.tchartMTRPlaying.Header.Visible = false;
			this.tchartMTRPlaying.Legend.CheckBoxes = true;
			this.tchartMTRPlaying.Legend.Shadow.Brush.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(169)), ((System.Byte)(169)), ((System.Byte)(169)));
			this.tchartMTRPlaying.Legend.Symbol.Pen.Visible = false;
			this.tchartMTRPlaying.Legend.TextStyle = Steema.TeeChart.LegendTextStyles.Plain;
			this.tchartMTRPlaying.Location = new System.Drawing.Point(0, 0);
			this.tchartMTRPlaying.Name = "tchartMTRPlaying";
			this.tchartMTRPlaying.Panel.Brush.Color = System.Drawing.Color.OldLace;
			this.tchartMTRPlaying.Panel.Brush.Gradient.EndColor = System.Drawing.Color.Yellow;
			this.tchartMTRPlaying.Panel.Brush.Gradient.MiddleColor = System.Drawing.Color.Empty;
			this.tchartMTRPlaying.Panel.Brush.Gradient.StartColor = System.Drawing.Color.White;
			this.tchartMTRPlaying.Panel.Gradient.EndColor = System.Drawing.Color.Yellow;
			this.tchartMTRPlaying.Panel.Gradient.MiddleColor = System.Drawing.Color.Empty;
			this.tchartMTRPlaying.Panel.Gradient.StartColor = System.Drawing.Color.White;
			this.tchartMTRPlaying.Panel.Shadow.Height = 0;
			this.tchartMTRPlaying.Panel.Shadow.Width = 0;
			this.tchartMTRPlaying.Series.Add(this.areaRxLevDL);
			this.tchartMTRPlaying.Series.Add(this.lineRxLevUL);
			this.tchartMTRPlaying.Series.Add(this.lineN1RxLevUL);
			this.tchartMTRPlaying.Series.Add(this.lineRxQualDL);
			this.tchartMTRPlaying.Series.Add(this.lineRxQualUL);
			this.tchartMTRPlaying.Series.Add(this.lineATA);
			this.tchartMTRPlaying.Series.Add(this.lineMSPwr);
			this.tchartMTRPlaying.Series.Add(this.lineBSPwr);
			this.tchartMTRPlaying.Size = new System.Drawing.Size(744, 332);
			this.tchartMTRPlaying.TabIndex = 0;
			this.tchartMTRPlaying.Tools.Add(this.cursortoolPlaying);
			this.tchartMTRPlaying.Tools.Add(this.pageNumber1);
			this.tooltipPlay.SetToolTip(this.tchartMTRPlaying, "你可以点击chart图或者使用方向键控制回放,你也可以点击右键拖拽图形");
			this.tchartMTRPlaying.Walls.Back.Brush.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.tchartMTRPlaying.Walls.Back.Transparent = false;
			this.tchartMTRPlaying.Walls.Right.Brush.Color = System.Drawing.Color.Silver;
			this.tchartMTRPlaying.Zoom.Allow = false;
			this.tchartMTRPlaying.ClickSeries += new Steema.TeeChart.TChart.SeriesEventHandler(this.tchartMTRPlaying_ClickSeries);
			this.tchartMTRPlaying.ClickLegend += new System.Windows.Forms.MouseEventHandler(this.tchartMTRPlaying_ClickLegend);
			// areaRxLevDL
			this.areaRxLevDL.AreaBrush.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(255)));
			this.areaRxLevDL.AreaLines.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(153)));
			this.areaRxLevDL.AreaLines.Visible = false;
			this.areaRxLevDL.Brush.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(255)));
			this.areaRxLevDL.LinePen.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(153)));
			this.areaRxLevDL.Marks.Brush.Gradient.StartColor = System.Drawing.Color.Silver;
			this.areaRxLevDL.Marks.Gradient.StartColor = System.Drawing.Color.Silver;
			this.areaRxLevDL.Pointer.Brush.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.areaRxLevDL.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
			this.areaRxLevDL.Title = "RxLevDL";
			this.areaRxLevDL.XValues.DataMember = "X";
			this.areaRxLevDL.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
			this.areaRxLevDL.YValues.DataMember = "Y";
			// lineRxLevUL
			this.lineRxLevUL.Brush.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(0)), ((System.Byte)(128)), ((System.Byte)(0)));
			this.lineRxLevUL.LinePen.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(0)), ((System.Byte)(77)), ((System.Byte)(0)));
			this.lineRxLevUL.LinePen.Width = 2;
			this.lineRxLevUL.Marks.Brush.Gradient.StartColor = System.Drawing.Color.Silver;
			this.lineRxLevUL.Marks.Gradient.StartColor = System.Drawing.Color.Silver;
			this.lineRxLevUL.Pointer.Brush.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.lineRxLevUL.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
			this.lineRxLevUL.Title = "RXlevelNCell1";
			this.lineRxLevUL.XValues.DataMember = "X";
			this.lineRxLevUL.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
			this.lineRxLevUL.YValues.DataMember = "Y";
			// lineN1RxLevUL
			this.lineN1RxLevUL.Brush.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(255)), ((System.Byte)(0)), ((System.Byte)(255)));
			this.lineN1RxLevUL.LinePen.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(153)), ((System.Byte)(0)), ((System.Byte)(153)));
			this.lineN1RxLevUL.LinePen.Width = 2;
			this.lineN1RxLevUL.Marks.Brush.Gradient.StartColor = System.Drawing.Color.Silver;
			this.lineN1RxLevUL.Marks.Gradient.StartColor = System.Drawing.Color.Silver;
			this.lineN1RxLevUL.Pointer.Brush.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.lineN1RxLevUL.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
			this.lineN1RxLevUL.Title = "RXlevelNCell2";
			this.lineN1RxLevUL.XValues.DataMember = "X";
			this.lineN1RxLevUL.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
			this.lineN1RxLevUL.YValues.DataMember = "Y";
			// lineRxQualDL
			this.lineRxQualDL.AreaBrush.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(192)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.lineRxQualDL.AreaLines.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(115)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.lineRxQualDL.AreaLines.Visible = false;
			this.lineRxQualDL.Brush.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(192)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.lineRxQualDL.LinePen.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(115)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.lineRxQualDL.Marks.Brush.Gradient.StartColor = System.Drawing.Color.Silver;
			this.lineRxQualDL.Marks.Gradient.StartColor = System.Drawing.Color.Silver;
			this.lineRxQualDL.Pointer.Brush.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.lineRxQualDL.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
			this.lineRxQualDL.Title = "RxQualDL";
			this.lineRxQualDL.XValues.DataMember = "X";
			this.lineRxQualDL.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
			this.lineRxQualDL.YValues.DataMember = "Y";
			// lineRxQualUL
			this.lineRxQualUL.Brush.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(255)));
			this.lineRxQualUL.LinePen.Color = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.lineRxQualUL.LinePen.Width = 2;
			this.lineRxQualUL.Marks.Brush.Gradient.StartColor = System.Drawing.Color.Silver;
			this.lineRxQualUL.Marks.Gradient.StartColor = System.Drawing.Color.Silver;
			this.lineRxQualUL.Pointer.Brush.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.lineRxQualUL.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
			this.lineRxQualUL.Title = "RxQualUL";
			this.lineRxQualUL.XValues.DataMember = "X";
			this.lineRxQualUL.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
			this.lineRxQualUL.YValues.DataMember = "Y";
			// lineATA
			this.lineATA.Brush.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(128)), ((System.Byte)(255)), ((System.Byte)(128)));
			this.lineATA.LinePen.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(77)), ((System.Byte)(153)), ((System.Byte)(77)));
			this.lineATA.LinePen.Width = 2;
			this.lineATA.Marks.Brush.Gradient.StartColor = System.Drawing.Color.Silver;
			this.lineATA.Marks.Gradient.StartColor = System.Drawing.Color.Silver;
			this.lineATA.Pointer.Brush.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.lineATA.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
			this.lineATA.Title = "TA";
			this.lineATA.XValues.DataMember = "X";
			this.lineATA.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
			this.lineATA.YValues.DataMember = "Y";
			// lineMSPwr
			this.lineMSPwr.Brush.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(255)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.lineMSPwr.LinePen.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(153)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.lineMSPwr.LinePen.Width = 2;
			this.lineMSPwr.Marks.Brush.Gradient.StartColor = System.Drawing.Color.Silver;
			this.lineMSPwr.Marks.Gradient.StartColor = System.Drawing.Color.Silver;
			this.lineMSPwr.Pointer.Brush.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.lineMSPwr.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
			this.lineMSPwr.Title = "MSpowerlevel";
			this.lineMSPwr.XValues.DataMember = "X";
			this.lineMSPwr.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
			this.lineMSPwr.YValues.DataMember = "Y";
			// lineBSPwr
			this.lineBSPwr.Brush.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.lineBSPwr.LinePen.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(38)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.lineBSPwr.LinePen.Width = 2;
			this.lineBSPwr.Marks.Brush.Gradient.StartColor = System.Drawing.Color.Silver;
			this.lineBSPwr.Marks.Gradient.StartColor = System.Drawing.Color.Silver;
			this.lineBSPwr.Pointer.Brush.Color = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.lineBSPwr.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
			this.lineBSPwr.Title = "BSpowerlevel";
			this.lineBSPwr.XValues.DataMember = "X";
			this.lineBSPwr.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
			this.lineBSPwr.YValues.DataMember = "Y";
			// cursortoolPlaying
			this.cursortoolPlaying.Pen.Color = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.cursortoolPlaying.Pen.Transparency = 2;
			this.cursortoolPlaying.Pen.Width = 2;
			this.cursortoolPlaying.Style = Steema.TeeChart.Tools.CursorToolStyles.Vertical;
			// pageNumber1
			this.pageNumber1.Active = false;
			this.pageNumber1.Cursor = System.Windows.Forms.Cursors.Default;
			this.pageNumber1.Format = "Page {0} of {1}";
			this.pageNumber1.Shape.Lines = new string[] {
															"Page {0} of {1}"};
			this.pageNumber1.Shape.Shadow.Visible = true;
			this.pageNumber1.Text = "Page {0} of {1}";
			// lblNCell6Val
			this.lblNCell6Val.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblNCell6Val.BackColor = System.Drawing.Color.Thistle;
			this.lblNCell6Val.Location = new System.Drawing.Point(56, 160);
			this.lblNCell6Val.Name = "lblNCell6Val";
			this.lblNCell6Val.Size = new System.Drawing.Size(152, 16);
			this.lblNCell6Val.TabIndex = 38;
			this.tooltipPlay.SetToolTip(this.lblNCell6Val, "点击可计算出制定bcch和bsic的小区");
			this.lblNCell6Val.Click += new System.EventHandler(this.lblNCell1Val_Click);
			// lblNCell5Val
			this.lblNCell5Val.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblNCell5Val.BackColor = System.Drawing.Color.Thistle;
			this.lblNCell5Val.Location = new System.Drawing.Point(56, 128);
			this.lblNCell5Val.Name = "lblNCell5Val";
			this.lblNCell5Val.Size = new System.Drawing.Size(152, 16);
			this.lblNCell5Val.TabIndex = 36;
			this.tooltipPlay.SetToolTip(this.lblNCell5Val, "点击可计算出制定bcch和bsic的小区");
			this.lblNCell5Val.Click += new System.EventHandler(this.lblNCell1Val_Click);
			// lblNCell4Val
			this.lblNCell4Val.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblNCell4Val.BackColor = System.Drawing.Color.Thistle;
			this.lblNCell4Val.Location = new System.Drawing.Point(56, 96);
			this.lblNCell4Val.Name = "lblNCell4Val";
			this.lblNCell4Val.Size = new System.Drawing.Size(152, 16);
			this.lblNCell4Val.TabIndex = 34;
			this.tooltipPlay.SetToolTip(this.lblNCell4Val, "点击可计算出制定bcch和bsic的小区");
			this.lblNCell4Val.Click += new System.EventHandler(this.lblNCell1Val_Click);
			// lblNCell3Val
			this.lblNCell3Val.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblNCell3Val.BackColor = System.Drawing.Color.Thistle;
			this.lblNCell3Val.Location = new System.Drawing.Point(56, 64);
			this.lblNCell3Val.Name = "lblNCell3Val";
			this.lblNCell3Val.Size = new System.Drawing.Size(152, 16);
			this.lblNCell3Val.TabIndex = 32;
			this.tooltipPlay.SetToolTip(this.lblNCell3Val, "点击可计算出制定bcch和bsic的小区");
			this.lblNCell3Val.Click += new System.EventHandler(this.lblNCell1Val_Click);
			// lblNCell2Val
			this.lblNCell2Val.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblNCell2Val.BackColor = System.Drawing.Color.Thistle;
			this.lblNCell2Val.Location = new System.Drawing.Point(56, 32);
			this.lblNCell2Val.Name = "lblNCell2Val";
			this.lblNCell2Val.Size = new System.Drawing.Size(152, 16);
			this.lblNCell2Val.TabIndex = 30;
			this.tooltipPlay.SetToolTip(this.lblNCell2Val, "点击可计算出制定bcch和bsic的小区");
			this.lblNCell2Val.Click += new System.EventHandler(this.lblNCell1Val_Click);
			// lblNCell1Val
			this.lblNCell1Val.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblNCell1Val.BackColor = System.Drawing.Color.Thistle;
			this.lblNCell1Val.Location = new System.Drawing.Point(56, 0);
			this.lblNCell1Val.Name = "lblNCell1Val";
			this.lblNCell1Val.Size = new System.Drawing.Size(152, 16);
			this.lblNCell1Val.TabIndex = 28;
			this.tooltipPlay.SetToolTip(this.lblNCell1Val, "点击可计算出制定bcch和bsic的小区");
			this.lblNCell1Val.Click += new System.EventHandler(this.lblNCell1Val_Click);
			// tmrPlay
			this.tmrPlay.Tick += new System.EventHandler(this.tmrPlay_Tick);
			// panel1
			this.panel1.Controls.Add(this.panel3);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(960, 629);
			this.panel1.TabIndex = 5;
			// panel3
			this.panel3.Controls.Add(this.panel4);
			this.panel3.Location = new System.Drawing.Point(0, 32);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(960, 600);
			this.panel3.TabIndex = 1;
			// panel4
			this.panel4.BackColor = System.Drawing.Color.Linen;
			this.panel4.Controls.Add(this.panel5);
			this.panel4.Controls.Add(this.panelRight);
			this.panel4.Controls.Add(this.label2);
			this.panel4.Location = new System.Drawing.Point(0, -4);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(960, 604);
			this.panel4.TabIndex = 0;
			// panel5
			this.panel5.Controls.Add(this.panelLeftTop);
			this.panel5.Controls.Add(this.panelLeftBotom);
			this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel5.Location = new System.Drawing.Point(0, 0);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(744, 604);
			this.panel5.TabIndex = 17;
			// panelLeftTop
			this.panelLeftTop.Controls.Add(this.panelPlay);
			this.panelLeftTop.Controls.Add(this.panelPlayControl);
			this.panelLeftTop.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelLeftTop.Location = new System.Drawing.Point(0, 0);
			this.panelLeftTop.Name = "panelLeftTop";
			this.panelLeftTop.Size = new System.Drawing.Size(744, 364);
			this.panelLeftTop.TabIndex = 17;
			// panelPlay
			this.panelPlay.Controls.Add(this.lbRedToolLegend);
			this.panelPlay.Controls.Add(this.lbBlackToolLegend);
			this.panelPlay.Controls.Add(this.hsbProgress);
			this.panelPlay.Controls.Add(this.tchartMTRPlaying);
			this.panelPlay.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelPlay.Location = new System.Drawing.Point(0, 0);
			this.panelPlay.Name = "panelPlay";
			this.panelPlay.Size = new System.Drawing.Size(744, 332);
			this.panelPlay.TabIndex = 19;
			// lbRedToolLegend
			this.lbRedToolLegend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lbRedToolLegend.ForeColor = System.Drawing.Color.Red;
			this.lbRedToolLegend.Location = new System.Drawing.Point(608, 264);
			this.lbRedToolLegend.Name = "lbRedToolLegend";
			this.lbRedToolLegend.Size = new System.Drawing.Size(112, 16);
			this.lbRedToolLegend.TabIndex = 12;
			this.lbRedToolLegend.Text = "红色竖线表示掉话";
			this.lbRedToolLegend.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// lbBlackToolLegend
			this.lbBlackToolLegend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lbBlackToolLegend.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lbBlackToolLegend.Location = new System.Drawing.Point(608, 288);
			this.lbBlackToolLegend.Name = "lbBlackToolLegend";
			this.lbBlackToolLegend.Size = new System.Drawing.Size(128, 16);
			this.lbBlackToolLegend.TabIndex = 12;
			this.lbBlackToolLegend.Text = "黑色竖线表示切换完成";
			this.lbBlackToolLegend.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// panelPlayControl
			this.panelPlayControl.Controls.Add(this.ckLegendVisible);
			this.panelPlayControl.Controls.Add(this.ckChartVisible);
			this.panelPlayControl.Controls.Add(this.btnPause);
			this.panelPlayControl.Controls.Add(this.btnPlay);
			this.panelPlayControl.Controls.Add(this.btnStop);
			this.panelPlayControl.Controls.Add(this.hsbSpeed);
			this.panelPlayControl.Controls.Add(this.label1);
			this.panelPlayControl.Controls.Add(this.lbControl);
			this.panelPlayControl.Controls.Add(this.cbMaxPlay);
			this.panelPlayControl.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelPlayControl.Location = new System.Drawing.Point(0, 332);
			this.panelPlayControl.Name = "panelPlayControl";
			this.panelPlayControl.Size = new System.Drawing.Size(744, 32);
			this.panelPlayControl.TabIndex = 18;
			// ckLegendVisible
			this.ckLegendVisible.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.ckLegendVisible.Location = new System.Drawing.Point(656, 8);
			this.ckLegendVisible.Name = "ckLegendVisible";
			this.ckLegendVisible.Size = new System.Drawing.Size(80, 24);
			this.ckLegendVisible.TabIndex = 15;
			this.ckLegendVisible.Text = "显示图例";
			this.ckLegendVisible.CheckedChanged += new System.EventHandler(this.ckLengendVisible_CheckedChanged);
			// ckChartVisible
			this.ckChartVisible.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.ckChartVisible.Location = new System.Drawing.Point(568, 8);
			this.ckChartVisible.Name = "ckChartVisible";
			this.ckChartVisible.Size = new System.Drawing.Size(80, 24);
			this.ckChartVisible.TabIndex = 14;
			this.ckChartVisible.Text = "加速播放";
			this.ckChartVisible.CheckedChanged += new System.EventHandler(this.ckChartVisible_CheckedChanged);
			// label1
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label1.Location = new System.Drawing.Point(192, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(42, 17);
			this.label1.TabIndex = 2;
			this.label1.Text = "速度:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// lbControl
			this.lbControl.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.lbControl.Location = new System.Drawing.Point(16, 8);
			this.lbControl.Name = "lbControl";
			this.lbControl.Size = new System.Drawing.Size(37, 16);
			this.lbControl.TabIndex = 11;
			this.lbControl.Text = "控制";
			this.lbControl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// cbMaxPlay
			this.cbMaxPlay.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.cbMaxPlay.Location = new System.Drawing.Point(496, 8);
			this.cbMaxPlay.Name = "cbMaxPlay";
			this.cbMaxPlay.Size = new System.Drawing.Size(64, 24);
			this.cbMaxPlay.TabIndex = 14;
			this.cbMaxPlay.Text = "最大化";
			this.cbMaxPlay.CheckedChanged += new System.EventHandler(this.cbMaxPlay_CheckedChanged);
			// panelLeftBotom
			this.panelLeftBotom.Controls.Add(this.lstboxReason);
			this.panelLeftBotom.Controls.Add(this.panel6);
			this.panelLeftBotom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelLeftBotom.Location = new System.Drawing.Point(0, 364);
			this.panelLeftBotom.Name = "panelLeftBotom";
			this.panelLeftBotom.Size = new System.Drawing.Size(744, 240);
			this.panelLeftBotom.TabIndex = 16;
			// lstboxReason
			this.lstboxReason.DisplayMember = "Text";
			this.lstboxReason.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstboxReason.ItemHeight = 12;
			this.lstboxReason.Location = new System.Drawing.Point(0, 128);
			this.lstboxReason.Name = "lstboxReason";
			this.lstboxReason.Size = new System.Drawing.Size(744, 112);
			this.lstboxReason.TabIndex = 2;
			this.lstboxReason.ValueMember = "ID";
			this.lstboxReason.SelectedIndexChanged += new System.EventHandler(this.lstboxReason_SelectedIndexChanged);
			// panel6
			this.panel6.BackColor = System.Drawing.SystemColors.Window;
			this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel6.Controls.Add(this.lblMultitwo);
			this.panel6.Controls.Add(this.lblMAIOServing);
			this.panel6.Controls.Add(this.lblMAIOServingval);
			this.panel6.Controls.Add(this.lblMScapability);
			this.panel6.Controls.Add(this.lblMScapabilityval);
			this.panel6.Controls.Add(this.lblMSrevisionlevel);
			this.panel6.Controls.Add(this.lblMSrevisionlevelval);
			this.panel6.Controls.Add(this.lblMultislotAllocationServing);
			this.panel6.Controls.Add(this.lblMultislotAllocationServingval);
			this.panel6.Controls.Add(this.lblARFCNServing);
			this.panel6.Controls.Add(this.lblARFCNServingval);
			this.panel6.Controls.Add(this.lblTSCServing);
			this.panel6.Controls.Add(this.lblTSCServingval);
			this.panel6.Controls.Add(this.lblSubChannelNoServing);
			this.panel6.Controls.Add(this.SubChannelNoServingval);
			this.panel6.Controls.Add(this.lblTNVal);
			this.panel6.Controls.Add(this.lblTN);
			this.panel6.Controls.Add(this.lblARFCNVal);
			this.panel6.Controls.Add(this.lblSCellVal);
			this.panel6.Controls.Add(this.lblTimeVal);
			this.panel6.Controls.Add(this.lblTime);
			this.panel6.Controls.Add(this.lblDateVal);
			this.panel6.Controls.Add(this.lblDate);
			this.panel6.Controls.Add(this.lbHopVal);
			this.panel6.Controls.Add(this.lbHop);
			this.panel6.Controls.Add(this.lblBSICValue);
			this.panel6.Controls.Add(this.label7);
			this.panel6.Controls.Add(this.txtCGI);
			this.panel6.Controls.Add(this.lblARFCN);
			this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel6.Location = new System.Drawing.Point(0, 0);
			this.panel6.Name = "panel6";
			this.panel6.Size = new System.Drawing.Size(744, 128);
			this.panel6.TabIndex = 3;
			// lblMultitwo
			this.lblMultitwo.BackColor = System.Drawing.SystemColors.Info;
			this.lblMultitwo.ForeColor = System.Drawing.Color.Red;
			this.lblMultitwo.Location = new System.Drawing.Point(648, 8);
			this.lblMultitwo.Name = "lblMultitwo";
			this.lblMultitwo.Size = new System.Drawing.Size(64, 16);
			this.lblMultitwo.TabIndex = 57;
			// lblMAIOServing
			this.lblMAIOServing.Location = new System.Drawing.Point(384, 32);
			this.lblMAIOServing.Name = "lblMAIOServing";
			this.lblMAIOServing.Size = new System.Drawing.Size(84, 16);
			this.lblMAIOServing.TabIndex = 56;
			this.lblMAIOServing.Text = "MAIOServing:";
			// lblMAIOServingval
			this.lblMAIOServingval.BackColor = System.Drawing.SystemColors.Info;
			this.lblMAIOServingval.ForeColor = System.Drawing.Color.Red;
			this.lblMAIOServingval.Location = new System.Drawing.Point(576, 32);
			this.lblMAIOServingval.Name = "lblMAIOServingval";
			this.lblMAIOServingval.Size = new System.Drawing.Size(136, 16);
			this.lblMAIOServingval.TabIndex = 55;
			// lblMScapability
			this.lblMScapability.Location = new System.Drawing.Point(384, 80);
			this.lblMScapability.Name = "lblMScapability";
			this.lblMScapability.Size = new System.Drawing.Size(93, 16);
			this.lblMScapability.TabIndex = 54;
			this.lblMScapability.Text = "MScapability:";
			// lblMScapabilityval
			this.lblMScapabilityval.BackColor = System.Drawing.SystemColors.Info;
			this.lblMScapabilityval.ForeColor = System.Drawing.Color.Red;
			this.lblMScapabilityval.Location = new System.Drawing.Point(520, 80);
			this.lblMScapabilityval.Name = "lblMScapabilityval";
			this.lblMScapabilityval.Size = new System.Drawing.Size(192, 16);
			this.lblMScapabilityval.TabIndex = 53;
			// lblMSrevisionlevel
			this.lblMSrevisionlevel.Location = new System.Drawing.Point(384, 56);
			this.lblMSrevisionlevel.Name = "lblMSrevisionlevel";
			this.lblMSrevisionlevel.Size = new System.Drawing.Size(102, 16);
			this.lblMSrevisionlevel.TabIndex = 52;
			this.lblMSrevisionlevel.Text = "MSrevisionlevel:";
			// lblMSrevisionlevelval
			this.lblMSrevisionlevelval.BackColor = System.Drawing.SystemColors.Info;
			this.lblMSrevisionlevelval.ForeColor = System.Drawing.Color.Red;
			this.lblMSrevisionlevelval.Location = new System.Drawing.Point(520, 56);
			this.lblMSrevisionlevelval.Name = "lblMSrevisionlevelval";
			this.lblMSrevisionlevelval.Size = new System.Drawing.Size(192, 16);
			this.lblMSrevisionlevelval.TabIndex = 51;
			// lblMultislotAllocationServing
			this.lblMultislotAllocationServing.Location = new System.Drawing.Point(384, 8);
			this.lblMultislotAllocationServing.Name = "lblMultislotAllocationServing";
			this.lblMultislotAllocationServing.Size = new System.Drawing.Size(176, 16);
			this.lblMultislotAllocationServing.TabIndex = 50;
			this.lblMultislotAllocationServing.Text = "MultislotAllocationServing:";
			// lblMultislotAllocationServingval
			this.lblMultislotAllocationServingval.BackColor = System.Drawing.SystemColors.Info;
			this.lblMultislotAllocationServingval.ForeColor = System.Drawing.Color.Red;
			this.lblMultislotAllocationServingval.Location = new System.Drawing.Point(576, 8);
			this.lblMultislotAllocationServingval.Name = "lblMultislotAllocationServingval";
			this.lblMultislotAllocationServingval.Size = new System.Drawing.Size(64, 16);
			this.lblMultislotAllocationServingval.TabIndex = 49;
			// lblARFCNServing
			this.lblARFCNServing.Location = new System.Drawing.Point(184, 56);
			this.lblARFCNServing.Name = "lblARFCNServing";
			this.lblARFCNServing.Size = new System.Drawing.Size(89, 16);
			this.lblARFCNServing.TabIndex = 48;
			this.lblARFCNServing.Text = "ARFCNServing:";
			// lblARFCNServingval
			this.lblARFCNServingval.BackColor = System.Drawing.SystemColors.Info;
			this.lblARFCNServingval.ForeColor = System.Drawing.Color.Red;
			this.lblARFCNServingval.Location = new System.Drawing.Point(272, 56);
			this.lblARFCNServingval.Name = "lblARFCNServingval";
			this.lblARFCNServingval.Size = new System.Drawing.Size(104, 16);
			this.lblARFCNServingval.TabIndex = 47;
			// lblTSCServing
			this.lblTSCServing.Location = new System.Drawing.Point(184, 8);
			this.lblTSCServing.Name = "lblTSCServing";
			this.lblTSCServing.Size = new System.Drawing.Size(76, 16);
			this.lblTSCServing.TabIndex = 46;
			this.lblTSCServing.Text = "TSCServing:";
			// lblTSCServingval
			this.lblTSCServingval.BackColor = System.Drawing.SystemColors.Info;
			this.lblTSCServingval.ForeColor = System.Drawing.Color.Red;
			this.lblTSCServingval.Location = new System.Drawing.Point(272, 8);
			this.lblTSCServingval.Name = "lblTSCServingval";
			this.lblTSCServingval.Size = new System.Drawing.Size(104, 16);
			this.lblTSCServingval.TabIndex = 45;
			// lblSubChannelNoServing
			this.lblSubChannelNoServing.Location = new System.Drawing.Point(384, 104);
			this.lblSubChannelNoServing.Name = "lblSubChannelNoServing";
			this.lblSubChannelNoServing.Size = new System.Drawing.Size(136, 16);
			this.lblSubChannelNoServing.TabIndex = 44;
			this.lblSubChannelNoServing.Text = "SubChannelNoServing:";
			// SubChannelNoServingval
			this.SubChannelNoServingval.BackColor = System.Drawing.SystemColors.Info;
			this.SubChannelNoServingval.ForeColor = System.Drawing.Color.Red;
			this.SubChannelNoServingval.Location = new System.Drawing.Point(520, 104);
			this.SubChannelNoServingval.Name = "SubChannelNoServingval";
			this.SubChannelNoServingval.Size = new System.Drawing.Size(192, 16);
			this.SubChannelNoServingval.TabIndex = 43;
			// lblTNVal
			this.lblTNVal.BackColor = System.Drawing.SystemColors.Info;
			this.lblTNVal.Location = new System.Drawing.Point(272, 80);
			this.lblTNVal.Name = "lblTNVal";
			this.lblTNVal.Size = new System.Drawing.Size(104, 16);
			this.lblTNVal.TabIndex = 14;
			// lblTN
			this.lblTN.Location = new System.Drawing.Point(184, 80);
			this.lblTN.Name = "lblTN";
			this.lblTN.Size = new System.Drawing.Size(63, 16);
			this.lblTN.TabIndex = 13;
			this.lblTN.Text = "TimeSlot:";
			// lblARFCNVal
			this.lblARFCNVal.BackColor = System.Drawing.SystemColors.Info;
			this.lblARFCNVal.Location = new System.Drawing.Point(64, 80);
			this.lblARFCNVal.Name = "lblARFCNVal";
			this.lblARFCNVal.Size = new System.Drawing.Size(112, 16);
			this.lblARFCNVal.TabIndex = 12;
			// lblSCellVal
			this.lblSCellVal.BackColor = System.Drawing.SystemColors.Info;
			this.lblSCellVal.Location = new System.Drawing.Point(64, 56);
			this.lblSCellVal.Name = "lblSCellVal";
			this.lblSCellVal.Size = new System.Drawing.Size(112, 16);
			this.lblSCellVal.TabIndex = 10;
			// lblTimeVal
			this.lblTimeVal.BackColor = System.Drawing.SystemColors.Info;
			this.lblTimeVal.ForeColor = System.Drawing.Color.Blue;
			this.lblTimeVal.Location = new System.Drawing.Point(56, 32);
			this.lblTimeVal.Name = "lblTimeVal";
			this.lblTimeVal.Size = new System.Drawing.Size(117, 16);
			this.lblTimeVal.TabIndex = 6;
			// lblTime
			this.lblTime.Location = new System.Drawing.Point(24, 32);
			this.lblTime.Name = "lblTime";
			this.lblTime.Size = new System.Drawing.Size(40, 16);
			this.lblTime.TabIndex = 5;
			this.lblTime.Text = "Time:";
			// lblDateVal
			this.lblDateVal.BackColor = System.Drawing.SystemColors.Info;
			this.lblDateVal.ForeColor = System.Drawing.Color.Blue;
			this.lblDateVal.Location = new System.Drawing.Point(64, 8);
			this.lblDateVal.Name = "lblDateVal";
			this.lblDateVal.Size = new System.Drawing.Size(115, 16);
			this.lblDateVal.TabIndex = 4;
			// lblDate
			this.lblDate.Location = new System.Drawing.Point(24, 8);
			this.lblDate.Name = "lblDate";
			this.lblDate.Size = new System.Drawing.Size(40, 16);
			this.lblDate.TabIndex = 3;
			this.lblDate.Text = "Date:";
			// lbHopVal
			this.lbHopVal.BackColor = System.Drawing.SystemColors.Info;
			this.lbHopVal.ForeColor = System.Drawing.Color.Red;
			this.lbHopVal.Location = new System.Drawing.Point(136, 104);
			this.lbHopVal.Name = "lbHopVal";
			this.lbHopVal.Size = new System.Drawing.Size(120, 16);
			this.lbHopVal.TabIndex = 12;
			// lbHop
			this.lbHop.Location = new System.Drawing.Point(24, 104);
			this.lbHop.Name = "lbHop";
			this.lbHop.Size = new System.Drawing.Size(112, 16);
			this.lbHop.TabIndex = 11;
			this.lbHop.Text = "HoppingFrequency:";
			// lblBSICValue
			this.lblBSICValue.BackColor = System.Drawing.SystemColors.Info;
			this.lblBSICValue.ForeColor = System.Drawing.Color.Red;
			this.lblBSICValue.Location = new System.Drawing.Point(272, 32);
			this.lblBSICValue.Name = "lblBSICValue";
			this.lblBSICValue.Size = new System.Drawing.Size(104, 16);
			this.lblBSICValue.TabIndex = 28;
			// label7
			this.label7.Location = new System.Drawing.Point(184, 32);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(40, 16);
			this.label7.TabIndex = 29;
			this.label7.Text = "BSIC:";
			// txtCGI
			this.txtCGI.Location = new System.Drawing.Point(24, 56);
			this.txtCGI.Name = "txtCGI";
			this.txtCGI.Size = new System.Drawing.Size(40, 16);
			this.txtCGI.TabIndex = 29;
			this.txtCGI.Text = "CELL:";
			// lblARFCN
			this.lblARFCN.Location = new System.Drawing.Point(24, 80);
			this.lblARFCN.Name = "lblARFCN";
			this.lblARFCN.Size = new System.Drawing.Size(72, 16);
			this.lblARFCN.TabIndex = 11;
			this.lblARFCN.Text = "HSN/ARFCN:";
			// panelRight
			this.panelRight.Controls.Add(this.panel8);
			this.panelRight.Controls.Add(this.panel9);
			this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelRight.Location = new System.Drawing.Point(744, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(216, 604);
			this.panelRight.TabIndex = 16;
			// panel8
			this.panel8.BackColor = System.Drawing.SystemColors.Window;
			this.panel8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel8.Controls.Add(this.lblSQIval);
			this.panel8.Controls.Add(this.lblSQI);
			this.panel8.Controls.Add(this.lblPathLossRxLSUBval);
			this.panel8.Controls.Add(this.lblPathLossRxLSUB);
			this.panel8.Controls.Add(this.lblPathLossRxLFullval);
			this.panel8.Controls.Add(this.lblPathLossRxLFull);
			this.panel8.Controls.Add(this.lblDTXDownval);
			this.panel8.Controls.Add(this.lblDTXDown);
			this.panel8.Controls.Add(this.lblDTXUpval);
			this.panel8.Controls.Add(this.lblDTXUp);
			this.panel8.Controls.Add(this.lblTAVal);
			this.panel8.Controls.Add(this.lblTA);
			this.panel8.Controls.Add(this.lblRxLevFDLVal);
			this.panel8.Controls.Add(this.lblRxLevFDL);
			this.panel8.Controls.Add(this.lblRxLevFULVal);
			this.panel8.Controls.Add(this.lblRxLevFUL);
			this.panel8.Controls.Add(this.lblBsPwrLev);
			this.panel8.Controls.Add(this.label11);
			this.panel8.Controls.Add(this.label10);
			this.panel8.Controls.Add(this.lblBsPwrLevVal);
			this.panel8.Controls.Add(this.lblMSPwrLev);
			this.panel8.Controls.Add(this.lblMSPwrLevVal);
			this.panel8.Controls.Add(this.lblRxQualFDLVal);
			this.panel8.Controls.Add(this.lblRxQualFULVal);
			this.panel8.Controls.Add(this.label5);
			this.panel8.Controls.Add(this.lblRxLevSubUL);
			this.panel8.Controls.Add(this.label9);
			this.panel8.Controls.Add(this.lblRxLevSubDL);
			this.panel8.Controls.Add(this.RxQualSubDL);
			this.panel8.Controls.Add(this.lblRxQualSubDL);
			this.panel8.Controls.Add(this.RxQualSubUL);
			this.panel8.Controls.Add(this.lblRxQualSubUL);
			this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel8.Location = new System.Drawing.Point(0, 0);
			this.panel8.Name = "panel8";
			this.panel8.Size = new System.Drawing.Size(216, 404);
			this.panel8.TabIndex = 5;
			// lblSQIval
			this.lblSQIval.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblSQIval.BackColor = System.Drawing.Color.LightCyan;
			this.lblSQIval.ForeColor = System.Drawing.Color.Black;
			this.lblSQIval.Location = new System.Drawing.Point(128, 368);
			this.lblSQIval.Name = "lblSQIval";
			this.lblSQIval.Size = new System.Drawing.Size(72, 16);
			this.lblSQIval.TabIndex = 43;
			// lblSQI
			this.lblSQI.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblSQI.AutoSize = true;
			this.lblSQI.Location = new System.Drawing.Point(8, 368);
			this.lblSQI.Name = "lblSQI";
			this.lblSQI.Size = new System.Drawing.Size(29, 17);
			this.lblSQI.TabIndex = 42;
			this.lblSQI.Text = "SQI:";
			// lblPathLossRxLSUBval
			this.lblPathLossRxLSUBval.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblPathLossRxLSUBval.BackColor = System.Drawing.Color.LightCyan;
			this.lblPathLossRxLSUBval.ForeColor = System.Drawing.Color.Black;
			this.lblPathLossRxLSUBval.Location = new System.Drawing.Point(128, 344);
			this.lblPathLossRxLSUBval.Name = "lblPathLossRxLSUBval";
			this.lblPathLossRxLSUBval.Size = new System.Drawing.Size(75, 16);
			this.lblPathLossRxLSUBval.TabIndex = 41;
			// lblPathLossRxLSUB
			this.lblPathLossRxLSUB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblPathLossRxLSUB.AutoSize = true;
			this.lblPathLossRxLSUB.Location = new System.Drawing.Point(8, 344);
			this.lblPathLossRxLSUB.Name = "lblPathLossRxLSUB";
			this.lblPathLossRxLSUB.Size = new System.Drawing.Size(110, 17);
			this.lblPathLossRxLSUB.TabIndex = 40;
			this.lblPathLossRxLSUB.Text = "PathLossRxLEVSUB:";
			// lblPathLossRxLFullval
			this.lblPathLossRxLFullval.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblPathLossRxLFullval.BackColor = System.Drawing.Color.LightCyan;
			this.lblPathLossRxLFullval.ForeColor = System.Drawing.Color.Black;
			this.lblPathLossRxLFullval.Location = new System.Drawing.Point(128, 320);
			this.lblPathLossRxLFullval.Name = "lblPathLossRxLFullval";
			this.lblPathLossRxLFullval.Size = new System.Drawing.Size(72, 16);
			this.lblPathLossRxLFullval.TabIndex = 39;
			// lblPathLossRxLFull
			this.lblPathLossRxLFull.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblPathLossRxLFull.AutoSize = true;
			this.lblPathLossRxLFull.Location = new System.Drawing.Point(8, 320);
			this.lblPathLossRxLFull.Name = "lblPathLossRxLFull";
			this.lblPathLossRxLFull.Size = new System.Drawing.Size(116, 17);
			this.lblPathLossRxLFull.TabIndex = 38;
			this.lblPathLossRxLFull.Text = "PathLossRxLEVFULL:";
			// lblDTXDownval
			this.lblDTXDownval.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblDTXDownval.BackColor = System.Drawing.Color.LightCyan;
			this.lblDTXDownval.ForeColor = System.Drawing.Color.Black;
			this.lblDTXDownval.Location = new System.Drawing.Point(128, 272);
			this.lblDTXDownval.Name = "lblDTXDownval";
			this.lblDTXDownval.Size = new System.Drawing.Size(72, 16);
			this.lblDTXDownval.TabIndex = 37;
			// lblDTXDown
			this.lblDTXDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblDTXDown.AutoSize = true;
			this.lblDTXDown.Location = new System.Drawing.Point(8, 272);
			this.lblDTXDown.Name = "lblDTXDown";
			this.lblDTXDown.Size = new System.Drawing.Size(60, 17);
			this.lblDTXDown.TabIndex = 36;
			this.lblDTXDown.Text = "DTX_Down:";
			// lblDTXUpval
			this.lblDTXUpval.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblDTXUpval.BackColor = System.Drawing.Color.LightCyan;
			this.lblDTXUpval.ForeColor = System.Drawing.Color.Black;
			this.lblDTXUpval.Location = new System.Drawing.Point(128, 248);
			this.lblDTXUpval.Name = "lblDTXUpval";
			this.lblDTXUpval.Size = new System.Drawing.Size(72, 16);
			this.lblDTXUpval.TabIndex = 35;
			// lblDTXUp
			this.lblDTXUp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblDTXUp.AutoSize = true;
			this.lblDTXUp.Location = new System.Drawing.Point(8, 248);
			this.lblDTXUp.Name = "lblDTXUp";
			this.lblDTXUp.Size = new System.Drawing.Size(48, 17);
			this.lblDTXUp.TabIndex = 34;
			this.lblDTXUp.Text = "DTX_Up:";
			// lblTAVal
			this.lblTAVal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblTAVal.BackColor = System.Drawing.Color.LightCyan;
			this.lblTAVal.ForeColor = System.Drawing.Color.Black;
			this.lblTAVal.Location = new System.Drawing.Point(128, 296);
			this.lblTAVal.Name = "lblTAVal";
			this.lblTAVal.Size = new System.Drawing.Size(72, 16);
			this.lblTAVal.TabIndex = 31;
			// lblTA
			this.lblTA.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblTA.AutoSize = true;
			this.lblTA.Location = new System.Drawing.Point(8, 296);
			this.lblTA.Name = "lblTA";
			this.lblTA.Size = new System.Drawing.Size(23, 17);
			this.lblTA.TabIndex = 30;
			this.lblTA.Text = "TA:";
			// lblRxLevFDLVal
			this.lblRxLevFDLVal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblRxLevFDLVal.BackColor = System.Drawing.Color.LightCyan;
			this.lblRxLevFDLVal.ForeColor = System.Drawing.Color.Black;
			this.lblRxLevFDLVal.Location = new System.Drawing.Point(128, 8);
			this.lblRxLevFDLVal.Name = "lblRxLevFDLVal";
			this.lblRxLevFDLVal.Size = new System.Drawing.Size(72, 16);
			this.lblRxLevFDLVal.TabIndex = 18;
			// lblRxLevFDL
			this.lblRxLevFDL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblRxLevFDL.Location = new System.Drawing.Point(8, 8);
			this.lblRxLevFDL.Name = "lblRxLevFDL";
			this.lblRxLevFDL.Size = new System.Drawing.Size(64, 16);
			this.lblRxLevFDL.TabIndex = 17;
			this.lblRxLevFDL.Text = "RxLevFDL:";
			// lblRxLevFULVal
			this.lblRxLevFULVal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblRxLevFULVal.BackColor = System.Drawing.Color.LightCyan;
			this.lblRxLevFULVal.ForeColor = System.Drawing.Color.Black;
			this.lblRxLevFULVal.Location = new System.Drawing.Point(128, 32);
			this.lblRxLevFULVal.Name = "lblRxLevFULVal";
			this.lblRxLevFULVal.Size = new System.Drawing.Size(72, 16);
			this.lblRxLevFULVal.TabIndex = 20;
			// lblRxLevFUL
			this.lblRxLevFUL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblRxLevFUL.Location = new System.Drawing.Point(8, 32);
			this.lblRxLevFUL.Name = "lblRxLevFUL";
			this.lblRxLevFUL.Size = new System.Drawing.Size(64, 16);
			this.lblRxLevFUL.TabIndex = 19;
			this.lblRxLevFUL.Text = "RxLevFUL:";
			// lblBsPwrLev
			this.lblBsPwrLev.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblBsPwrLev.Location = new System.Drawing.Point(8, 200);
			this.lblBsPwrLev.Name = "lblBsPwrLev";
			this.lblBsPwrLev.Size = new System.Drawing.Size(64, 16);
			this.lblBsPwrLev.TabIndex = 15;
			this.lblBsPwrLev.Text = "BsPwrLev:";
			// label11
			this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.label11.Location = new System.Drawing.Point(8, 104);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(72, 16);
			this.label11.TabIndex = 27;
			this.label11.Text = "RxQualFDL:";
			// label10
			this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.label10.Location = new System.Drawing.Point(8, 152);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(72, 16);
			this.label10.TabIndex = 29;
			this.label10.Text = "RxQualFUL:";
			// lblBsPwrLevVal
			this.lblBsPwrLevVal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblBsPwrLevVal.BackColor = System.Drawing.Color.LightCyan;
			this.lblBsPwrLevVal.ForeColor = System.Drawing.Color.Black;
			this.lblBsPwrLevVal.Location = new System.Drawing.Point(128, 200);
			this.lblBsPwrLevVal.Name = "lblBsPwrLevVal";
			this.lblBsPwrLevVal.Size = new System.Drawing.Size(72, 16);
			this.lblBsPwrLevVal.TabIndex = 16;
			// lblMSPwrLev
			this.lblMSPwrLev.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblMSPwrLev.Location = new System.Drawing.Point(8, 224);
			this.lblMSPwrLev.Name = "lblMSPwrLev";
			this.lblMSPwrLev.Size = new System.Drawing.Size(64, 16);
			this.lblMSPwrLev.TabIndex = 21;
			this.lblMSPwrLev.Text = "MSPwrLev:";
			// lblMSPwrLevVal
			this.lblMSPwrLevVal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblMSPwrLevVal.BackColor = System.Drawing.Color.LightCyan;
			this.lblMSPwrLevVal.ForeColor = System.Drawing.Color.Black;
			this.lblMSPwrLevVal.Location = new System.Drawing.Point(128, 224);
			this.lblMSPwrLevVal.Name = "lblMSPwrLevVal";
			this.lblMSPwrLevVal.Size = new System.Drawing.Size(72, 16);
			this.lblMSPwrLevVal.TabIndex = 22;
			// lblRxQualFDLVal
			this.lblRxQualFDLVal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblRxQualFDLVal.BackColor = System.Drawing.Color.LightCyan;
			this.lblRxQualFDLVal.ForeColor = System.Drawing.Color.Black;
			this.lblRxQualFDLVal.Location = new System.Drawing.Point(128, 104);
			this.lblRxQualFDLVal.Name = "lblRxQualFDLVal";
			this.lblRxQualFDLVal.Size = new System.Drawing.Size(72, 16);
			this.lblRxQualFDLVal.TabIndex = 24;
			// lblRxQualFULVal
			this.lblRxQualFULVal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblRxQualFULVal.BackColor = System.Drawing.Color.LightCyan;
			this.lblRxQualFULVal.ForeColor = System.Drawing.Color.Black;
			this.lblRxQualFULVal.Location = new System.Drawing.Point(128, 152);
			this.lblRxQualFULVal.Name = "lblRxQualFULVal";
			this.lblRxQualFULVal.Size = new System.Drawing.Size(72, 16);
			this.lblRxQualFULVal.TabIndex = 26;
			// label5
			this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.label5.Location = new System.Drawing.Point(8, 56);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(72, 16);
			this.label5.TabIndex = 17;
			this.label5.Text = "RxLevSubDL:";
			// lblRxLevSubUL
			this.lblRxLevSubUL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblRxLevSubUL.BackColor = System.Drawing.Color.LightCyan;
			this.lblRxLevSubUL.ForeColor = System.Drawing.Color.Black;
			this.lblRxLevSubUL.Location = new System.Drawing.Point(128, 80);
			this.lblRxLevSubUL.Name = "lblRxLevSubUL";
			this.lblRxLevSubUL.Size = new System.Drawing.Size(72, 16);
			this.lblRxLevSubUL.TabIndex = 20;
			// label9
			this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.label9.Location = new System.Drawing.Point(8, 80);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(72, 16);
			this.label9.TabIndex = 19;
			this.label9.Text = "RxLevSubUL:";
			// lblRxLevSubDL
			this.lblRxLevSubDL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblRxLevSubDL.BackColor = System.Drawing.Color.LightCyan;
			this.lblRxLevSubDL.ForeColor = System.Drawing.Color.Black;
			this.lblRxLevSubDL.Location = new System.Drawing.Point(128, 56);
			this.lblRxLevSubDL.Name = "lblRxLevSubDL";
			this.lblRxLevSubDL.Size = new System.Drawing.Size(72, 16);
			this.lblRxLevSubDL.TabIndex = 18;
			// RxQualSubDL
			this.RxQualSubDL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.RxQualSubDL.Location = new System.Drawing.Point(8, 128);
			this.RxQualSubDL.Name = "RxQualSubDL";
			this.RxQualSubDL.Size = new System.Drawing.Size(80, 16);
			this.RxQualSubDL.TabIndex = 27;
			this.RxQualSubDL.Text = "RxQualSubDL:";
			// lblRxQualSubDL
			this.lblRxQualSubDL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblRxQualSubDL.BackColor = System.Drawing.Color.LightCyan;
			this.lblRxQualSubDL.ForeColor = System.Drawing.Color.Black;
			this.lblRxQualSubDL.Location = new System.Drawing.Point(128, 128);
			this.lblRxQualSubDL.Name = "lblRxQualSubDL";
			this.lblRxQualSubDL.Size = new System.Drawing.Size(72, 16);
			this.lblRxQualSubDL.TabIndex = 24;
			// RxQualSubUL
			this.RxQualSubUL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.RxQualSubUL.Location = new System.Drawing.Point(8, 176);
			this.RxQualSubUL.Name = "RxQualSubUL";
			this.RxQualSubUL.Size = new System.Drawing.Size(80, 16);
			this.RxQualSubUL.TabIndex = 29;
			this.RxQualSubUL.Text = "RxQualSubUL:";
			// lblRxQualSubUL
			this.lblRxQualSubUL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblRxQualSubUL.BackColor = System.Drawing.Color.LightCyan;
			this.lblRxQualSubUL.ForeColor = System.Drawing.Color.Black;
			this.lblRxQualSubUL.Location = new System.Drawing.Point(128, 176);
			this.lblRxQualSubUL.Name = "lblRxQualSubUL";
			this.lblRxQualSubUL.Size = new System.Drawing.Size(72, 16);
			this.lblRxQualSubUL.TabIndex = 26;
			// panel9
			this.panel9.BackColor = System.Drawing.SystemColors.Window;
			this.panel9.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel9.Controls.Add(this.progressBar6);
			this.panel9.Controls.Add(this.progressBar5);
			this.panel9.Controls.Add(this.progressBar4);
			this.panel9.Controls.Add(this.progressBar3);
			this.panel9.Controls.Add(this.progressBar2);
			this.panel9.Controls.Add(this.progressBar1);
			this.panel9.Controls.Add(this.lblNCell1Val);
			this.panel9.Controls.Add(this.lblNCell1);
			this.panel9.Controls.Add(this.lblNCell6Val);
			this.panel9.Controls.Add(this.lblNCell2);
			this.panel9.Controls.Add(this.lblNCell2Val);
			this.panel9.Controls.Add(this.lblNCell6);
			this.panel9.Controls.Add(this.lblNCell3);
			this.panel9.Controls.Add(this.lblNCell3Val);
			this.panel9.Controls.Add(this.lblNCell5Val);
			this.panel9.Controls.Add(this.lblNCell4);
			this.panel9.Controls.Add(this.lblNCell4Val);
			this.panel9.Controls.Add(this.lblNCell5);
			this.panel9.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel9.Location = new System.Drawing.Point(0, 404);
			this.panel9.Name = "panel9";
			this.panel9.Size = new System.Drawing.Size(216, 200);
			this.panel9.TabIndex = 13;
			// progressBar6
			this.progressBar6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar6.Enabled = false;
			this.progressBar6.Location = new System.Drawing.Point(8, 176);
			this.progressBar6.Maximum = 70;
			this.progressBar6.Name = "progressBar6";
			this.progressBar6.Size = new System.Drawing.Size(200, 16);
			this.progressBar6.Step = 1;
			this.progressBar6.TabIndex = 44;
			// progressBar5
			this.progressBar5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar5.Enabled = false;
			this.progressBar5.Location = new System.Drawing.Point(8, 144);
			this.progressBar5.Maximum = 70;
			this.progressBar5.Name = "progressBar5";
			this.progressBar5.Size = new System.Drawing.Size(200, 16);
			this.progressBar5.Step = 1;
			this.progressBar5.TabIndex = 43;
			// progressBar4
			this.progressBar4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar4.Enabled = false;
			this.progressBar4.Location = new System.Drawing.Point(8, 112);
			this.progressBar4.Maximum = 70;
			this.progressBar4.Name = "progressBar4";
			this.progressBar4.Size = new System.Drawing.Size(200, 16);
			this.progressBar4.Step = 1;
			this.progressBar4.TabIndex = 42;
			// progressBar3
			this.progressBar3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar3.Enabled = false;
			this.progressBar3.Location = new System.Drawing.Point(8, 80);
			this.progressBar3.Maximum = 70;
			this.progressBar3.Name = "progressBar3";
			this.progressBar3.Size = new System.Drawing.Size(200, 16);
			this.progressBar3.Step = 1;
			this.progressBar3.TabIndex = 41;
			// progressBar2
			this.progressBar2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar2.Enabled = false;
			this.progressBar2.Location = new System.Drawing.Point(8, 48);
			this.progressBar2.Maximum = 70;
			this.progressBar2.Name = "progressBar2";
			this.progressBar2.Size = new System.Drawing.Size(200, 16);
			this.progressBar2.Step = 1;
			this.progressBar2.TabIndex = 40;
			// progressBar1
			this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar1.Enabled = false;
			this.progressBar1.Location = new System.Drawing.Point(8, 16);
			this.progressBar1.Maximum = 70;
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(200, 16);
			this.progressBar1.Step = 1;
			this.progressBar1.TabIndex = 39;
			// lblNCell1
			this.lblNCell1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblNCell1.Location = new System.Drawing.Point(8, 0);
			this.lblNCell1.Name = "lblNCell1";
			this.lblNCell1.Size = new System.Drawing.Size(48, 16);
			this.lblNCell1.TabIndex = 27;
			this.lblNCell1.Text = "NCell1:";
			// lblNCell2
			this.lblNCell2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblNCell2.Location = new System.Drawing.Point(8, 32);
			this.lblNCell2.Name = "lblNCell2";
			this.lblNCell2.Size = new System.Drawing.Size(48, 16);
			this.lblNCell2.TabIndex = 29;
			this.lblNCell2.Text = "NCell2:";
			// lblNCell6
			this.lblNCell6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblNCell6.Location = new System.Drawing.Point(8, 160);
			this.lblNCell6.Name = "lblNCell6";
			this.lblNCell6.Size = new System.Drawing.Size(48, 16);
			this.lblNCell6.TabIndex = 37;
			this.lblNCell6.Text = "NCell6:";
			// lblNCell3
			this.lblNCell3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblNCell3.Location = new System.Drawing.Point(8, 64);
			this.lblNCell3.Name = "lblNCell3";
			this.lblNCell3.Size = new System.Drawing.Size(48, 16);
			this.lblNCell3.TabIndex = 31;
			this.lblNCell3.Text = "NCell3:";
			// lblNCell4
			this.lblNCell4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblNCell4.Location = new System.Drawing.Point(8, 96);
			this.lblNCell4.Name = "lblNCell4";
			this.lblNCell4.Size = new System.Drawing.Size(48, 16);
			this.lblNCell4.TabIndex = 33;
			this.lblNCell4.Text = "NCell4:";
			// lblNCell5
			this.lblNCell5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblNCell5.Location = new System.Drawing.Point(8, 128);
			this.lblNCell5.Name = "lblNCell5";
			this.lblNCell5.Size = new System.Drawing.Size(48, 16);
			this.lblNCell5.TabIndex = 35;
			this.lblNCell5.Text = "NCell5:";
			// label2
			this.label2.Location = new System.Drawing.Point(8, 336);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 16);
			this.label2.TabIndex = 3;
			this.label2.Text = "回放进度：";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// panel2
			this.panel2.BackColor = System.Drawing.Color.OldLace;
			this.panel2.Controls.Add(this.lblTestTask);
			this.panel2.Controls.Add(this.lblMSISDN);
			this.panel2.Controls.Add(this.lblBTime);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(960, 32);
			this.panel2.TabIndex = 0;
			// lblTestTask
			this.lblTestTask.Location = new System.Drawing.Point(16, 8);
			this.lblTestTask.Name = "lblTestTask";
			this.lblTestTask.Size = new System.Drawing.Size(232, 16);
			this.lblTestTask.TabIndex = 9;
			this.lblTestTask.Text = "测试任务";
			// lblMSISDN
			this.lblMSISDN.Location = new System.Drawing.Point(592, 8);
			this.lblMSISDN.Name = "lblMSISDN";
			this.lblMSISDN.Size = new System.Drawing.Size(232, 16);
			this.lblMSISDN.TabIndex = 7;
			this.lblMSISDN.Text = "通话记录ID";
			// lblBTime
			this.lblBTime.Location = new System.Drawing.Point(264, 8);
			this.lblBTime.Name = "lblBTime";
			this.lblBTime.Size = new System.Drawing.Size(272, 16);
			this.lblBTime.TabIndex = 8;
			this.lblBTime.Text = "测试时间";
			// CTRPlayForm
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(960, 629);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "CTRPlayForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "CTR回放界面";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.CTRPlayForm_Closing);
			this.Load += new System.EventHandler(this.CTRPlayForm_Load);
			this.panel1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.panelLeftTop.ResumeLayout(false);
			this.panelPlay.ResumeLayout(false);
			this.panelPlayControl.ResumeLayout(false);
			this.panelLeftBotom.ResumeLayout(false);
			this.panel6.ResumeLayout(false);
			this.panelRight.ResumeLayout(false);
			this.panel8.ResumeLayout(false);
			this.panel9.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
