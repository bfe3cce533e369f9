/*
 * Replays a recorded call from a DataTable onto a TeeChart, with a timer moving a row cursor
 * forward, plotting levels, quality, timing advance and power levels, and listing events as it
 * goes. InitializeForm resets the shared playback state and pre-scans the table for the row
 * positions of drop calls, one per sequence. It then builds the chart axes and starts the timer.
 * Each tmrPlay_Tick consumes hsbSpeed.Value rows, adds points for record type 12 rows, draws black
 * lines at handovers, and draws red lines at drops whose positions match the pre-scan list in
 * order. The pause, play and stop buttons switch the timer; unless playback resumes from a pause,
 * they wipe the series, event list and counters so the next tick starts from row 0.
 */
namespace Mitavel.Zenderel.PMR
{
    using Steema.TeeChart;
    using Steema.TeeChart.Styles;
    using Steema.TeeChart.Tools;
    using System;
    using System.Collections;
    using System.Data;
    using System.Drawing;

    public partial class CTRPlayForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// The per-call counters are reset before the null checks. A rejected call (null or empty
        /// table, or null bTime, RepeaterName or MSISDN) therefore still resets them, but leaves
        /// the chart and timer untouched. The table must hold the Recordtype, SequenceNO, Event and
        /// Cause columns and the measurement columns that the tick handler reads.
        /// </summary>
        public void InitializeForm(DataTable datatable, string bTime, string RepeaterName, string MSISDN, string TaskName)
        {
            this.blHandover = true;
            this.lMesurement = 0;
            this.SequenceID = -1;
            this.alSequence.Clear();
            // alSNo starts at -1, so after each recorded drop it equals the index of the last
            // entry in alSequence. The tick handler checks alSNo2 against it before reading
            // alSequence.
            this.alSNo = -1;
            this.alSNo2 = 0;
            this.dropCallFound = false;
            // tempdc is the exclusive lower bound of the backward drop scan. Because it starts at
            // 0, row 0 is never examined by that scan.
            this.tempdc = 0;
            if ((datatable != null) && (datatable.Rows.Count != 0))
            {
                if ((bTime != null) && (RepeaterName != null))
                {
                    if (MSISDN != null)
                    {
                        if (this.tchartMTRPlaying.Series != null)
                        {
                            foreach (Series series in this.tchartMTRPlaying.Series)
                            {
                                series.Clear();
                            }
                        }
                        // ColorLines are gathered first and removed in a second loop, so the Tools
                        // collection is not changed while it is being enumerated.
                        ArrayList list = new ArrayList();
                        foreach (object tool in this.tchartMTRPlaying.Tools)
                        {
                            if (tool is ColorLine)
                            {
                                list.Add(tool);
                            }
                        }
                        foreach (object item in list)
                        {
                            ColorLine cl = item as ColorLine;
                            this.tchartMTRPlaying.Tools.Remove(cl);
                        }
                        this.chageValue = null;
                        this.intHandover = null;
                        // Both arrays are sized by row count. The tick handler indexes chageValue
                        // by measurement number and intHandover by handover count.
                        this.chageValue = new int[datatable.Rows.Count];
                        this.intHandover = new int[datatable.Rows.Count];
                        this.intHandover[0] = 0;
                        this.inHandover = 0;
                        int measurementCount = 0;
                        string eventText = "";
                        string causeText = "";
                        // In the pre-scan j is one-based, so row j-1 is the current row and row j
                        // is the next one. A sequence ends at the last row or where the next row's
                        // SequenceNO is "1". measurementCount counts the type "12" rows and later
                        // becomes the progress bar maximum.
                        for (int j = 1; j <= datatable.Rows.Count; j++)
                        {
                            if (datatable.Rows[j - 1]["Recordtype"].ToString().Trim().Equals("12"))
                            {
                                measurementCount++;
                            }
                            if ((j == datatable.Rows.Count) || (datatable.Rows[j]["SequenceNO"].ToString().Trim() == "1"))
                            {
                                // The scan runs backwards from the sequence's last row down to
                                // just above tempdc and keeps only the first drop it meets, which
                                // is the latest one. For example, a sequence ending at row 9 with
                                // drops at rows 3 and 8 records 9 and sets tempdc to 8, so later
                                // scans stop above row 8.
                                for (int k = j - 1; k > this.tempdc; k--)
                                {
                                    if (datatable.Rows[k]["Recordtype"].ToString().Trim().Equals("11"))
                                    {
                                        eventText = datatable.Rows[k]["Event"].ToString().Trim();
                                        causeText = datatable.Rows[k]["Cause"].ToString().Trim();
                                        // The code is the integer between the first "[" and the
                                        // first "]", so "[12]Disconnect" gives 12. If either
                                        // bracket is missing the code stays 0. Non-numeric text
                                        // between the brackets makes Convert.ToInt32 throw.
                                        int openBracket = eventText.IndexOf("[");
                                        int closeBracket = eventText.IndexOf("]");
                                        int eventCode = 0;
                                        if ((openBracket != -1) && (closeBracket != -1))
                                        {
                                            eventCode = Convert.ToInt32(eventText.Substring(openBracket + 1, (closeBracket - openBracket) - 1));
                                        }
                                        openBracket = causeText.IndexOf("[");
                                        closeBracket = causeText.IndexOf("]");
                                        int causeCode = 0;
                                        if ((openBracket != -1) && (closeBracket != -1))
                                        {
                                            causeCode = Convert.ToInt32(causeText.Substring(openBracket + 1, (closeBracket - openBracket) - 1));
                                        }
                                        if (this.IsDropCall(eventCode, causeCode))
                                        {
                                            this.alSNo++;
                                            // k+1 is stored instead of k because the tick handler
                                            // compares against i after its post-increment, when i
                                            // equals the row index plus one.
                                            this.alSequence.Add(k + 1);
                                            this.tempdc = k;
                                            this.dropCallFound = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // The readouts and the event list are cleared before the new table is
                        // assigned, so no values from the previous call stay visible.
                        this.ContralClear();
                        this.lstboxReason.DataSource = null;
                        if (this.data.Rows.Count > 0)
                        {
                            this.data.Rows.Clear();
                        }
                        this.eventindex = 0;
                        this.i = 0;
                        this.tmrPlay.Enabled = false;
                        // dt is the table that every later tick reads. i and eventindex were reset
                        // just above, so playback begins at row 0.
                        this.dt = datatable;
                        this.logger.Info(string.Format("开始播放{0}({1})", MSISDN, bTime));
                        if (MSISDN != null)
                        {
                            this.lblMSISDN.Text = "通话记录ID：" + MSISDN;
                        }
                        this.lblBTime.Text = "测试时间：" + bTime;
                        this.lblTestTask.Text = "测试任务：" + TaskName;
                        // The tick handler writes to Series[0] through Series[7] by position, so
                        // this order decides where each column goes: 0 downlink level, 1 NCell1
                        // level, 2 NCell2 level, 3 downlink quality, 4 uplink quality, 5 TA, 6 MS
                        // power, 7 BS power.
                        this.tchartMTRPlaying.Series.Add(this.areaRxLevDL);
                        this.tchartMTRPlaying.Series.Add(this.lineRxLevUL);
                        this.tchartMTRPlaying.Series.Add(this.lineN1RxLevUL);
                        this.tchartMTRPlaying.Series.Add(this.lineRxQualDL);
                        this.tchartMTRPlaying.Series.Add(this.lineRxQualUL);
                        this.tchartMTRPlaying.Series.Add(this.lineATA);
                        this.tchartMTRPlaying.Series.Add(this.lineMSPwr);
                        this.tchartMTRPlaying.Series.Add(this.lineBSPwr);
                        // Axis positions are percentages of the chart height. The left axis uses 0
                        // to 50 for levels from -110 to -60, customaxis1 uses 53 to 65 for quality
                        // 0 to 7, and customaxis2 uses 68 to 100 for TA and power 0 to 16.
                        Axis left = this.tchartMTRPlaying.Axes.Left;
                        left.StartPosition = 0.0;
                        left.EndPosition = 50.0;
                        left.Title.Text = "接收功率(dBm)";
                        left.Automatic = false;
                        left.Maximum = -60.0;
                        left.Minimum = -110.0;
                        // Each call creates a new pair of custom axes and adds them to
                        // Axes.Custom.
                        this.customaxis1 = new Axis();
                        this.customaxis1.AxisPen.Color = Color.Red;
                        this.customaxis1.StartPosition = 53.0;
                        this.customaxis1.EndPosition = 65.0;
                        this.tchartMTRPlaying.Axes.Custom.Add(this.customaxis1);
                        this.customaxis1.Automatic = false;
                        this.customaxis1.Maximum = 7.0;
                        this.customaxis1.Minimum = 0.0;
                        this.customaxis1.Title.Text = "信号质量";
                        this.customaxis1.Title.Angle = 90;
                        this.customaxis2 = new Axis();
                        this.tchartMTRPlaying.Axes.Custom.Add(this.customaxis2);
                        this.customaxis2.AxisPen.Color = Color.Blue;
                        this.customaxis2.StartPosition = 68.0;
                        this.customaxis2.EndPosition = 100.0;
                        this.customaxis2.Automatic = false;
                        this.customaxis2.Maximum = 16.0;
                        this.customaxis2.Minimum = 0.0;
                        this.customaxis2.Title.Text = "TA、功控";
                        this.customaxis2.Title.Angle = 90;
                        this.areaRxLevDL.VertAxis = VerticalAxis.Left;
                        this.lineRxLevUL.VertAxis = VerticalAxis.Left;
                        this.lineN1RxLevUL.VertAxis = VerticalAxis.Left;
                        this.lineRxQualDL.CustomVertAxis = this.customaxis1;
                        this.lineRxQualUL.CustomVertAxis = this.customaxis1;
                        this.lineMSPwr.CustomVertAxis = this.customaxis2;
                        this.lineATA.CustomVertAxis = this.customaxis2;
                        this.lineBSPwr.CustomVertAxis = this.customaxis2;
                        // The bottom axis is fixed at 1 to 100 when the table has fewer than 100
                        // rows and at 1 to 200 otherwise, since both other branches give 200; 150
                        // rows gives 200. The tick handler later moves this window.
                        this.tchartMTRPlaying.Axes.Bottom.Automatic = false;
                        this.tchartMTRPlaying.Axes.Bottom.Minimum = 1.0;
                        double count = this.dt.Rows.Count;
                        if (count < 100.0)
                        {
                            this.tchartMTRPlaying.Axes.Bottom.Maximum = 100.0;
                        }
                        else if (count > 200.0)
                        {
                            this.tchartMTRPlaying.Axes.Bottom.Maximum = 200.0;
                        }
                        else
                        {
                            this.tchartMTRPlaying.Axes.Bottom.Maximum = 200.0;
                        }
                        this.cursortoolPlaying.UseChartRect = true;
                        // The progress bar spans measurement numbers 1 to measurementCount, the
                        // same values lMesurement takes during playback, not row indexes.
                        // chageValue maps those numbers back to rows.
                        this.hsbProgress.Maximum = measurementCount;
                        this.hsbProgress.Minimum = 1;
                        this.logger.Info(string.Format("最小帧号码为:{0}", this.hsbProgress.Minimum));
                        this.logger.Info(string.Format("最大帧号码为:{0}", this.hsbProgress.Maximum));
                        this.btnPause.Enabled = true;
                        this.btnPlay.Enabled = false;
                        this.logger.Info(string.Format("设置播放速度为:{0}", this.tmrPlay.Interval));
                        // The timer fires every 500 ms. How many rows each tick consumes comes
                        // from hsbSpeed.
                        this.tmrPlay.Interval = 500;
                        this.tmrPlay.Enabled = true;
                        this.cursortoolPlaying.XValue = 1.0;
                        this.tchartMTRPlaying.Legend.Visible = false;
                        this.lbBlackToolLegend.Visible = false;
                        this.lbRedToolLegend.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Pause leaves i, lMesurement, the series and the lines as they are. isPaused tells
        /// btnPlay_Click to resume rather than restart.
        /// </summary>
        private void btnPause_Click(object sender, EventArgs e)
        {
            this.logger.Info("暂停播放");
            this.tmrPlay.Enabled = false;
            this.isPaused = true;
            this.btnPlay.Enabled = true;
            this.btnPause.Enabled = false;
            this.isplaying = false;
        }

        /// <summary>
        /// When playback is not resuming from a pause (after stop, or after it ran off the end),
        /// all plotted data is wiped and the counters are reset so the next tick replays from row
        /// 0. alSequence and alSNo are not touched here, as they depend only on the table.
        /// </summary>
        private void btnPlay_Click(object sender, EventArgs e)
        {
            this.logger.Info("重新开始播放");
            this.btnPlay.Enabled = false;
            if (!this.isPaused)
            {
                foreach (Series series in this.tchartMTRPlaying.Series)
                {
                    if (series.Count > 0)
                    {
                        series.Clear();
                    }
                }
                ArrayList list = new ArrayList();
                foreach (object tool in this.tchartMTRPlaying.Tools)
                {
                    if (tool is ColorLine)
                    {
                        list.Add(tool);
                    }
                }
                foreach (object item in list)
                {
                    ColorLine cl = item as ColorLine;
                    this.tchartMTRPlaying.Tools.Remove(cl);
                }
                this.lstboxReason.DataSource = null;
                if (this.data.Rows.Count > 0)
                {
                    this.data.Rows.Clear();
                }
                this.i = 0;
                this.lMesurement = 0;
                // Drop markers are matched in order from the first recorded drop again, so alSNo2
                // must restart together with the row counter, and so must the handover count.
                this.inHandover = 0;
                this.tempdc = 0;
                this.alSNo2 = 0;
                // The bottom axis goes back to a 0 to 200 window, ready for the tick handler to
                // slide it again.
                this.tchartMTRPlaying.Axes.Bottom.SetMinMax(0.0, 200.0);
            }
            this.tmrPlay.Enabled = true;
            this.isPaused = false;
            this.btnPause.Enabled = true;
        }

        /// <summary>
        /// Blanks every readout label and sets the six progress bars to zero. It is called by
        /// InitializeForm and by stop.
        /// </summary>
        private void ContralClear()
        {
            this.lblDateVal.Text = string.Empty;
            this.lblTimeVal.Text = string.Empty;
            this.lblTSCServingval.Text = string.Empty;
            this.lblBSICValue.Text = string.Empty;
            this.lblARFCNServingval.Text = string.Empty;
            this.lblSCellVal.Text = string.Empty;
            this.lblARFCNVal.Text = string.Empty;
            this.lblTNVal.Text = string.Empty;
            this.lbHopVal.Text = string.Empty;
            this.lblMultislotAllocationServingval.Text = string.Empty;
            this.lblMultitwo.Text = string.Empty;
            this.lblMAIOServingval.Text = string.Empty;
            this.lblMSrevisionlevelval.Text = string.Empty;
            this.lblMScapabilityval.Text = string.Empty;
            this.SubChannelNoServingval.Text = string.Empty;
            this.lblRxLevFDLVal.Text = string.Empty;
            this.lblRxLevFULVal.Text = string.Empty;
            this.lblRxLevSubDL.Text = string.Empty;
            this.lblRxLevSubUL.Text = string.Empty;
            this.lblRxQualFDLVal.Text = string.Empty;
            this.lblRxQualSubDL.Text = string.Empty;
            this.lblRxQualFULVal.Text = string.Empty;
            this.lblRxQualSubUL.Text = string.Empty;
            this.lblBsPwrLevVal.Text = string.Empty;
            this.lblMSPwrLevVal.Text = string.Empty;
            this.lblDTXUpval.Text = string.Empty;
            this.lblDTXDownval.Text = string.Empty;
            this.lblTAVal.Text = string.Empty;
            this.lblPathLossRxLFullval.Text = string.Empty;
            this.lblPathLossRxLSUBval.Text = string.Empty;
            this.lblSQIval.Text = string.Empty;
            this.lblNCell1Val.Text = string.Empty;
            this.lblNCell2Val.Text = string.Empty;
            this.lblNCell3Val.Text = string.Empty;
            this.lblNCell4Val.Text = string.Empty;
            this.lblNCell5Val.Text = string.Empty;
            this.lblNCell6Val.Text = string.Empty;
            this.progressBar1.Value = 0;
            this.progressBar2.Value = 0;
            this.progressBar3.Value = 0;
            this.progressBar4.Value = 0;
            this.progressBar5.Value = 0;
            this.progressBar6.Value = 0;
        }

        /// <summary>
        /// Stop resets only i and eventindex. It sets isPaused to false, which sends the next Play
        /// through its full-reset branch; that branch resets lMesurement, inHandover, tempdc and
        /// alSNo2.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            this.logger.Info("停止播放");
            this.tmrPlay.Enabled = false;
            this.i = 0;
            this.eventindex = 0;
            this.lstboxReason.DataSource = null;
            if (this.data.Rows.Count > 0)
            {
                this.data.Rows.Clear();
            }
            foreach (Series series in this.tchartMTRPlaying.Series)
            {
                if (series.Count > 0)
                {
                    series.Clear();
                }
            }
            // This clears every tool on the chart and puts the cursor and page number back, so only
            // the handover and drop ColorLines are gone.
            this.tchartMTRPlaying.Tools.Clear();
            this.tchartMTRPlaying.Tools.Add(this.cursortoolPlaying);
            this.tchartMTRPlaying.Tools.Add(this.pageNumber1);
            this.ContralClear();
            this.tchartMTRPlaying.Refresh();
            this.cursortoolPlaying.XValue = 1.0;
            this.isPaused = false;
            this.btnPlay.Enabled = true;
            this.isplaying = false;
            this.btnPause.Enabled = false;
        }

        /// <summary>
        /// This handler only logs. The speed is read from hsbSpeed.Value on every tick as the
        /// number of rows to process. In the format string, {1} is the speed and {0} the timer
        /// interval.
        /// </summary>
        private void hsbSpeed_ValueChanged(object sender, EventArgs e)
        {
            this.logger.Info(string.Format("播放速度调整为:{1}纪录/{0}ms", this.tmrPlay.Interval, this.hsbSpeed.Value));
        }

        /// <summary>
        /// During playback the tick handler sets SelectedIndex itself, and the isplaying check
        /// stops that from moving the cursor. SelectedValue is the ID column, the measurement
        /// number when the event was listed. Events listed before any measurement have ID 0 and are
        /// ignored.
        /// </summary>
        private void lstboxReason_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.isplaying && (this.lstboxReason.SelectedIndex > -1))
            {
                int position = Convert.ToInt32(this.lstboxReason.SelectedValue);
                if (position > 0)
                {
                    this.logger.Info(string.Format("查看事件,帧号码为{0}", position));
                    // The chained assignment sets hsbProgress to the event's measurement number
                    // and the cursor to the same value. IDs never exceed measurementCount, so the
                    // value stays within the bar's range.
                    this.cursortoolPlaying.XValue = this.hsbProgress.Value = position;
                }
            }
        }

        /// <summary>
        /// Each tick either finishes playback, when every row has been read, or processes a batch
        /// of rows and repaints the chart once.
        /// </summary>
        private void tmrPlay_Tick(object sender, EventArgs e)
        {
            double frame = 0.0;
            // The timer cannot tick while paused, so this branch is only reached after normal
            // playback and leaves isPaused false. The next Play therefore takes the full-reset
            // path.
            if (this.i >= this.dt.Rows.Count)
            {
                this.tmrPlay.Stop();
                this.tmrPlay.Enabled = false;
                this.eventindex = 0;
                this.btnPlay.Enabled = true;
                this.isplaying = false;
                this.btnPause.Enabled = false;
                this.tchartMTRPlaying.AutoRepaint = true;
                this.ckChartVisible.Checked = false;
            }
            else
            {
                // At most hsbSpeed.Value rows are read per tick, also bounded by the row count.
                // With speed 5 and 3 rows left, 3 are processed and the next tick takes the end
                // branch.
                for (int j = 0; (j < this.hsbSpeed.Value) && (this.i < this.dt.Rows.Count); j++)
                {
                    // i is post-incremented, so from here on i equals index plus one, which the
                    // drop match further down relies on.
                    int index = this.i++;
                    string recordType = this.dt.Rows[index]["Recordtype"].ToString().Trim();
                    this.logger.Info(string.Format("播放帧,帧号码为{0}", frame));
                    // Only record type 12 rows are measurements. A non-numeric Recordtype makes
                    // Convert.ToInt32 throw.
                    if (Convert.ToInt32(recordType) == 12)
                    {
                        // lMesurement is the number of type 12 rows played so far. It serves as
                        // the x value for every series and as the progress bar value.
                        this.lMesurement++;
                        frame = index + 1;
                        if ((this.dt.Rows[index]["RXlevelfullDown"] != null) && (this.dt.Rows[index]["RXlevelfullDown"] != DBNull.Value))
                        {
                            int rxLevelDown;
                            // With downlink DTX "OFF" the full value is plotted, otherwise the sub
                            // value. The quality branch below follows the same rule.
                            if (this.dt.Rows[index]["DTXDown"].ToString().Trim() == "OFF")
                            {
                                rxLevelDown = Convert.ToInt16(this.dt.Rows[index]["RXlevelfullDown"]);
                            }
                            else
                            {
                                rxLevelDown = Convert.ToInt16(this.dt.Rows[index]["RXlevelsubDown"]);
                            }
                            this.tchartMTRPlaying.Series[0].Add(this.lMesurement, rxLevelDown);
                        }
                        if ((this.dt.Rows[index]["RXqualfullDown"] != null) && (this.dt.Rows[index]["RXqualfullDown"] != DBNull.Value))
                        {
                            int rxQualDown;
                            if (this.dt.Rows[index]["DTXDown"].ToString().Trim() == "OFF")
                            {
                                rxQualDown = Convert.ToInt16(this.dt.Rows[index]["RXqualfullDown"]);
                            }
                            else
                            {
                                rxQualDown = Convert.ToInt16(this.dt.Rows[index]["RXqualsubDown"]);
                            }
                            this.tchartMTRPlaying.Series[3].Add(this.lMesurement, rxQualDown);
                        }
                        if ((this.dt.Rows[index]["TA"] != null) && (this.dt.Rows[index]["TA"] != DBNull.Value))
                        {
                            int ta = Convert.ToInt16(this.dt.Rows[index]["TA"]);
                            this.tchartMTRPlaying.Series[5].Add(this.lMesurement, ta);
                        }
                        if ((this.dt.Rows[index]["MSpowerlevel"] != null) && (this.dt.Rows[index]["MSpowerlevel"] != DBNull.Value))
                        {
                            int msPowerLevel = Convert.ToInt16(this.dt.Rows[index]["MSpowerlevel"]);
                            this.tchartMTRPlaying.Series[6].Add(this.lMesurement, msPowerLevel);
                        }
                        if ((this.dt.Rows[index]["RXlevelNCell2"] != null) && (this.dt.Rows[index]["RXlevelNCell2"] != DBNull.Value))
                        {
                            int rxLevelNCell2 = Convert.ToInt16(this.dt.Rows[index]["RXlevelNCell2"]);
                            this.tchartMTRPlaying.Series[2].Add(this.lMesurement, rxLevelNCell2);
                        }
                        if ((this.dt.Rows[index]["RXlevelNCell1"] != null) && (this.dt.Rows[index]["RXlevelNCell1"] != DBNull.Value))
                        {
                            int rxLevelNCell1 = Convert.ToInt16(this.dt.Rows[index]["RXlevelNCell1"]);
                            this.tchartMTRPlaying.Series[1].Add(this.lMesurement, rxLevelNCell1);
                        }
                        if ((this.dt.Rows[index]["RXQualfullUp"] != null) && (this.dt.Rows[index]["RXQualfullUp"] != DBNull.Value))
                        {
                            int rxQualUp;
                            // As for the downlink: with uplink DTX "OFF" the full value is plotted,
                            // otherwise the sub value.
                            if (this.dt.Rows[index]["DTXUp"].ToString().Trim() == "OFF")
                            {
                                rxQualUp = Convert.ToInt16(this.dt.Rows[index]["RXQualfullUp"]);
                            }
                            else
                            {
                                rxQualUp = Convert.ToInt16(this.dt.Rows[index]["RXQualsubUp"]);
                            }
                            this.tchartMTRPlaying.Series[4].Add(this.lMesurement, rxQualUp);
                        }
                        if ((this.dt.Rows[index]["BSpowerlevel"] != null) && (this.dt.Rows[index]["BSpowerlevel"] != DBNull.Value))
                        {
                            int bsPowerLevel = Convert.ToInt16(this.dt.Rows[index]["BSpowerlevel"]);
                            this.tchartMTRPlaying.Series[7].Add(this.lMesurement, bsPowerLevel);
                        }
                        // The bottom axis slides to show the last 200 measurements, so measurement
                        // 250 shows 50 to 250.
                        this.tchartMTRPlaying.Axes.Bottom.SetMinMax(this.lMesurement - 200, this.lMesurement);
                        this.isplaying = true;
                        // This maps a frame number to its row index in dt, before the progress
                        // bar shows that frame.
                        this.chageValue[this.lMesurement] = index;
                        // Both lMesurement and measurementCount count the same type 12 rows, so
                        // this value stays within the bar's 1 to measurementCount range.
                        this.hsbProgress.Value = this.lMesurement;
                    }
                    // Any row with Date, Time and Event set, measurement rows included, is handled
                    // as an event here.
                    if (((this.dt.Rows[index]["Date"] != DBNull.Value) && (this.dt.Rows[index]["Time"] != DBNull.Value)) && (this.dt.Rows[index]["Event"] != DBNull.Value))
                    {
                        string date = this.dt.Rows[index]["Date"].ToString().Trim();
                        string time = this.dt.Rows[index]["Time"].ToString();
                        string eventText = this.dt.Rows[index]["Event"].ToString();
                        string causeText = (this.dt.Rows[index]["Cause"] == DBNull.Value) ? "" : this.dt.Rows[index]["Cause"].ToString();
                        // The number in brackets becomes the event code, and the text after "]"
                        // becomes the displayed event text. "[5]Handover" gives code 5 and the
                        // text "Handover".
                        int openBracket = eventText.IndexOf("[");
                        int closeBracket = eventText.IndexOf("]");
                        if ((openBracket != -1) && (closeBracket != -1))
                        {
                            int eventCode = Convert.ToInt32(eventText.Substring(openBracket + 1, (closeBracket - openBracket) - 1));
                            eventText = eventText.Substring(closeBracket + 1, (eventText.Length - closeBracket) - 1);
                            if (this.IsHandoverEvent(eventCode))
                            {
                                // inHandover counts handovers. intHandover[n] holds the row index
                                // of the n-th handover, and the following slot holds the row count
                                // as an end marker until the next handover overwrites it.
                                this.inHandover++;
                                ColorLine handoverLine = new ColorLine(this.tchartMTRPlaying.Chart);
                                this.tchartMTRPlaying.Tools.Add(handoverLine);
                                handoverLine.AllowDrag = false;
                                handoverLine.NoLimitDrag = false;
                                handoverLine.DrawBehind = true;
                                handoverLine.Axis = this.tchartMTRPlaying.Axes.Bottom;
                                handoverLine.Pen.Color = Color.Black;
                                handoverLine.Value = this.lMesurement;
                                handoverLine.DragRepaint = true;
                                handoverLine.Active = true;
                                this.lblSCellVal.Text = this.dt.Rows[index]["TargetCellID"].ToString().Trim();
                                this.intHandover[this.inHandover] = index;
                                this.intHandover[this.inHandover + 1] = this.dt.Rows.Count;
                                this.blHandover = false;
                            }
                            // causeCode defaults to -1. Unlike the pre-scan, the drop check here
                            // runs only when the cause carries a bracketed code.
                            int causeCode = -1;
                            openBracket = causeText.IndexOf("[");
                            closeBracket = causeText.IndexOf("]");
                            if ((openBracket != -1) && (closeBracket != -1))
                            {
                                causeCode = Convert.ToInt32(causeText.Substring(openBracket + 1, (closeBracket - openBracket) - 1));
                                causeText = causeText.Substring(closeBracket + 1, (causeText.Length - closeBracket) - 1);
                                // alSNo2 is the index in alSequence of the next expected drop, and
                                // this guard stops reads past the last entry. A red line needs
                                // IsDropCall, a drop found by the pre-scan, and i matching the
                                // stored value. If the pre-scan stored 9 for row 8, then i is 9
                                // while row 8 is processed, the line is drawn, and alSNo2 moves
                                // on.
                                if (this.alSNo2 <= this.alSNo)
                                {
                                    if ((this.IsDropCall(eventCode, causeCode) && this.dropCallFound) && (this.alSequence[this.alSNo2].ToString().Trim() == i.ToString().Trim()))
                                    {
                                        ColorLine dropLine = new ColorLine(this.tchartMTRPlaying.Chart);
                                        this.tchartMTRPlaying.Tools.Add(dropLine);
                                        dropLine.AllowDrag = false;
                                        dropLine.NoLimitDrag = false;
                                        dropLine.DrawBehind = true;
                                        dropLine.Axis = this.tchartMTRPlaying.Axes.Bottom;
                                        dropLine.Pen.Color = Color.Red;
                                        dropLine.Value = this.lMesurement;
                                        dropLine.DragRepaint = true;
                                        dropLine.Active = true;
                                        this.alSNo2++;
                                    }
                                }
                                // ltime ends up holding the time of the last event whose cause had
                                // a bracketed code.
                                this.ltime = time;
                            }
                        }
                        // Only one list entry is kept per measurement number. If two events follow
                        // measurement 7, only the first is listed, though both still draw their
                        // lines.
                        bool addRow = true;
                        foreach (DataRow eventRow in this.data.Rows)
                        {
                            double id = Convert.ToDouble(eventRow["ID"]);
                            if (id == this.lMesurement)
                            {
                                addRow = false;
                                break;
                            }
                        }
                        if (addRow)
                        {
                            DataRow row = this.data.NewRow();
                            // The time must have at least seven characters laid out as HHMMSSt, so
                            // "1234567" shows as "12:34:56.7". A shorter string makes Substring
                            // throw.
                            row["Text"] = date + " " + time.Substring(0, 2) + ":" + time.Substring(2, 2) + ":" + time.Substring(4, 2) + "." + time.Substring(6, 1) + "\t" + eventText + "\t" + ((causeText == "") ? "" : ("Cause:" + causeText));
                            row["ID"] = this.lMesurement;
                            row["Event"] = eventText;
                            row["Cause"] = causeText;
                            this.data.Rows.Add(row);
                            // The list is rebound after each added row. Rows are only appended, so
                            // eventindex equals the new row's position and selecting it highlights
                            // the newest event.
                            this.lstboxReason.DataSource = this.data;
                            this.lstboxReason.DisplayMember = "Text";
                            this.lstboxReason.ValueMember = "ID";
                            this.lstboxReason.SelectedIndex = this.eventindex;
                            this.eventindex++;
                        }
                    }
                }
                // The chart is repainted once per batch, not once per row.
                this.tchartMTRPlaying.Refresh();
            }
        }
    }
}
