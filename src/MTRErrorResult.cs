/*
 * Loads the MTR_DATA rows for one task id and scans them in order, copying rows that match a
 * problem rule into a second table shown in the grid. Measurement rows (RecordType 2) are tested
 * one at a time for bad quality and weak level, then judged in windows of param measurements, and
 * the averaged levels of consecutive windows are compared for jumps. Every row is also checked for
 * handover and drop-call codes. The public counters hold the state of the scan while the
 * constructor runs. The constructor calls InitializeComponent first, because the scan ends by
 * filling gridControl1.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using Mitavel.Common;

namespace Mitavel.Zenderel.PMR
{
	public class MTRErrorResult : System.Windows.Forms.Form
	{
		private const string seperator = "\t";
		private string tempeventrow = string.Empty;
		private string importTime = string.Empty;
		/// <summary>
		/// Window size: the window counters are tested and cleared on every param-th measurement,
		/// and the level sums are divided by param*2 because full and sub values are added
		/// together.
		/// </summary>
		private const int param=20;
        private System.Windows.Forms.Panel panel1;
		private PELNOTEC.ENoss.UILibrary.GridControl gridControl1;

		/// <summary>
		/// These fields hold the values parsed from the current measurement row and are set back to
		/// 0 after each row.
		/// </summary>
		public int RxLFlUL = 0;
		public int RxLSbUL = 0;
		public int RxLFlDL = 0;
		public int RxLSbDL = 0;
		public int RxQFlUL = 0;
		public int RxQSbUL = 0;
		public int RxQFlDL = 0;
		public int RxQSbDL = 0;
		public int DcTxDL = 0;
		public int DcTxUL = 0;

		public int EventCode = 0;
		public int CauseCode = 0;
		public int TA = 0;
		/// <summary>
		/// BQCount and BadSig fields count bad samples inside the current window and are cleared
		/// when it ends. BQUL/BQDL and BadSignalUL/DL count the windows that passed a threshold and
		/// keep growing across the whole scan.
		/// </summary>
		public int BQCountUL = 0;
		public int BQCountDL = 0;
		public int BQUL = 0;
		public int BQDL = 0;
		public int BadSigUL = 0;
		public int BadSigDL = 0;
		public int BadSignalUL = 0;
		public int BadSignalDL = 0;
		/// <summary>
		/// SDSignalUL/DL count jumps of more than 15 between the averages of consecutive windows.
		/// </summary>
		public int SDSignalUL = 0;
		public int SDSignalDL = 0;
		public int SDSignal = 0;
		public int DropCall = 0;

		public double avgRxlevUL = 0;
		public double avgRxLevDL = 0;
		public double avgRxQualUL = 0;
		public double avgRxQualDL = 0;
		public double avgATA = 0;
		public int meaRecordCount = 0;
		public string begintime = string.Empty;
		public string endtime = string.Empty;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		public MTRErrorResult()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}
		public MTRErrorResult(string taskid)
		{
			InitializeComponent();
			// Getdata catches query errors and returns the table it was filling, so a failed query
			// gives an empty table rather than null. Clone copies only the schema, so dt2 accepts
			// the ItemArray of any dt row.
			DataTable dt = Getdata(taskid);

			
			DataTable dt2 = dt.Clone();
			
			dt2.Clear();
			int i = 0;
			int j = 0;
			// The total number of measurement rows lets the loop recognise the last measurement
			// when it does not close a full window.
			int measurements = dt.Select("RecordType = 2").Length;
			// arr and arr2 hold the uplink and downlink window averages that are waiting to be
			// compared.
			System.Collections.ArrayList arr = new System.Collections.ArrayList();
			System.Collections.ArrayList arr2 = new System.Collections.ArrayList();
			int RxlevelFullULPowerSum = 0;
			int RxlevelSubULPowerSum = 0;
			int RxlevelFullDLPowerSum = 0;
			int RxlevelSubDLPowerSum = 0;

			if (dt != null)
			{
				for(int k = 0;k<dt.Rows.Count;k++)
				{
					#region meatrge
					// Only measurement rows go through the level and quality rules. The event and
					// cause check below runs for every row.
					if(dt.Rows[k]["RecordType"].ToString().Trim()=="2")
					{
						// DTX "OFF" maps to 0 and anything else to 1, so 0 selects the full-set
						// values and 1 the sub-set values in the checks below.
						DcTxUL = dt.Rows[k]["DTXUp"].ToString().Trim()=="OFF"?0:1;
						// Empty cells count as 0; any other non-numeric text makes int.Parse
						// throw, which nothing here catches. Levels are stored raw (0-63) and read in dBm.
						RxQFlUL = dt.Rows[k]["RXQualfullUp"].ToString().Trim()==""?0:int.Parse(dt.Rows[k]["RXQualfullUp"].ToString().Trim());
						RxQSbUL = dt.Rows[k]["RXQualsubUp"].ToString().Trim()==""?0:int.Parse(dt.Rows[k]["RXQualsubUp"].ToString().Trim());
						RxLFlUL = dt.Rows[k]["RXlevelfullUp"].ToString().Trim()==""?0:int.Parse(dt.Rows[k]["RXlevelfullUp"].ToString().Trim())-110;
						RxLSbUL = dt.Rows[k]["RXlevelSubUp"].ToString().Trim()==""?0:int.Parse(dt.Rows[k]["RXlevelSubUp"].ToString().Trim())-110;
						DcTxDL = dt.Rows[k]["DTXDown"].ToString().Trim()=="OFF"?0:1;
						RxQFlDL = dt.Rows[k]["RXqualfullDown"].ToString().Trim()==""?0:int.Parse(dt.Rows[k]["RXqualfullDown"].ToString().Trim());
						RxQSbDL = dt.Rows[k]["RXqualsubDown"].ToString().Trim()==""?0:int.Parse(dt.Rows[k]["RXqualsubDown"].ToString().Trim());
						RxLFlDL = dt.Rows[k]["RXlevelfullDown"].ToString().Trim()==""?0:int.Parse(dt.Rows[k]["RXlevelfullDown"].ToString().Trim())-110;
						RxLSbDL = dt.Rows[k]["RXlevelsubDown"].ToString().Trim()==""?0:int.Parse(dt.Rows[k]["RXlevelsubDown"].ToString().Trim())-110;
						i++;
						//calculate ul bq
						j++;
						#region caculate UL bq
							
						// Because && binds tighter than ||, this reads (DTX off and full > 4) or
						// (DTX on and sub > 4). One row can be added to dt2 several times if it
						// matches several rules.
						if(DcTxUL == 0 && RxQFlUL>4 || DcTxUL==1 && RxQSbUL >4)
						{
							//BQULCount
							BQCountUL++;

							//MTR异常数据记录,质差
							dt2.Rows.Add(dt.Rows[k].ItemArray);
						}
						#endregion
						//calculate dl bq
						#region caculate dl bq
						if(DcTxDL == 0 && RxQFlDL>4 || DcTxDL ==1 && RxQSbDL >4)
						{
							BQCountDL++;

							//MTR异常数据记录,质差
							dt2.Rows.Add(dt.Rows[k].ItemArray);
						}
						#endregion

						//calculate badsignal
						#region caculate UL badsignal
						if(DcTxUL == 0 && RxLFlUL <-98 || DcTxUL == 1 && RxLSbUL <-98)
						{
							BadSigUL++;

							//MTR异常数据记录,弱覆盖
							dt2.Rows.Add(dt.Rows[k].ItemArray);
										
							
						}
						#endregion

						#region caculate DL badsignal
						if(DcTxDL == 0 && RxLFlDL < -94 || DcTxDL == 1 && RxLSbDL < -94)
						{
							BadSigDL++;

							//MTR异常数据记录,弱覆盖
							dt2.Rows.Add(dt.Rows[k].ItemArray);
										
						}
						#endregion

						//calculate standoff

						RxlevelFullULPowerSum += RxLFlUL;
						RxlevelSubULPowerSum += RxLSbUL;
						RxlevelFullDLPowerSum += RxLFlDL;
						RxlevelSubDLPowerSum += RxLSbDL;

						// The window rules run only when the table has more than param rows, and
						// that count includes non-measurement rows. Otherwise every counter, the
						// SD ones included, is cleared after each measurement.
						if( dt.Rows.Count -1 >= param)
						{
							if(j % param==0)
							{
								#region calculate bq

								// A full window is flagged when at least 6 of its samples had bad
								// quality, or at least 10 had a weak level.
								if(BQCountUL>=6)
								{
									BQUL ++;

									//MTR异常数据记录,质差
									dt2.Rows.Add(dt.Rows[k].ItemArray);
								}
								if(BQCountDL>=6)
								{
									BQDL ++;

									//MTR异常数据记录,质差
									dt2.Rows.Add(dt.Rows[k].ItemArray);
								}
								if(BadSigUL >= 10)
								{
									BadSignalUL++;//统计弱覆盖
								
									//MTR异常数据记录,弱覆盖
									dt2.Rows.Add(dt.Rows[k].ItemArray);
								
								}
								if(BadSigDL >= 10)
								{
									BadSignalDL++;//统计弱覆盖
								
									//MTR异常数据记录,弱覆盖
									dt2.Rows.Add(dt.Rows[k].ItemArray);
								}
					
								#endregion

								BQCountUL = 0;
								BQCountDL = 0;
								BadSigUL = 0;
								BadSigDL = 0;

								// With param 20 the divisor is 40, so a sum of -150 gives -3.75.
								double AvgULRxLevPower = (RxlevelFullULPowerSum + RxlevelSubULPowerSum)/(param*2.0);
								arr.Add(AvgULRxLevPower);
								double AvgDLRxLevPower = (RxlevelFullDLPowerSum + RxlevelSubDLPowerSum)/(param*2.0);
								arr2.Add(AvgDLRxLevPower);
						
								RxlevelFullULPowerSum = 0;
								RxlevelSubULPowerSum = 0;
								RxlevelFullDLPowerSum = 0;
								RxlevelSubDLPowerSum = 0;

								//calculate sd signal
								try
								{
									// After each window one average is appended, and once two
									// exist they are compared and the older one is removed. So
									// each check compares adjacent windows: averages of -80 then
									// -96 differ by 16 and count.
									if(arr.Count>=2)
									{
											
										for(int t = 0;t<arr.Count - 1;t++)
										{
											double ss = (double)arr[t];
											double sr = (double)arr[t+1];
											//MAX PWR UL - MIN PWR UL >15 dB in average of 20 samples
											if(Math.Abs(ss-sr)>15)
											{
												SDSignalUL++;
												//MTR异常数据记录,标怀变化
												dt2.Rows.Add(dt.Rows[k].ItemArray);
											}
										}
										arr.RemoveAt(0);
									}
									if(arr2.Count >= 2)
									{
										for(int z = 0;z< arr2.Count - 1;z++)
										{
											double xx = (double)arr2[z];
											double yy = (double)arr2[z+1];
											//MAX PWR DL - MIN PWR DL >15 dB in average of 20 samples
											if(Math.Abs(xx-yy)>15)
											{
												SDSignalDL++;
												//MTR异常数据记录,标怀变化
												dt2.Rows.Add(dt.Rows[k].ItemArray);
											}
										}
										arr2.RemoveAt(0);
									}
								}
								catch(Exception e)	
								{
									string str = e.Message;
									return;
								}
							}
							else if(measurements == j && j % param >0)
							{
								int yu = j % param;
								double am;
								double pm;
								if(Convert.ToInt16(yu*0.3)<1)
									am=1;
								else
									am=yu*0.3;
								if(Convert.ToInt16(yu*0.5)<1)
									pm=1;
								else
									pm=yu*0.5;

								// When the scaled threshold was forced to 1 (for example yu = 1),
								// the am != 1 test stops the window from being flagged at all. No
								// level average is taken for a partial window.
								if(BQCountUL >= am && am!=1)
								{
									BQUL ++;

									//MTR异常数据记录,质差
									dt2.Rows.Add(dt.Rows[k].ItemArray);
								}
								if(BQCountDL >= am && am!=1)
								{
									BQDL ++;

									//MTR异常数据记录,质差
									dt2.Rows.Add(dt.Rows[k].ItemArray);
								}
								if(BadSigUL >= pm && pm!=1)
								{
									BadSignalUL++;

									//MTR异常数据记录,弱覆盖
									dt2.Rows.Add(dt.Rows[k].ItemArray);
								}
								if(BadSigDL >= pm && pm!=1)
								{
									BadSignalDL++;

									//MTR异常数据记录,弱覆盖
									dt2.Rows.Add(dt.Rows[k].ItemArray);
								}
								BQCountUL = 0;
								BQCountDL = 0;
								BadSigUL = 0;
								BadSigDL = 0;
							}
						}
						else
						{
							BQCountUL = 0;
							BQCountDL = 0;
							BadSigUL = 0;
							BadSigDL = 0;
							SDSignalUL = 0;
							SDSignalDL = 0;
						}
						RxLFlUL = 0;
						RxLSbUL = 0;
						RxLFlDL = 0;
						RxLSbDL = 0;
						RxQFlUL = 0;
						RxQSbUL = 0;
						RxQFlDL = 0;
						RxQSbDL = 0;
						DcTxDL = 0;
						DcTxUL = 0;

						TA = 0;

					}

					// The code is the number inside the first bracket pair: "[15]abc" gives 15.
					// Convert.ToInt32 throws on non-numeric text, and nothing here catches it.
					string eventStr = dt.Rows[k]["Event"].ToString();
					string causeStr = dt.Rows[k]["Cause"]==System.DBNull.Value? "" : dt.Rows[k]["Cause"].ToString();

					int startIndex = eventStr.IndexOf("[");
					int endIndex = eventStr.IndexOf("]");

					if( startIndex!=-1 && endIndex!=-1)
					{
						
						int eventCode = Convert.ToInt32(eventStr.Substring(startIndex+1,endIndex - startIndex -1));
						eventStr = eventStr.Substring(endIndex+1,eventStr.Length - endIndex -1);
						//切换
						if(IsHandoverEvent(eventCode))
							dt2.Rows.Add(dt.Rows[k].ItemArray);
						//掉话
						int causeCode = -1;
						startIndex = causeStr.IndexOf("[");
						endIndex = causeStr.IndexOf("]");

						if( startIndex!=-1 && endIndex!=-1)
						{

							 causeCode = Convert.ToInt32(causeStr.Substring(startIndex+1,endIndex - startIndex -1));
							 causeStr = causeStr.Substring(endIndex+1,causeStr.Length - endIndex -1);
							if(IsDropCall(eventCode,causeCode))
								dt2.Rows.Add(dt.Rows[k].ItemArray);
						}
					}					
					#endregion

				}
			}


			// The grid is filled only when at least one row was flagged; otherwise the user gets a
			// message.
			if(dt2!=null && dt2.Rows.Count>0)
				gridControl1.InitControl(dt2);
			else
				MessageBox.Show("未找到于该任务明匹配的MTR文件！","提示",MessageBoxButtons.OK,MessageBoxIcon.Information);


		}

		/// <summary>
		/// 根据掉话类型判断是否为掉话
		/// </summary>
		/// <param name="eventCode">事件类型</param>
		/// <param name="CauseCode">掉话类型</param>
		/// <returns></returns>
		public static bool IsDropCall(int eventCode,int CauseCode)
		{
			bool isDC = false;


			if(eventCode==15 || eventCode==17 || eventCode==18 || eventCode==20 || eventCode == 24)
			{
				isDC = true;
			}
			else if(((eventCode==12 || eventCode==13 || eventCode==21) && (CauseCode<9 || CauseCode>13))
				||(eventCode==14 && CauseCode!=0)
				||( eventCode == 16 && (CauseCode==1 || CauseCode==3 || CauseCode==4 ||CauseCode==5 || CauseCode==6 || CauseCode==7))
				||( eventCode == 22 && (CauseCode==1 || CauseCode==2 || CauseCode==3 || CauseCode==4 )))
				isDC = true;

			return isDC;
		}

		/// <summary>
		/// 根据事件类型 判断是否为切换
		/// </summary>
		/// <param name="eventCode">事件类型</param>
		/// <returns></returns>
		public static bool IsHandoverEvent(int eventCode)
		{
			bool isHO = false;
			// Only event codes 4, 8, 44 and 48 count as handovers.
			if(eventCode==4 || eventCode == 8 || eventCode == 44  || eventCode ==48 )
				isHO = true;

			return isHO;
		}

		/// <summary>
		/// Runs a parameterised query for one MTR_ID. A null taskid is sent as DBNull, which SQL
		/// '=' matches to no row. The using block closes the connection, and any error is shown in
		/// a message box.
		/// </summary>
		public DataTable Getdata(string taskid)
		{
			DataTable dt = new DataTable();
			string strSql = "select "
				+"[RecordType],[Date],[Time],[Event],[Cause],[SubChannelNoServing],[TimeslotServing],[HoppingServing],[TSCServing],[ARFCNServing],[MAIOServing],[HSNServing],[MultislotAllocationServing],[SpeechversionTarget],[SubChannelNoTarget],"
				+"[TimeslotTarget],[HoppingTarget],[TSCTarget],[ARFCNTarget],[MAIOTarget],[HSNTarget],[MultislotAllocationtargetcell],[cellpointerServing],[cellpointerTarget],[MSrevisionlevel],[MScapability] "
				+"  ,[ChannelType],[TimeSlotNumber],[RXlevelfullUp],[DTXDown],[RXlevelSubUp],[BSpowerlevel],[RXQualfullUp],[RXQualsubUp],"
				+"[TA],[MSpowerlevel],[SQI],[DTXUp],[RXlevelfullDown],[RXqualfullDown],[RXqualsubDown],[RXlevelsubDown],[locating],[PathLossRXLEVFULL],"
				+"[PathLossRXLEVsub],[CellpointerNCell1],[BCCHNCell1],[NCCNCell1],[BCCNCell1],[RXlevelNCell1],[RankingvalueNCell1],[CellpointerNCell2],"
				+"[BCCHNCell2],[NCCNCell2],[BCCNCell2],[RXlevelNCell2],[RankingvalueNCell2],[CellpointerNCell3],[BCCHNCell3],[NCCNCell3],[BCCNCell3],"
				+"[RXlevelNCell3],[RankingvalueNCell3],[CellpointerNCell4],[BCCHNCell4],[NCCNCell4],[BCCNCell4],[RXlevelNCell4],[RankingvalueNCell4],"
				+"[CellpointerNCell5],[BCCHNCell5],[NCCNCell5],[BCCNCell5],[RXlevelNCell5],[RankingvalueNCell5],[CellpointerNCell6],[BCCHNCell6],[NCCNCell6],"
				+"[BCCNCell6],[RXlevelNCell6],[RankingvalueNCell6] from MTR_DATA where MTR_ID = @taskid";

			SqlConnection conn;
			try
			{
				conn = (SqlConnection)DBProvider.Get().GetConnection();
				using(conn)
				{
					SqlDataAdapter sda = new SqlDataAdapter(strSql,conn);
					sda.SelectCommand.Parameters.AddWithValue("@taskid",(object)taskid ?? System.DBNull.Value);
					sda.Fill(dt);
					if(dt == null || dt.Rows.Count == 0)
						MessageBox.Show("没有符合条件的数据！","提示",MessageBoxButtons.OK,MessageBoxIcon.Information);
				}
			}
			catch(Exception e)
			{
				string str = e.Message;
				MessageBox.Show(str,"提示",MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
			return dt;
		}
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released when called with disposing true; the base class
			// handles the rest of the form.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.panel1 = new System.Windows.Forms.Panel();
            this.gridControl1 = new PELNOTEC.ENoss.UILibrary.GridControl();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gridControl1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(576, 326);
            this.panel1.TabIndex = 0;
            // 
            // gridControl1
            // 
            this.gridControl1.DisplayGroupBox = true;
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.ShowCheckBox = false;
            this.gridControl1.Size = new System.Drawing.Size(576, 326);
            this.gridControl1.TabIndex = 0;
            // 
            // MTRErrorResult
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(576, 326);
            this.Controls.Add(this.panel1);
            this.Name = "MTRErrorResult";
            this.Text = "问题数据";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

	}
}
