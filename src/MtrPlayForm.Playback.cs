/*
 * Plays back a recorded call-test table as an animated chart and event list. InitializeForm resets
 * the shared playback state and pre-scans the table: it counts measurement rows for the progress
 * bar and records one drop-call row per sequence in alSequence. It then builds the series and axes
 * and starts tmrPlay. Each tick reads rows from dt at the shared cursor i. It plots measurement
 * rows against the running counter lMesurement, draws black handover lines and red drop-call
 * lines, and appends event rows to the list box. The Play, Pause and Stop handlers start, hold or
 * rewind that cursor.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using log4net;
using Steema.TeeChart.Tools;
using Steema.TeeChart.Styles;

namespace Mitavel.Zenderel.PMR
{
    public partial class MtrPlayForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// 绘图初始化函数
        /// </summary>
        public void InitializeForm(DataTable datatable,string bTime, string RepeaterName, string MSISDN, string TaskName)
        {
            // Every counter is reset before the argument checks, so an empty table or a null
            // argument still leaves no leftover playback state, but the chart and timer are left
            // untouched in that case.
            blHandover = true;
            lMesurement = 0;
            this.SequenceID = -1;
            this.alSequence.Clear();
            this.alSNo = -1;
            this.alSNo2 = 0;

            dropCallFound = false;
            this.tempdc = 0;
            if (datatable == null || datatable.Rows.Count == 0)
                return;
            if (bTime == null || RepeaterName == null || MSISDN == null)
                return;
            if (tchartMTRPlaying.Series != null)
            {
                foreach (Steema.TeeChart.Styles.Series s in tchartMTRPlaying.Series)
                {
                    s.Clear();
                }
            }

            // The ColorLine tools are gathered into a separate list first because removing them
            // while enumerating Tools would change the collection being enumerated.
            ArrayList allLinetools=new ArrayList();
            foreach(Steema.TeeChart.Tools.Tool tool in tchartMTRPlaying.Tools)
            {
                if (tool is ColorLine)
                    allLinetools.Add(tool);
            }

            foreach(object o in allLinetools)
            {
                ColorLine cl = o as ColorLine;
                tchartMTRPlaying.Tools.Remove(cl);
            }
            chageValue = null;
            intHandover = null;
            // chageValue is indexed by the 1-based measurement number, so it has one slot more
            // than the table has rows; intHandover is indexed by the handover count plus one.
            chageValue = new int[datatable.Rows.Count + 1];
            intHandover = new int[datatable.Rows.Count];
            intHandover[0] = 0;
            inHandover = 0;
            int maxProgress = 0;
            string event1 = "";
            string cause1 = "";
            // The pre-scan uses a 1-based j so that row j-1 is the current row and row j is the
            // next one. A sequence ends at the last row or just before a row whose SequenceNO is
            // "1".
            for (int j = 1; j <= datatable.Rows.Count; j++)
            {
                if (datatable.Rows[j - 1]["Recordtype"].ToString().Trim().Equals("2"))
                {
                    // maxProgress counts only measurement rows (Recordtype "2"), because the tick
                    // advances lMesurement and the progress bar only on those rows.
                    maxProgress++;
                }
           
                if (j == datatable.Rows.Count || datatable.Rows[j]["SequenceNO"].ToString().Trim() == "1")
                {
                    // At the end of each sequence the loop walks backwards from its last row down
                    // to, but not including, tempdc, the row of the previous drop call. It breaks
                    // at the first drop call it meets, so at most one drop call, the latest, is
                    // kept per sequence.
                    for (int k = j - 1; k > tempdc; k--)
                    {
                        if (datatable.Rows[k]["Recordtype"].ToString().Trim().Equals("1"))
                        {
                            
                            event1 = datatable.Rows[k]["Event"].ToString().Trim();
                            cause1 = datatable.Rows[k]["Cause"].ToString().Trim();

                            // The event and cause ids are the numbers between the first "[" and
                            // "]". If either bracket is missing, the id stays 0.
                            int e1 = event1.IndexOf("[");
                            int e2 = event1.IndexOf("]");
                            int eid1 = 0;
                            if (e1 != -1 && e2 != -1)
                                eid1 = Convert.ToInt32(event1.Substring(e1 + 1, e2 - e1 - 1));
                            int c1 = cause1.IndexOf("[");
                            int c2 = cause1.IndexOf("]");
                            int cid1 = 0;
                            if (c1 != -1 && c2 != -1)
                                cid1 = Convert.ToInt32(cause1.Substring(c1 + 1, c2 - c1 - 1));

                            if (MTRErrorResult.IsDropCall(eid1, cid1))
                            {
                                this.alSNo++;
                                // k+1 is stored rather than k because the tick compares it with i
                                // after i has already been advanced past the current row.
                                this.alSequence.Add(k + 1);
                                tempdc = k;
                                dropCallFound = true;
                                break;
                            }
                        }
                    }
                }
            }
            ContralClear();
            lstboxReason.DataSource = null;
            // The event list is bound to the data table, so the binding is dropped before its rows
            // are cleared.
            if (data.Rows.Count > 0)
                data.Rows.Clear();
            eventindex = 0;
            i = 0;
            tmrPlay.Enabled = false;
            dt = datatable;
            logger.Info(String.Format("开始播放{0}({1})",MSISDN,bTime));
            if (MSISDN != null)
                lblMSISDN.Text = "手机号码：" + MSISDN;
            lblBTime.Text = "测试时间：" + bTime;
            lblTestTask.Text = "测试任务：" + TaskName;
            //绘图
            tchartMTRPlaying.Series.Add(areaRxLevDL);

            tchartMTRPlaying.Series.Add(lineRxLevUL);

            tchartMTRPlaying.Series.Add(lineN1RxLevUL);

            tchartMTRPlaying.Series.Add(lineRxQualDL);

            tchartMTRPlaying.Series.Add(lineRxQualUL);

            tchartMTRPlaying.Series.Add(lineATA);

            tchartMTRPlaying.Series.Add(lineMSPwr);

            tchartMTRPlaying.Series.Add(lineBSPwr);


            // The chart height is split into three bands of 0–50%, 53–65% and 68–100% for the left
            // axis and the two custom axes, so their curves do not overlap.
            Steema.TeeChart.Axis lax = tchartMTRPlaying.Axes.Left;
            lax.StartPosition = 0;
            lax.EndPosition = 50;
            lax.Title.Text = "接收功率(dBm)";
            lax.Automatic=false;
            // With Maximum -60 and Minimum -110, received levels outside that 50 dB window are
            // drawn off the plot area.
            lax.Maximum=-60;
            lax.Minimum=-110;

            customaxis1 = new Steema.TeeChart.Axis();
            customaxis1.AxisPen.Color = Color.Red;
            customaxis1.StartPosition = 53;
            customaxis1.EndPosition = 65;
            tchartMTRPlaying.Axes.Custom.Add(customaxis1);
            customaxis1.Automatic = false;
            customaxis1.Maximum=7;
            customaxis1.Minimum=0;
            customaxis1.Title.Text = "信号质量";
            customaxis1.Title.Angle = 90;

            customaxis2 = new Steema.TeeChart.Axis();
            tchartMTRPlaying.Axes.Custom.Add(customaxis2);
            customaxis2.AxisPen.Color = Color.Blue;
            customaxis2.StartPosition = 68;
            customaxis2.EndPosition = 100;
            customaxis2.Automatic = false;
            customaxis2.Maximum=16;
            customaxis2.Minimum=0;
            customaxis2.Title.Text = "TA、功控";
            customaxis2.Title.Angle = 90;

            
            areaRxLevDL.VertAxis = Steema.TeeChart.Styles.VerticalAxis.Left;
            
            lineRxLevUL.VertAxis = Steema.TeeChart.Styles.VerticalAxis.Left;
            
            lineN1RxLevUL.VertAxis = Steema.TeeChart.Styles.VerticalAxis.Left;
            
            lineRxQualDL.CustomVertAxis = customaxis1;
            
            lineRxQualUL.CustomVertAxis = customaxis1;
            
            lineMSPwr.CustomVertAxis = customaxis2;
            
            lineATA.CustomVertAxis = customaxis2;
            
            lineBSPwr.CustomVertAxis = customaxis2;
            


            tchartMTRPlaying.Axes.Bottom.Automatic=false;
            tchartMTRPlaying.Axes.Bottom.Minimum = 1;
            // Tables under 100 rows get a 1–100 window; every other size gets 1–200. Once playback
            // passes the window, the tick slides it along.
            double totalmesurement = dt.Rows.Count;
            if (totalmesurement < 100)
                tchartMTRPlaying.Axes.Bottom.Maximum=100;
            else if (totalmesurement > 200)
                tchartMTRPlaying.Axes.Bottom.Maximum=200;
            else
                tchartMTRPlaying.Axes.Bottom.Maximum=200;
            cursortoolPlaying.UseChartRect = true;   

            // The progress bar runs from 1 to the number of measurement rows, matching the values
            // lMesurement takes during playback.
            hsbProgress.Maximum = maxProgress ;
            hsbProgress.Minimum = 1;
            
            logger.Info(String.Format("最小帧号码为:{0}", hsbProgress.Minimum));
            logger.Info(String.Format("最大帧号码为:{0}", hsbProgress.Maximum));
            btnPause.Enabled = true;
            btnPlay.Enabled = false;
            // The interval is logged before it is set, so the log shows the previous interval, not
            // 500.
            logger.Info(String.Format("设置播放速度为:{0}", tmrPlay.Interval));
            tmrPlay.Interval = 500;
            // Enabling the timer here starts playback straight away; every later row is read by
            // tmrPlay_Tick from dt.
            tmrPlay.Enabled = true;

            cursortoolPlaying.XValue=1;

            tchartMTRPlaying.Legend.Visible = false;
            this.lbBlackToolLegend.Visible = false;
            this.lbRedToolLegend.Visible = false;
            return;
        }

        /// <summary>
        /// Play either resumes after Pause, keeping the cursor and chart, or, when not paused,
        /// clears the chart and the list and restarts from the first row.
        /// </summary>
        private void btnPlay_Click(object sender, System.EventArgs e)
        {
            logger.Info("重新开始播放");
            btnPlay.Enabled = false;
            // isPaused is false after Stop, after playback ends, or on the first Play, so those
            // cases all rewind. It is set only by btnPause_Click.
            if (!isPaused)
            {
                foreach (Steema.TeeChart.Styles.Series s in tchartMTRPlaying.Series)
                {
                    if(s.Count>0)
                         s.Clear();
                }

                ArrayList allLinetools=new ArrayList();
                foreach(Steema.TeeChart.Tools.Tool tool in tchartMTRPlaying.Tools) 
                {
                    if (tool is ColorLine)
                        allLinetools.Add(tool);
                }

                foreach(object o in allLinetools)
                {
                    ColorLine cl = o as ColorLine;
                    tchartMTRPlaying.Tools.Remove(cl);
                }



                lstboxReason.DataSource = null;
                if (data.Rows.Count > 0)
                    data.Rows.Clear();
                i = 0;
                lMesurement = 0;
                inHandover = 0;
                tempdc = 0;
                alSNo2 = 0;

                // The window is reset to 0–200 because the tick only moves it forward while rows
                // are plotted.
                tchartMTRPlaying.Axes.Bottom.SetMinMax(0,200);
            }
            tmrPlay.Enabled = true;
            isPaused = false;
            
            btnPause.Enabled = true;
        }

        /// <summary>
        /// Pausing stops the timer but keeps i, lMesurement and the drawn lines, so btnPlay_Click
        /// can resume from the same row.
        /// </summary>
        private void btnPause_Click(object sender, System.EventArgs e)
        {
            logger.Info("暂停播放");
            tmrPlay.Enabled = false;
            isPaused = true;
            btnPlay.Enabled = true;
            btnPause.Enabled = false;

            // Clearing isplaying lets a click in the event list move the cursor while playback is
            // held.
            isplaying = false;
        }

        /// <summary>
        /// Blanks every value label and zeroes the six progress bars so that no figures from a
        /// previous row stay on screen.
        /// </summary>
        private void ContralClear()
        {
            lblDateVal.Text = string.Empty;
            lblTimeVal.Text = string.Empty;
            lblTSCServingval.Text = string.Empty;
            lblBSICValue.Text = string.Empty;
            lblARFCNServingval.Text = string.Empty;
            lblSCellVal.Text = string.Empty;
            lblARFCNVal.Text = string.Empty;
            lblTNVal.Text = string.Empty;
            lbHopVal.Text = string.Empty;
            lblMultislotAllocationServingval.Text = string.Empty;
            lblMultitwo.Text = string.Empty;
            lblMAIOServingval.Text = string.Empty;
            lblMSrevisionlevelval.Text = string.Empty;
            lblMScapabilityval.Text = string.Empty;
            SubChannelNoServingval.Text = string.Empty;
            lblRxLevFDLVal.Text = string.Empty;
            lblRxLevFULVal.Text = string.Empty;
            lblRxLevSubDL.Text = string.Empty;
            lblRxLevSubUL.Text = string.Empty;
            lblRxQualFDLVal.Text = string.Empty;
            lblRxQualSubDL.Text = string.Empty;
            lblRxQualFULVal.Text = string.Empty;
            lblRxQualSubUL.Text = string.Empty;
            lblBsPwrLevVal.Text = string.Empty;
            lblMSPwrLevVal.Text = string.Empty;
            lblDTXUpval.Text = string.Empty;
            lblDTXDownval.Text = string.Empty;
            lblTAVal.Text = string.Empty;
            lblPathLossRxLFullval.Text = string.Empty;
            lblPathLossRxLSUBval.Text = string.Empty;
            lblSQIval.Text = string.Empty;
            lblNCell1Val.Text = string.Empty;
            lblNCell2Val.Text = string.Empty;
            lblNCell3Val.Text = string.Empty;
            lblNCell4Val.Text = string.Empty;
            lblNCell5Val.Text = string.Empty;
            lblNCell6Val.Text = string.Empty;
            progressBar1.Value = 0;
            progressBar2.Value = 0;
            progressBar3.Value = 0;
            progressBar4.Value = 0;
            progressBar5.Value = 0;
            progressBar6.Value = 0;
        }

        /// <summary>
        /// Stop rewinds i and eventindex and clears the chart, but it leaves lMesurement alone; a
        /// following Play resets it because isPaused is false.
        /// </summary>
        private void btnStop_Click(object sender, System.EventArgs e)
        {
            logger.Info("停止播放");
            tmrPlay.Enabled = false;
            i = 0;
            eventindex = 0;
            lstboxReason.DataSource = null;
            if (data.Rows.Count > 0)
                data.Rows.Clear();
            foreach (Steema.TeeChart.Styles.Series s in tchartMTRPlaying.Series)
            {
                if(s.Count>0)
                    s.Clear();
            }
            // Stop removes every chart tool and puts the cursor and page number back, so only the
            // handover and drop lines are gone.
            tchartMTRPlaying.Tools.Clear();
            tchartMTRPlaying.Tools.Add(cursortoolPlaying);
            tchartMTRPlaying.Tools.Add(pageNumber1);
            ContralClear();
            tchartMTRPlaying.Refresh();
            cursortoolPlaying.XValue=1;

            isPaused = false;
            btnPlay.Enabled = true;
            isplaying = false;
            btnPause.Enabled = false;
        }

        /// <summary>
        /// While playing, the tick sets SelectedIndex itself, so the handler returns early to keep
        /// the cursor from jumping with each new event.
        /// </summary>
        private void lstboxReason_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if(isplaying)
                return;
            if(lstboxReason.SelectedIndex>-1)
            {
                // The selected value is the ID column, which holds lMesurement at the time the
                // event was listed. An event read before any measurement row has ID 0 and is
                // ignored by the next check.
                int id = Convert.ToInt32(lstboxReason.SelectedValue);
                if(id>0)
                {
                    logger.Info(String.Format("查看事件,帧号码为{0}",id));
                    // The chained assignment moves both the progress bar and the chart cursor to
                    // that measurement number.
                    cursortoolPlaying.XValue=hsbProgress.Value = id;
                }
            }
        }


        /// <summary>
        /// Each tick handles up to hsbSpeed.Value rows. With a speed of 3 and the 500 ms interval,
        /// up to 3 rows are played every half second.
        /// </summary>
        private void tmrPlay_Tick(object sender, System.EventArgs e)
        {
            double frame = 0;

            // Once i has passed the last row, the timer is stopped and the buttons are set back so
            // that Play starts a fresh run.
            if (i >= dt.Rows.Count)
            {
                frame = i;
                tmrPlay.Stop();
                tmrPlay.Enabled = false;
                eventindex = 0;
                btnPlay.Enabled = true;

                isplaying = false;
                btnPause.Enabled = false;
                tchartMTRPlaying.AutoRepaint = true;
                ckChartVisible.Checked = false;
                return;
            }

            for (int s = 0; s < hsbSpeed.Value && i < dt.Rows.Count; s++)
            {
                // i is advanced before the row is processed, so in the rest of this pass i equals
                // serial + 1.
                int serial = i++;
                string recordType = dt.Rows[serial]["Recordtype"].ToString().Trim();
                // frame is local and starts at 0 each tick, so the logged number is 0 or the frame
                // of the previous measurement row in this tick.
                logger.Info(String.Format("播放帧,帧号码为{0}", frame));
                // Convert.ToInt16 throws if Recordtype is not a number, which would stop the tick
                // with an exception.
                if (Convert.ToInt16(recordType) == 2)
                {
                    lMesurement++;
                    frame = serial + 1;
                    
                    if (dt.Rows[serial]["RXlevelfullDown"] != null && dt.Rows[serial]["RXlevelfullDown"] != System.DBNull.Value)
                    {
                        int RXlevelfullDown;
                        // When downlink DTX is "OFF", the full value is plotted; with any other
                        // DTX text, the sub value is taken instead.
                        if (dt.Rows[serial]["DTXDown"].ToString().Trim() == "OFF")
                            RXlevelfullDown = Convert.ToInt16(dt.Rows[serial]["RXlevelfullDown"]);
                        else
                            RXlevelfullDown = Convert.ToInt16(dt.Rows[serial]["RXlevelsubDown"]);
                        this.tchartMTRPlaying.Series[0].Add(lMesurement, RXlevelfullDown);
                    }

                    if (dt.Rows[serial]["RXqualfullDown"] != null && dt.Rows[serial]["RXqualfullDown"] != System.DBNull.Value)
                    {
                        int RXqualfullDown;
                        if (dt.Rows[serial]["DTXDown"].ToString().Trim() == "OFF")
                            RXqualfullDown = Convert.ToInt16(dt.Rows[serial]["RXqualfullDown"]);
                        else
                            RXqualfullDown = Convert.ToInt16(dt.Rows[serial]["RXqualsubDown"]);
                        this.tchartMTRPlaying.Series[3].Add(lMesurement, RXqualfullDown);

                    }

                    if (dt.Rows[serial]["TA"] != null && dt.Rows[serial]["TA"] != System.DBNull.Value)
                    {
                        int TA = Convert.ToInt16(dt.Rows[serial]["TA"]);
                        this.tchartMTRPlaying.Series[5].Add(lMesurement, TA);
                    }

                    if (dt.Rows[serial]["MSpowerlevel"] != null && dt.Rows[serial]["MSpowerlevel"] != System.DBNull.Value)
                    {
                        int MSpowerlevel = Convert.ToInt16(dt.Rows[serial]["MSpowerlevel"]);
                        this.tchartMTRPlaying.Series[6].Add(lMesurement, MSpowerlevel);

                    }

                    if (dt.Rows[serial]["RXlevelNCell2"] != null && dt.Rows[serial]["RXlevelNCell2"] != System.DBNull.Value)
                    {
                        int RXlevelNCell2 = Convert.ToInt16(dt.Rows[serial]["RXlevelNCell2"]);
                        this.tchartMTRPlaying.Series[2].Add(lMesurement, RXlevelNCell2);

                    }

                    if (dt.Rows[serial]["RXlevelNCell1"] != null && dt.Rows[serial]["RXlevelNCell1"] != System.DBNull.Value)
                    {
                        int RXlevelNCell1 = Convert.ToInt16(dt.Rows[serial]["RXlevelNCell1"]);
                        this.tchartMTRPlaying.Series[1].Add(lMesurement, RXlevelNCell1);

                    }


                    if (dt.Rows[serial]["RXQualfullUp"] != null && dt.Rows[serial]["RXQualfullUp"] != System.DBNull.Value)
                    {
                        int RXQualfullUp;
                        if (dt.Rows[serial]["DTXUp"].ToString().Trim() == "OFF")
                            RXQualfullUp = Convert.ToInt16(dt.Rows[serial]["RXQualfullUp"]);
                        else
                            RXQualfullUp = Convert.ToInt16(dt.Rows[serial]["RXQualsubUp"]);
                        this.tchartMTRPlaying.Series[4].Add(lMesurement, RXQualfullUp);
                    }

                    if (dt.Rows [serial]["BSpowerlevel"] != null && dt.Rows [serial]["BSpowerlevel"] != System.DBNull.Value)
                    {
                        int BSpowerlevel = Convert.ToInt16(dt.Rows[serial]["BSpowerlevel"]);
                        this.tchartMTRPlaying.Series[7].Add(lMesurement, BSpowerlevel);
                    }
                    // The bottom axis becomes a 200-measurement window ending at the newest point.
                    // At measurement 250 it shows 50 to 250, and early on the minimum goes below
                    // zero.
                    int mintemp = lMesurement - 200;
                    int maxtemp = lMesurement ;
                    tchartMTRPlaying.Axes.Bottom.SetMinMax(mintemp,maxtemp);
                    isplaying = true;
                    // chageValue maps a measurement number back to its row index in dt; slot 0 is
                    // never written.
                    chageValue[lMesurement] = serial;
                    // This stays in range because lMesurement counts the same Recordtype 2 rows
                    // that set hsbProgress.Maximum.
                    hsbProgress.Value = lMesurement;
                }

                // Only rows with a date, a time and an event reach the event list. A missing Cause
                // is turned into an empty string.
                if (dt.Rows[serial]["Date"] != System.DBNull.Value && dt.Rows[serial]["Time"] != System.DBNull.Value && dt.Rows[serial]["Event"] != System.DBNull.Value)
                {
                    string Date = dt.Rows[serial]["Date"].ToString().Trim();
                    string Time = dt.Rows[serial]["Time"].ToString();
                    string Event = dt.Rows[serial]["Event"].ToString();
                    string Cause = ((dt.Rows[serial]["Cause"] == DBNull.Value) ? "" : dt.Rows[serial]["Cause"].ToString());//如果数据库里Cause原值为null，则赋值为空
                    int Before = Event.IndexOf("[");
                    int After = Event.IndexOf("]");
                    if (Before != -1 && After != -1)
                    {
                        int eid = Convert.ToInt32(Event.Substring(Before + 1, After - Before - 1));
                        // After the id is read, Event keeps only the text after "]". That text is
                        // what the list shows.
                        Event = Event.Substring(After + 1, Event.Length - After - 1);
                        if (MTRErrorResult.IsHandoverEvent(eid))
                        {
                            // inHandover is increased before use, so the first handover fills slot
                            // 1. Slot 0 was set to 0 in InitializeForm.
                            inHandover++;
                            ColorLine cline = new Steema.TeeChart.Tools.ColorLine(this.tchartMTRPlaying.Chart);
                            tchartMTRPlaying.Tools.Add(cline);
                            cline.AllowDrag = false;
                            cline.NoLimitDrag = false;
                            cline.DrawBehind = true;
                            cline.Axis = tchartMTRPlaying.Axes.Bottom;
                            cline.Pen.Color = System.Drawing.Color.Black;
                            // The black line is placed at the current measurement count, not at
                            // the row index, so it lines up with the plotted points.
                            cline.Value = lMesurement;
                            cline.DragRepaint = true;
                            cline.Active = true;
                            this.lblSCellVal.Text = dt.Rows[serial]["TargetCellID"].ToString().Trim();
                            intHandover[inHandover] = serial;//存放下一个切换的帧
                            // The slot after the latest handover is filled with the row count, so
                            // it holds an end marker until the next handover overwrites it.
                            intHandover[inHandover + 1] = dt.Rows.Count;
                            blHandover = false;
                        }

                        //判断是否为掉话事件
                        //Event  " [2] " "Cause [1037308]"，而前面算出来的Before和After是event的索引
                        
                        int cid = -1;
                        Before = Cause.IndexOf("[");
                        After = Cause.IndexOf("]");
                        if (Before != -1 && After != -1)
                        {
                            cid = Convert.ToInt32(Cause.Substring(Before + 1, After - Before - 1));
                            Cause = Cause.Substring(After + 1, Cause.Length - After - 1);

                            // alSNo2 is the next unmatched entry in alSequence. Once it passes
                            // alSNo, every pre-scanned drop call has been drawn and the check is
                            // skipped.
                            if (alSNo2 <= alSNo)
                            {
                                // The red line is drawn only on the exact row found by the
                                // pre-scan. For a drop row at index k, alSequence holds k+1, and i
                                // is already serial + 1, so the two match only when serial equals
                                // k.
                                if (MTRErrorResult.IsDropCall(eid, cid) && dropCallFound && alSequence[alSNo2].ToString().Trim() == i.ToString().Trim())
                                {
                                    ColorLine cline = new Steema.TeeChart.Tools.ColorLine(this.tchartMTRPlaying.Chart);
                                    tchartMTRPlaying.Tools.Add(cline);
                                    cline.AllowDrag = false;
                                    cline.NoLimitDrag = false;
                                    cline.DrawBehind = true;
                                    cline.Axis = tchartMTRPlaying.Axes.Bottom;
                                    cline.Pen.Color = System.Drawing.Color.Red;
                                    cline.Value = lMesurement;
                                    cline.DragRepaint = true;
                                    cline.Active = true;
                                    alSNo2++;
                                }
                                
                            }
                            // ltime is updated only for rows whose event and cause both carry a
                            // bracketed id.
                            ltime = Time;
                        }
                    }

                    bool adddata = true;
                    // Only one list entry is kept per measurement number. A second event read
                    // before the next measurement row is skipped here, though its handover or drop
                    // line has already been drawn.
                    foreach (DataRow dr in data.Rows)
                    {
                        double rs=Convert.ToDouble(dr["ID"]);
                        if (rs==lMesurement)
                        {
                            adddata = false;
                            break;
                        }

                    }

                    if (adddata)
                    {
                        DataRow r = data.NewRow();
                        // Time is sliced as four two-character groups, so "12345678" is shown as
                        // "12:34:56.78". A time shorter than eight characters makes Substring
                        // throw.
                        r["Text"] = Date + " " + Time.Substring(0, 2) + ":" + Time.Substring(2, 2) + ":" + Time.Substring(4, 2) + "." + Time.Substring(6, 2) + "\t" + Event + "\t" + ((Cause == "") ? "" : "Cause:" + Cause);

                        r["ID"] = lMesurement;
                        r["Event"] = Event;
                        r["Cause"] = Cause;
                        data.Rows.Add(r);
                        // The list is rebound after each add. Selecting index eventindex
                        // highlights the row just added, since eventindex counts the rows added
                        // since the last reset.
                        lstboxReason.DataSource = data;
                        lstboxReason.DisplayMember = "Text";
                        lstboxReason.ValueMember = "ID";
                        lstboxReason.SelectedIndex = eventindex;
                        eventindex++;
                    }
                }
            }
            // The chart is refreshed once per tick, after the whole batch of rows, rather than
            // once per row.
            tchartMTRPlaying.Refresh();
        }


        private void hsbSpeed_ValueChanged(object sender, System.EventArgs e)
        {
             // Placeholder {1} takes the speed and {0} the interval, so the message reads as
             // records per interval.
             logger.Info(String.Format("播放速度调整为:{1}纪录/{0}ms", tmrPlay.Interval,hsbSpeed.Value));
        }


    }
}
