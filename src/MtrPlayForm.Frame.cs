/*
 * Redraws the measurement-playback form for the frame picked on the hsbProgress scroll bar. The
 * handler maps the scroll value to a row of the table dt and fills neighbour-cell signal bars,
 * date and time, serving-cell details, hopping, level and quality labels with their colors, and
 * neighbour-cell labels from that row. An empty column is usually filled from the nearest earlier
 * or later row that holds a value. The search direction differs by column, and most searches stop
 * at the first row not holding DBNull. Playback state in isplaying, blHandover and the handover
 * index arrays decides how the serving cell is found. When not playing, it also re-centres the
 * chart on the cursor and selects the matching entry in lstboxReason.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Mitavel.Utils;
using Steema.TeeChart;

namespace Mitavel.Zenderel.PMR
{
	public partial class MtrPlayForm : System.Windows.Forms.Form
	{
		#region Methods of Controlling Player
		/// <summary>
		/// Runs on every scroll-value change, both while playing and when the user drags the bar.
		/// Labels it does not assign this time keep their text from the previous frame, so what is
		/// shown can depend on the frames visited before.
		/// </summary>
		private void hsbProgress_ValueChanged(object sender, System.EventArgs e)
		{
			
			// Moving the chart cursor and refreshing come before the guards, so the cursor still
			// tracks the bar when the handler returns early.
			logger.Info(string.Format("显示帧对应的信息,帧号码为{0}",hsbProgress.Value));
			cursortoolPlaying.XValue = hsbProgress.Value;
			tchartMTRPlaying.Refresh();
			// The handler stops after the cursor update when lstboxReason has no items, when the
			// field i is 0, or when the scroll value is above lMesurement. Only scroll values up
			// to lMesurement are used to index chageValue and read table rows.
			if(lstboxReason.Items.Count == 0)
				return;
			if(i==0)
				return;
			if(hsbProgress.Value > lMesurement)
				return;

			// The scroll value is a measurement number; chageValue maps it to its table row.
			int position = chageValue[hsbProgress.Value];

			// Adding 110 shifts a neighbour level so that -110 lands on 0; for example -75 becomes
			// 35. The shifted value must lie within the bar's Minimum..Maximum, which WinForms
			// enforces by throwing on assignment.
			if (dt.Rows[position]["RXlevelNCell1"]!=null && dt.Rows[position]["RXlevelNCell1"]!=System.DBNull.Value)
				progressBar1.Value = Convert.ToInt32(dt.Rows[position]["RXlevelNCell1"])+110;
			else
			{
				// With no value in the current row, the nearest earlier row that holds one is
				// used. If no earlier row has it, the bar keeps the value shown for the previous
				// frame.
				for(int index = position - 1; index>= 0; index--)
					if(dt.Rows[index]["RXlevelNCell1"]!=System.DBNull.Value)
					{
						progressBar1.Value = Convert.ToInt32(dt.Rows[index]["RXlevelNCell1"])+110;
						break;
					}
			}
			
			// Neighbour 2 follows the same current-row-then-backward rule as neighbour 1.
			if (dt.Rows[position]["RXlevelNCell2"]!=null && dt.Rows[position]["RXlevelNCell2"]!=System.DBNull.Value)
				progressBar2.Value = Convert.ToInt32(dt.Rows[position]["RXlevelNCell2"])+110;
			else
			{
				for(int index = position - 1; index>= 0; index--)
					if(dt.Rows[index]["RXlevelNCell2"]!=System.DBNull.Value)
					{
						progressBar2.Value = Convert.ToInt32(dt.Rows[index]["RXlevelNCell2"])+110;
						break;
					}
			}

			// Neighbour 3, same rule.
			if (dt.Rows[position]["RXlevelNCell3"]!=null && dt.Rows[position]["RXlevelNCell3"]!=System.DBNull.Value)
				progressBar3.Value = Convert.ToInt32(dt.Rows[position]["RXlevelNCell3"])+110;
			else
			{
				for(int index = position - 1; index>= 0; index--)
					if(dt.Rows[index]["RXlevelNCell3"]!=System.DBNull.Value)
					{
						progressBar3.Value = Convert.ToInt32(dt.Rows[index]["RXlevelNCell3"])+110;
						break;
					}
			}

			// Neighbour 4, same rule.
			if (dt.Rows[position]["RXlevelNCell4"]!=null && dt.Rows[position]["RXlevelNCell4"]!=System.DBNull.Value)
				progressBar4.Value = Convert.ToInt32(dt.Rows[position]["RXlevelNCell4"])+110;
			else
			{
				for(int index = position - 1; index>= 0; index--)
					if(dt.Rows[index]["RXlevelNCell4"]!=System.DBNull.Value)
					{
						progressBar4.Value = Convert.ToInt32(dt.Rows[index]["RXlevelNCell4"])+110;
						break;
					}
			}
			
			// Neighbour 5, same rule.
			if (dt.Rows[position]["RXlevelNCell5"]!=null && dt.Rows[position]["RXlevelNCell5"]!=System.DBNull.Value)
				progressBar5.Value = Convert.ToInt32(dt.Rows[position]["RXlevelNCell5"])+110;
			else
			{
				for(int index = position - 1; index>= 0; index--)
					if(dt.Rows[index]["RXlevelNCell5"]!=System.DBNull.Value)
					{
						progressBar5.Value = Convert.ToInt32(dt.Rows[index]["RXlevelNCell5"])+110;
						break;
					}
			}
			
			// Neighbour 6, same rule.
			if (dt.Rows[position]["RXlevelNCell6"]!=null && dt.Rows[position]["RXlevelNCell6"]!=System.DBNull.Value)
				progressBar6.Value = Convert.ToInt32(dt.Rows[position]["RXlevelNCell6"])+110;
			else
			{
				for(int index = position - 1; index>= 0; index--)
					if(dt.Rows[index]["RXlevelNCell6"]!=System.DBNull.Value)
					{
						progressBar6.Value = Convert.ToInt32(dt.Rows[index]["RXlevelNCell6"])+110;
						break;
					}
			}

			// ToString on a DBNull cell gives an empty string, so a missing date or time arrives
			// here as "".
			string strDate = dt.Rows[position]["Date"].ToString().Trim();
			string strTimes = dt.Rows[position]["Time"].ToString().Trim();
			if(strDate == null || strDate == string.Empty)
			{
				// The backward search takes the first row whose Date is not DBNull and reads Time
				// from that same row, so date and time always come as a pair.
				for(int index= position-1;index>=0;index--)
				{
					if(dt.Rows[index]["Date"] != System.DBNull.Value)
					{
						strDate = dt.Rows[index]["Date"].ToString().Trim();
						strTimes = dt.Rows[index]["Time"].ToString().Trim();
						break;
					}
				}
			}

			if(strDate == null || strDate == string.Empty)
			{
				// Searching forward happens only when nothing earlier supplied a date. If neither
				// direction finds one, strDate stays empty and the label is cleared.
				for(int index=position+1;index< dt.Rows.Count;index++)
				{
					if(dt.Rows[index]["Date"] != System.DBNull.Value &&
						dt.Rows[index]["Date"] != System.DBNull.Value)
					{
						strDate = dt.Rows[index]["Date"].ToString().Trim();
						strTimes = dt.Rows[index]["Time"].ToString().Trim();
						break;
					}
				}
			}
			// The first six characters are read as two-digit year, month and day. The year gets a
			// "20" prefix, and leading zeros are stripped from month and day. Shorter text is
			// shown unchanged.
			if(strDate.Length >=6)
			{
				lblDateVal.Text = "20" + strDate.Substring(0,2) + "年" + strDate.Substring(2,2).TrimStart('0') + "月" + strDate.Substring(4,2).TrimStart('0') + "日";
			}
			else
				lblDateVal.Text = strDate;

			logger.Debug(string.Format("{0}={1}",lblDate.Text,lblDateVal.Text));
			
			// The first eight characters are grouped in pairs, so "12345678" is shown as
			// "12:34:56(78)". Shorter text is shown as stored.
			if(strTimes.Trim().Length >=8)
			{
				lblTimeVal.Text = strTimes.Substring(0,2) + ":" + strTimes.Substring(2,2) + ":" + strTimes.Substring(4,2)+"("+strTimes.Substring(6,2)+")";
			}
			else
				lblTimeVal.Text = strTimes;

			// The serving cell is looked up through chageValue on the scroll value, like position.
			int di = chageValue[hsbProgress.Value];
			// While playing, the serving cell is taken from the row only on calls after blHandover
			// has been set. An ID that is empty or starts with "I-" or "E-" leaves the label's
			// previous text in place.
			if(isplaying)
			{
				if(blHandover)
				{
					lblSCellVal.Text = dt.Rows[di]["ServingCellID"].ToString().Trim()=="" ? lblSCellVal.Text : (dt.Rows[di]["ServingCellID"].ToString().Trim().StartsWith("I-") ? this.lblSCellVal.Text : dt.Rows[di]["ServingCellID"].ToString().Trim().StartsWith("E-")? lblSCellVal.Text:dt.Rows[di]["ServingCellID"].ToString().Trim());
					// BSIC is always taken from row di here, even when the serving-cell label kept
					// its old text.
					lblBSICValue.Text       = dt.Rows[di]["BSIC"].ToString().Trim();
					if(lblSCellVal.Text == null || lblSCellVal.Text == string.Empty)
					{
						// If the label is still empty, later rows are scanned for the first
						// non-empty ServingCellID. A prefixed ID found there still ends the scan
						// and leaves the label as it was, while BSIC comes from that row.
						for(int index = di+1;index<dt.Rows.Count;index++)
						{
							if(dt.Rows[index]["ServingCellID"].ToString().Trim() != null &&
								dt.Rows[index]["ServingCellID"].ToString().Trim() != "")
							{
								lblSCellVal.Text = dt.Rows[index]["ServingCellID"].ToString().Trim().StartsWith("I-") ? lblSCellVal.Text : dt.Rows[index]["ServingCellID"].ToString().Trim().StartsWith("E-")?lblSCellVal.Text:dt.Rows[index]["ServingCellID"].ToString().Trim();
								lblBSICValue.Text = dt.Rows[index]["BSIC"].ToString().Trim();
								break;
							}
						}
					}
				}
				// Setting the flag after the block means the first playing call with blHandover
				// false skips the serving-cell update and only arms it for the next call.
				blHandover = true;
			}
			if(!isplaying)
			{
				// When not playing, the current row's raw ID is shown, including "I-" and "E-"
				// values.
				lblSCellVal.Text = dt.Rows[di]["ServingCellID"].ToString().Trim();
			
				// intHandover is read at i and i+1 for every i from 0 to inHandover, so it must
				// hold at least inHandover+2 entries. Consecutive entries bound segments of rows.
				for(int i=0;i<=inHandover;i++)
				{
					// Only a row strictly inside a segment is matched; a di equal to either
					// boundary matches no segment.
					if(di > intHandover[i] && di < intHandover[i+1])
					{
						// The scan starts two rows after the segment's opening boundary and runs
						// only while the label is empty. A prefixed ID is written as "" so the
						// scan continues, and BSIC is overwritten by each row it accepts until a
						// plain ID is found.
						for(int index= intHandover[i]+2;index<intHandover[i+1];index++)
						{
							if(dt.Rows[index]["ServingCellID"] != System.DBNull.Value && 
								lblSCellVal.Text == "" &&
								dt.Rows[index]["ServingCellID"].ToString().Trim() != null &&
								dt.Rows[index]["ServingCellID"].ToString().Trim() != "")
							{
								lblSCellVal.Text = this.dt.Rows[index]["ServingCellID"].ToString().Trim().StartsWith("I-") ? "" : dt.Rows[index]["ServingCellID"].ToString().Trim().StartsWith("E-")?"":dt.Rows[index]["ServingCellID"].ToString().Trim();
								lblBSICValue.Text       = dt.Rows[index]["BSIC"].ToString().Trim();
								if(lblSCellVal.Text!="")
                                    break;								
							}
						}
					}	
				}

			}

			// Sub-channel, TSC, timeslot, ARFCN, revision, capability, MAIO and TA follow one
			// pattern. The current row is shown, and if that is empty the nearest earlier
			// non-DBNull row is used. Apart from TA, the current value is not trimmed, so
			// whitespace-only text does not start a search, while borrowed values are trimmed.
			SubChannelNoServingval.Text = dt.Rows[position]["SubChannelNoServing"].ToString();
			if(SubChannelNoServingval.Text == null || SubChannelNoServingval.Text == string.Empty)
			{
				for(int i=position-1; i>=0;i--)
				{
					if(dt.Rows[i]["SubChannelNoServing"] != System.DBNull.Value)
					{
						SubChannelNoServingval.Text = dt.Rows[i]["SubChannelNoServing"].ToString().Trim();
						break;
					}
				}
			}
			
			lblTSCServingval.Text =  dt.Rows[position]["TSCServing"].ToString();
			if(lblTSCServingval.Text == null || lblTSCServingval.Text == string.Empty)
			{
				for(int i=position-1; i>=0;i--)
				{
					if(dt.Rows[i]["TSCServing"] != System.DBNull.Value)
					{
                        lblTSCServingval.Text =  dt.Rows[i]["TSCServing"].ToString().Trim();
						break;
					}
				}
			}		

			
			lblTNVal.Text = dt.Rows[position]["TimeSlotServing"].ToString();
			if(lblTNVal.Text == null || lblTNVal.Text == string.Empty)
			{
				for(int i=position-1; i>=0;i--)
				{
					if(dt.Rows[i]["TimeSlotServing"] != System.DBNull.Value)
					{
						lblTNVal.Text =  dt.Rows[i]["TimeSlotServing"].ToString().Trim();
						break;
					}
				}
			}	

			lblARFCNServingval.Text = dt.Rows[position]["ARFCNServing"].ToString();
			if(lblARFCNServingval.Text == null || lblARFCNServingval.Text == string.Empty)
			{
				for(int i=position-1; i>=0;i--)
				{
					if(dt.Rows[i]["ARFCNServing"] != System.DBNull.Value)
					{
						lblARFCNServingval.Text =  dt.Rows[i]["ARFCNServing"].ToString().Trim();
						break;
					}
				}
			}		

			lblMSrevisionlevelval.Text = dt.Rows[position]["MSrevisionlevel"].ToString();
			if(lblMSrevisionlevelval.Text == null || lblMSrevisionlevelval.Text == string.Empty)
			{
				for(int i=position-1; i>=0;i--)
				{
					if(dt.Rows[i]["MSrevisionlevel"] != System.DBNull.Value)
					{
						lblMSrevisionlevelval.Text =  dt.Rows[i]["MSrevisionlevel"].ToString().Trim();
						break;
					}
				}
			}	
			
			
			lblMScapabilityval.Text = dt.Rows[position]["MScapability"].ToString();
			if(lblMScapabilityval.Text == null || lblMScapabilityval.Text == string.Empty)
			{
				for(int i=position-1; i>=0;i--)
				{
					if(dt.Rows[i]["MScapability"] != System.DBNull.Value)
					{
						lblMScapabilityval.Text =  dt.Rows[i]["MScapability"].ToString().Trim();
						break;
					}
				}
			}	

			lblMAIOServingval.Text = dt.Rows[position]["MAIOServing"].ToString();
		
			if(lblMAIOServingval.Text == null || lblMAIOServingval.Text == string.Empty)
			{
				for(int i=position-1; i>=0;i--)
				{
					if(dt.Rows[i]["MAIOServing"] != System.DBNull.Value)
					{
						lblMAIOServingval.Text =  dt.Rows[i]["MAIOServing"].ToString().Trim();
						break;
					}
				}
			}	

			// TA is trimmed before the empty check, unlike the labels above it.
			lblTAVal.Text = dt.Rows[position]["TA"].ToString().Trim();
			if(lblTAVal.Text == null || lblTAVal.Text == string.Empty)
			{
				for(int i=position-1; i>=0;i--)
				{
					if(dt.Rows[i]["TA"] != System.DBNull.Value)
					{
						lblTAVal.Text =  dt.Rows[i]["TA"].ToString().Trim();
						break;
					}
				}
			}		

			// HSN and ARFCN start from the current row and are replaced only when the hopping flag
			// must be borrowed from another row.
			lbHopVal.Text = dt.Rows[position]["HoppingServing"].ToString();
			string strHsn = dt.Rows[position]["HSNServing"].ToString();
			string strArfcn =  dt.Rows[position]["ARFCNServing"].ToString();
			// hop keeps the current row's ARFCN text. A borrowed ARFCN is used only when that text
			// is "0"; otherwise strArfcn becomes "not valid". For example, an empty current ARFCN
			// gives "not valid".
			string hop = dt.Rows[position]["ARFCNServing"].ToString();

			// A borrowed value is "ON" only where the found row stores "ON", else "OFF". The current
			// row's raw text is shown unchanged, so only "ON" or "OFF" text reaches the branches
			// below.
			if(lbHopVal.Text == null || lbHopVal.Text == string.Empty)
			{
				for(int i=position-1; i>=0;i--)
				{
					if(dt.Rows[i]["HoppingServing"] != System.DBNull.Value && dt.Rows[i]["HoppingServing"] != null )
					{
						lbHopVal.Text =  dt.Rows[i]["HoppingServing"].ToString().Trim() == "ON"?"ON":"OFF";
						strHsn = dt.Rows[i]["HSNServing"].ToString();
					
						if(hop == "0")
							strArfcn =  dt.Rows[i]["ARFCNServing"].ToString();
						else
							strArfcn = "not valid";
						break;
					}
				}
			}

			// If no earlier row has a flag, later rows are searched with the same ON/OFF
			// normalising and ARFCN rule.
			if(lbHopVal.Text == null || lbHopVal.Text == string.Empty)
			{
				for(int i=position+1; i < dt.Rows.Count ;i++)
				{
					if(dt.Rows[i]["HoppingServing"] != System.DBNull.Value)
					{
						lbHopVal.Text =  dt.Rows[i]["HoppingServing"].ToString().Trim() == "ON"?"ON":"OFF";
						strHsn = dt.Rows[i]["HSNServing"].ToString();
					
						if(hop == "0")
							strArfcn =  dt.Rows[i]["ARFCNServing"].ToString();
						else
							strArfcn = "not valid";
						break;
					}
				}
			}

			// Hopping on shows the HSN in place of the ARFCN and clears both multislot labels.
			// Flag text that is neither "ON" nor "OFF" runs neither branch, so these labels keep
			// their earlier text.
			if(lbHopVal.Text.Equals("ON"))
			{
				lblARFCN.Text = "HSN:";
				lblARFCNVal.Text = strHsn;
				lblMultislotAllocationServingval.Text = "";
				lblMultitwo.Text = "";
			}
			else if(lbHopVal.Text.Equals("OFF"))
			{
				lblARFCN.Text = "ARFCN:";
				lblARFCNVal.Text = strArfcn;
				// lblMultitwo is not reset here, so when the current row supplies the allocation,
				// the second label keeps its text from an earlier frame.
				lblMultislotAllocationServingval.Text = dt.Rows[position]["MultislotAllocationtargetcell"].ToString();
				if(lblMultislotAllocationServingval.Text == null || lblMultislotAllocationServingval.Text == string.Empty)
				{
					for(int i=position-1; i>=0;i--)
					{
						// Rows holding sixteen zeros are skipped during the backward search.
						if(dt.Rows[i]["MultislotAllocationtargetcell"]!= System.DBNull.Value &&
							dt.Rows[i]["MultislotAllocationtargetcell"].ToString().Trim() != "0000000000000000")
						{
							string strMtcption = dt.Rows[i]["MultislotAllocationtargetcell"].ToString().Trim();
							// A 16-character value is split across two labels, with the first
							// eight characters in the first and the last eight in lblMultitwo. A
							// found value of any other length still ends the search, leaving the
							// first label empty.
							if(strMtcption.Trim().Length == 16)
							{
								lblMultislotAllocationServingval.Text =  strMtcption.Substring(0,8);
								lblMultitwo.Text = strMtcption.Substring(8,8);
							}
							break;
						}
					}
				}	
			}

			// Path loss, SQI, DTX flags and power levels are the reverse of the block above: an
			// empty current value is filled from the nearest later non-DBNull row.
			lblPathLossRxLFullval.Text = dt.Rows[position]["PathLossRXLEVFULL"].ToString().Trim(); 
			if(lblPathLossRxLFullval.Text == null || lblPathLossRxLFullval.Text == string.Empty)
			{
				for(int i=position+1; i < dt.Rows.Count ;i++)
				{
					if(dt.Rows[i]["PathLossRXLEVFULL"]!= System.DBNull.Value)
					{
						lblPathLossRxLFullval.Text =  dt.Rows[i]["PathLossRXLEVFULL"].ToString().Trim();
						break;
					}
				}
			}	

			lblPathLossRxLSUBval.Text = dt.Rows[position]["PathLossRXLEVsub"].ToString().Trim();
			if(lblPathLossRxLSUBval.Text == null || lblPathLossRxLSUBval.Text == string.Empty)
			{
				for(int i=position+1; i < dt.Rows.Count ;i++)
				{
					if(dt.Rows[i]["PathLossRXLEVsub"]!= System.DBNull.Value)
					{
						lblPathLossRxLSUBval.Text =  dt.Rows[i]["PathLossRXLEVsub"].ToString().Trim();
						break;
					}
				}
			}	
			
			lblSQIval.Text = dt.Rows[position]["SQI"].ToString().Trim(); 
			if(lblSQIval.Text == null || lblSQIval.Text == string.Empty)
			{
				for(int i=position+1; i < dt.Rows.Count ;i++)
				{
					if(dt.Rows[i]["SQI"]!= System.DBNull.Value)
					{
						lblSQIval.Text =  dt.Rows[i]["SQI"].ToString().Trim();
						break;
					}
				}
			}	

			lblDTXUpval.Text = dt.Rows[position]["DTXUp"].ToString().Trim(); 
			if(lblDTXUpval.Text == null || lblDTXUpval.Text == string.Empty)
			{
				for(int i=position+1; i < dt.Rows.Count ;i++)
				{
					if(dt.Rows[i]["DTXUp"]!= System.DBNull.Value)
					{
						lblDTXUpval.Text =  dt.Rows[i]["DTXUp"].ToString().Trim();
						break;
					}
				}
			}	

			lblDTXDownval.Text = dt.Rows[position]["DTXDown"].ToString().Trim(); 
			if(lblDTXDownval.Text == null || lblDTXDownval.Text == string.Empty)
			{
				for(int i=position+1; i < dt.Rows.Count ;i++)
				{
					if(dt.Rows[i]["DTXDown"]!= System.DBNull.Value)
					{
						lblDTXDownval.Text =  dt.Rows[i]["DTXDown"].ToString().Trim();
						break;
					}
				}
			}	

			// The current row's DTX flags, not the possibly borrowed label text, decide which of
			// the full or sub labels are updated. "OFF" updates full values and "ON" updates sub
			// values. Labels on the other side keep their previous text.
			if(dt.Rows[position]["DTXDown"].ToString().Trim() == "OFF")
			{
				lblRxLevFDLVal.Text = dt.Rows[position]["RXlevelfullDown"].ToString();
				lblRxQualFDLVal.Text = dt.Rows[position]["RXqualfullDown"].ToString();
			}
			if(dt.Rows[position]["DTXDown"].ToString().Trim() == "ON")
			{
				lblRxLevSubDL.Text = dt.Rows[position]["RXlevelsubDown"].ToString();
				lblRxQualSubDL.Text = dt.Rows[position]["RXqualsubDown"].ToString();
			}
			if(dt.Rows[position]["DTXUp"].ToString().Trim() == "OFF")
			{
				lblRxLevFULVal.Text = dt.Rows[position]["RXlevelfullUp"].ToString();
				lblRxQualFULVal.Text = dt.Rows[position]["RXQualfullUp"].ToString();
			}
			if(dt.Rows[position]["DTXUp"].ToString().Trim() == "ON")
			{
				lblRxLevSubUL.Text = dt.Rows[position]["RXlevelSubUp"].ToString();
				lblRxQualSubUL.Text = dt.Rows[position]["RXQualsubUp"].ToString();
			}
			
			// Borrowed full levels are colored as they are filled. Above -80 is green, between -90
			// and -80 is yellow, and below -90 is red. Exactly -80 or -90 matches no case, so the
			// previous color stays; for example, -85 turns yellow.
			if(lblRxLevFDLVal.Text == null || lblRxLevFDLVal.Text == string.Empty)
			{
				for(int i=position+1; i < dt.Rows.Count ;i++)
				{
					if(dt.Rows[i]["RXlevelfullDown"]!= System.DBNull.Value && dt.Rows[i]["RXlevelfullDown"] != null)
					{
						lblRxLevFDLVal.Text =  dt.Rows[i]["RXlevelfullDown"].ToString().Trim();
						if(Convert.ToInt32(dt.Rows[i]["RXlevelfullDown"]) > -80)
							this.lblRxLevFDLVal.BackColor = System.Drawing.Color.Green;
						else if(Convert.ToInt32(dt.Rows[i]["RXlevelfullDown"]) < -80 &&Convert.ToInt32(dt.Rows[i]["RXlevelfullDown"]) >-90)
							this.lblRxLevFDLVal.BackColor = System.Drawing.Color.Yellow;
						else if(Convert.ToInt32(dt.Rows[i]["RXlevelfullDown"]) <-90)
							this.lblRxLevFDLVal.BackColor = System.Drawing.Color.Red;
						break;
					}
				}
			}	

			// Same fill and coloring for the uplink full level.
			if(lblRxLevFULVal.Text == null || lblRxLevFULVal.Text == string.Empty)
			{
				for(int i=position+1; i < dt.Rows.Count ;i++)
				{
					if(dt.Rows[i]["RXlevelfullUp"]!= System.DBNull.Value && dt.Rows[i]["RXlevelfullUp"] != null)
					{
						lblRxLevFULVal.Text =  dt.Rows[i]["RXlevelfullUp"].ToString().Trim();
						if(Convert.ToInt32(dt.Rows[i]["RXlevelfullUp"]) > -80)
							this.lblRxLevFULVal.BackColor = System.Drawing.Color.Green;
						else if(Convert.ToInt32(dt.Rows[i]["RXlevelfullUp"]) < -80 &&Convert.ToInt32(dt.Rows[i]["RXlevelfullUp"]) >-90)
							this.lblRxLevFULVal.BackColor = System.Drawing.Color.Yellow;
						else if(Convert.ToInt32(dt.Rows[i]["RXlevelfullUp"]) <-90)
							this.lblRxLevFULVal.BackColor = System.Drawing.Color.Red;
						break;
					}
				}
			}	
			// Quality colors: 3 or less is green, 4 or 5 is yellow, and 6 or 7 is OrangeRed for
			// this borrowed downlink value but Red everywhere else. Any value above 7 leaves the
			// color unchanged.
			if(lblRxQualFDLVal.Text == null || lblRxQualFDLVal.Text == string.Empty)
			{
				for(int i=position+1; i < dt.Rows.Count ;i++)
				{
					if(dt.Rows[i]["RXqualfullDown"]!= System.DBNull.Value && dt.Rows[i]["RXqualfullDown"] != null)
					{
						lblRxQualFDLVal.Text =  dt.Rows[i]["RXqualfullDown"].ToString().Trim();
						if(Convert.ToInt32(dt.Rows[i]["RXqualfullDown"]) <= 3)
							this.lblRxQualFDLVal.BackColor = System.Drawing.Color.Green;
						else if(Convert.ToInt32(dt.Rows[i]["RXqualfullDown"]) == 4 || Convert.ToInt32(dt.Rows[i]["RXqualfullDown"]) == 5)
							this.lblRxQualFDLVal.BackColor = System.Drawing.Color.Yellow;
						else if(Convert.ToInt32(dt.Rows[i]["RXqualfullDown"]) == 6 || Convert.ToInt32(dt.Rows[i]["RXqualfullDown"]) == 7)
							this.lblRxQualFDLVal.BackColor = System.Drawing.Color.OrangeRed;
						break;
					}
				}
			}	
			// Same fill and coloring for the uplink full quality, using Red.
			if(lblRxQualFULVal.Text == null || lblRxQualFULVal.Text == string.Empty)
			{
				for(int i=position+1; i < dt.Rows.Count ;i++)
				{
					if(dt.Rows[i]["RXQualfullUp"]!= System.DBNull.Value && dt.Rows[i]["RXQualfullUp"] != null)
					{
						lblRxQualFULVal.Text =  dt.Rows[i]["RXQualfullUp"].ToString().Trim();
						if(Convert.ToInt32(dt.Rows[i]["RXQualfullUp"]) <= 3)
							this.lblRxQualFULVal.BackColor = System.Drawing.Color.Green;
						else if(Convert.ToInt32(dt.Rows[i]["RXQualfullUp"]) == 4 || Convert.ToInt32(dt.Rows[i]["RXQualfullUp"]) == 5)
							this.lblRxQualFULVal.BackColor = System.Drawing.Color.Yellow;
						else if(Convert.ToInt32(dt.Rows[i]["RXQualfullUp"]) == 6 || Convert.ToInt32(dt.Rows[i]["RXQualfullUp"]) == 7)
							this.lblRxQualFULVal.BackColor = System.Drawing.Color.Red;
						break;
					}
				}
			}	
			//当前ULRxLevFull
			if(dt.Rows[position]["RXlevelfullUp"] != System.DBNull.Value && dt.Rows[position]["RXlevelfullUp"] != null)
				if(Convert.ToInt32(dt.Rows[position]["RXlevelfullUp"]) > -80)
					this.lblRxLevFULVal.BackColor = System.Drawing.Color.Green;
				else if(Convert.ToInt32(dt.Rows[position]["RXlevelfullUp"]) < -80 &&Convert.ToInt32(dt.Rows[position]["RXlevelfullUp"]) >-90)
					this.lblRxLevFULVal.BackColor = System.Drawing.Color.Yellow;
				else if(Convert.ToInt32(dt.Rows[position]["RXlevelfullUp"]) <-90)
					this.lblRxLevFULVal.BackColor = System.Drawing.Color.Red;
			//当前DLRxLevFull
			if(dt.Rows[position]["RXlevelfullDown"] != System.DBNull.Value && dt.Rows[position]["RXlevelfullDown"] != null)
				if(Convert.ToInt32(dt.Rows[position]["RXlevelfullDown"]) > -80)
					this.lblRxLevFDLVal.BackColor = System.Drawing.Color.Green;
				else if(Convert.ToInt32(dt.Rows[position]["RXlevelfullDown"]) < -80 &&Convert.ToInt32(dt.Rows[position]["RXlevelfullDown"]) >-90)
					this.lblRxLevFDLVal.BackColor = System.Drawing.Color.Yellow;
				else if(Convert.ToInt32(dt.Rows[position]["RXlevelfullDown"]) <-90)
					this.lblRxLevFDLVal.BackColor = System.Drawing.Color.Red;
			//当前ULRxLevSub
			if(dt.Rows[position]["RXlevelSubUp"] != System.DBNull.Value && dt.Rows[position]["RXlevelSubUp"] != null)
				if(Convert.ToInt32(dt.Rows[position]["RXlevelSubUp"]) > -80)
					this.lblRxLevSubUL.BackColor = System.Drawing.Color.Green;
				else if(Convert.ToInt32(dt.Rows[position]["RXlevelSubUp"]) < -80 &&Convert.ToInt32(dt.Rows[position]["RXlevelSubUp"]) >-90)
					this.lblRxLevSubUL.BackColor = System.Drawing.Color.Yellow;
				else if(Convert.ToInt32(dt.Rows[position]["RXlevelSubUp"]) <-90)
					this.lblRxLevSubUL.BackColor = System.Drawing.Color.Red;
			//当前DLRxLevSub
			if(dt.Rows[position]["RXlevelsubDown"] != System.DBNull.Value && dt.Rows[position]["RXlevelsubDown"] != null)
				if(Convert.ToInt32(dt.Rows[position]["RXlevelsubDown"]) > -80)
					this.lblRxLevSubDL.BackColor = System.Drawing.Color.Green;
				else if(Convert.ToInt32(dt.Rows[position]["RXlevelsubDown"]) < -80 &&Convert.ToInt32(dt.Rows[position]["RXlevelsubDown"]) >-90)
					this.lblRxLevSubDL.BackColor = System.Drawing.Color.Yellow;
				else if(Convert.ToInt32(dt.Rows[position]["RXlevelsubDown"]) <-90)
					this.lblRxLevSubDL.BackColor = System.Drawing.Color.Red;

			//LblRxQualFULVal current
			if(dt.Rows[position]["RXQualfullUp"] != System.DBNull.Value && dt.Rows[position]["RXQualfullUp"] != null)
				if(Convert.ToInt32(dt.Rows[position]["RXQualfullUp"]) <= 3)
					this.lblRxQualFULVal.BackColor = System.Drawing.Color.Green;
				else if(Convert.ToInt32(dt.Rows[position]["RXQualfullUp"]) == 4 || Convert.ToInt32(dt.Rows[position]["RXQualfullUp"]) == 5)
					this.lblRxQualFULVal.BackColor = System.Drawing.Color.Yellow;
				else if(Convert.ToInt32(dt.Rows[position]["RXQualfullUp"]) == 6 || Convert.ToInt32(dt.Rows[position]["RXQualfullUp"]) == 7)
					this.lblRxQualFULVal.BackColor = System.Drawing.Color.Red;
			// The current-row recoloring runs after the forward fills, so a value in the current
			// row overrides a color taken from a borrowed row. Because DTX gating can leave older
			// text in a label, the color may reflect the current row while the text comes from an
			// earlier frame.
			if(dt.Rows[position]["RXqualfullDown"] != System.DBNull.Value && dt.Rows[position]["RXqualfullDown"] != null)
				if(Convert.ToInt32(dt.Rows[position]["RXqualfullDown"]) <= 3)
					this.lblRxQualFDLVal.BackColor = System.Drawing.Color.Green;
				else if(Convert.ToInt32(dt.Rows[position]["RXqualfullDown"]) == 4 || Convert.ToInt32(dt.Rows[position]["RXqualfullDown"]) == 5)
					this.lblRxQualFDLVal.BackColor = System.Drawing.Color.Yellow;
				else if(Convert.ToInt32(dt.Rows[position]["RXqualfullDown"]) == 6 || Convert.ToInt32(dt.Rows[position]["RXqualfullDown"]) == 7)
					this.lblRxQualFDLVal.BackColor = System.Drawing.Color.Red;

			// Sub values get their colors only here, from the current row. When that cell is empty
			// or DBNull, the sub label keeps its previous color.
			if(dt.Rows[position]["RXQualsubUp"] != System.DBNull.Value && dt.Rows[position]["RXQualsubUp"] != null)
				if(Convert.ToInt32(dt.Rows[position]["RXQualsubUp"]) <= 3)
					this.lblRxQualSubUL.BackColor = System.Drawing.Color.Green;
				else if(Convert.ToInt32(dt.Rows[position]["RXQualsubUp"]) == 4 || Convert.ToInt32(dt.Rows[position]["RXQualsubUp"]) == 5)
					this.lblRxQualSubUL.BackColor = System.Drawing.Color.Yellow;
				else if(Convert.ToInt32(dt.Rows[position]["RXQualsubUp"]) == 6 || Convert.ToInt32(dt.Rows[position]["RXQualsubUp"]) == 7)
					this.lblRxQualSubUL.BackColor = System.Drawing.Color.Red;
			if(dt.Rows[position]["RXqualsubDown"] != System.DBNull.Value && dt.Rows[position]["RXqualsubDown"] != null)
				if(Convert.ToInt32(dt.Rows[position]["RXqualsubDown"]) <= 3)
					this.lblRxQualSubDL.BackColor = System.Drawing.Color.Green;
				else if(Convert.ToInt32(dt.Rows[position]["RXqualsubDown"]) == 4 || Convert.ToInt32(dt.Rows[position]["RXqualsubDown"]) == 5)
					this.lblRxQualSubDL.BackColor = System.Drawing.Color.Yellow;
				else if(Convert.ToInt32(dt.Rows[position]["RXqualsubDown"]) == 6 || Convert.ToInt32(dt.Rows[position]["RXqualsubDown"]) == 7)
					this.lblRxQualSubDL.BackColor = System.Drawing.Color.Red;
				
			// Power levels are shown untrimmed from the current row and, if empty, taken trimmed
			// from the nearest later row.
			lblBsPwrLevVal.Text = dt.Rows[position]["BSpowerlevel"].ToString();
			lblMSPwrLevVal.Text = dt.Rows[position]["MSpowerlevel"].ToString();

			if(lblBsPwrLevVal.Text == null || lblBsPwrLevVal.Text == string.Empty )
			{
				for(int i=position+1; i < dt.Rows.Count ;i++)
				{
					if(dt.Rows[i]["BSpowerlevel"]!= System.DBNull.Value)
					{
						lblBsPwrLevVal.Text =  dt.Rows[i]["BSpowerlevel"].ToString().Trim();
						break;
					}
				}
			}	

			if(lblMSPwrLevVal.Text == null || lblMSPwrLevVal.Text == string.Empty )
			{
				for(int i=position+1; i < dt.Rows.Count ;i++)
				{
					if(dt.Rows[i]["MSpowerlevel"]!= System.DBNull.Value)
					{
						lblMSPwrLevVal.Text =  dt.Rows[i]["MSpowerlevel"].ToString().Trim();
						break;
					}
				}
			}	

			// A non-empty cell pointer takes precedence. The label is rebuilt from
			// CTRPlayForm.FilterInvalidCell, given the label's current text and the pointer,
			// followed by the neighbour's level in parentheses.
			if(dt.Rows[position]["CellpointerNCell1"].ToString().Trim() != "")
			{
				lblNCell1Val.Text = string.Format("{0}({1})",CTRPlayForm.FilterInvalidCell(this.lblNCell1Val.Text,dt.Rows[position]["CellpointerNCell1"].ToString()) ,dt.Rows[position]["RXlevelNCell1"].ToString());
			}
			else
			{
				// Without a pointer, the label is built from the neighbour's own fields. A parse
				// error is swallowed, and the label keeps its previous text.
				try
				{
					if(dt.Rows[position]["NCCNCell1"].ToString() != "")
					{
						// The displayed BSIC combines NCC and BCC as NCC*8+BCC; for example, NCC 3
						// and BCC 5 give 29.
						int bSic = int.Parse(dt.Rows[position]["NCCNCell1"].ToString())*8+int.Parse(dt.Rows[position]["BCCNCell1"].ToString());
						lblNCell1Val.Text = "BCCH:" + dt.Rows[position]["BCCHNCell1"].ToString() +
							",BSIC:" + bSic+ "(" + dt.Rows[position]["RXlevelNCell1"].ToString()+ ")";
					}
				}
				catch(Exception)
				{
				}
			}

			// Neighbour 2, same pointer-or-BSIC rule.
			if(dt.Rows[position]["CellpointerNCell2"].ToString().Trim() != "")
			{
				lblNCell2Val.Text = string.Format("{0}({1})",CTRPlayForm.FilterInvalidCell(this.lblNCell2Val.Text,dt.Rows[position]["CellpointerNCell2"].ToString()) , dt.Rows[position]["RXlevelNCell2"].ToString());
			}
			else
			{
				try
				{
					if(dt.Rows[position]["NCCNCell2"].ToString() != "")
					{
						int bSic = int.Parse(dt.Rows[position]["NCCNCell2"].ToString())*8+int.Parse(dt.Rows[position]["BCCNCell2"].ToString());
						lblNCell2Val.Text = "BCCH:" + dt.Rows[position]["BCCHNCell2"].ToString() +
							",BSIC:" + bSic+ "(" + dt.Rows[position]["RXlevelNCell2"].ToString()+ ")";
					}
				}
				catch(Exception)
				{
				}
			}
			
			// Neighbour 3, same rule.
			if(dt.Rows[position]["CellpointerNCell3"].ToString().Trim() != "")
			{
				lblNCell3Val.Text = string.Format("{0}({1})",CTRPlayForm.FilterInvalidCell(this.lblNCell3Val.Text,dt.Rows[position]["CellpointerNCell3"].ToString()) , dt.Rows[position]["RXlevelNCell3"].ToString());
			}
			else
			{
				try
				{
					if(dt.Rows[position]["NCCNCell3"].ToString() != "")
					{
						int bSic = int.Parse(dt.Rows[position]["NCCNCell3"].ToString())*8+int.Parse(dt.Rows[position]["BCCNCell3"].ToString());
						lblNCell3Val.Text = "BCCH:" + dt.Rows[position]["BCCHNCell3"].ToString() +
							",BSIC:" + bSic+ "(" + dt.Rows[position]["RXlevelNCell3"].ToString()+ ")";
					}
				}
				catch(Exception)
				{
				}
			}

			// Neighbour 4 tests NCC outside the try block, but the outcome matches the other
			// neighbours: a parse error still leaves the label unchanged.
			if(dt.Rows[position]["CellpointerNCell4"].ToString().Trim() != "")
			{
                lblNCell4Val.Text = string.Format("{0}({1})",CTRPlayForm.FilterInvalidCell(this.lblNCell4Val.Text,dt.Rows[position]["CellpointerNCell4"].ToString()) , dt.Rows[position]["RXlevelNCell4"].ToString());
			}
			else if(dt.Rows[position]["NCCNCell4"].ToString() != "")
			{
				try
				{
					int bSic = int.Parse(dt.Rows[position]["NCCNCell4"].ToString())*8+int.Parse(dt.Rows[position]["BCCNCell4"].ToString());
					lblNCell4Val.Text = "BCCH:" + dt.Rows[position]["BCCHNCell4"].ToString() +
						",BSIC:" + bSic+ "(" + dt.Rows[position]["RXlevelNCell4"].ToString()+ ")";
				}
				catch(Exception)
				{
				}
			}
			
			// Neighbour 5, same rule.
			if(dt.Rows[position]["CellpointerNCell5"].ToString().Trim() != "")
			{
				lblNCell5Val.Text = string.Format("{0}({1})",CTRPlayForm.FilterInvalidCell(this.lblNCell5Val.Text,dt.Rows[position]["CellpointerNCell5"].ToString()) , dt.Rows[position]["RXlevelNCell5"].ToString());
			}
			else
			{
				try
				{
					if(dt.Rows[position]["NCCNCell5"].ToString() != "")
					{
						int bSic = int.Parse(dt.Rows[position]["NCCNCell5"].ToString())*8+int.Parse(dt.Rows[position]["BCCNCell5"].ToString());
						lblNCell5Val.Text = "BCCH:" + dt.Rows[position]["BCCHNCell5"].ToString() +
							",BSIC:" + bSic+ "(" + dt.Rows[position]["RXlevelNCell5"].ToString()+ ")";
					}
				}
				catch(Exception)
				{
				}
			}

			// Neighbour 6, same rule.
			if(dt.Rows[position]["CellpointerNCell6"].ToString().Trim() != "")
			{
				lblNCell6Val.Text = string.Format("{0}({1})",CTRPlayForm.FilterInvalidCell(this.lblNCell6Val.Text,dt.Rows[position]["CellpointerNCell6"].ToString()) , dt.Rows[position]["RXlevelNCell6"].ToString());
			}
			else
			{
				try
				{
					if(dt.Rows[position]["NCCNCell6"].ToString() != "")
					{
						int bSic = int.Parse(dt.Rows[position]["NCCNCell6"].ToString())*8+int.Parse(dt.Rows[position]["BCCNCell6"].ToString());
						lblNCell6Val.Text = "BCCH:" + dt.Rows[position]["BCCHNCell6"].ToString() +
							",BSIC:" + bSic+ "(" + dt.Rows[position]["RXlevelNCell6"].ToString()+ ")";
					}
				}
				catch(Exception)
				{
				}
			}

			// When not playing, the bottom axis shows a 200-wide window around the cursor. The
			// starting reads are overwritten in every branch.
			if(!isplaying)
			{
				double lMin = tchartMTRPlaying.Axes.Bottom.Minimum;
				double lMax = tchartMTRPlaying.Axes.Bottom.Maximum;

				// Near the start the window is pinned to 1..201, and near the end to
				// Maximum-200..Maximum. Otherwise it centres on the cursor; a cursor at 350 gives
				// 250..450.
				if(cursortoolPlaying.XValue < 100)
				{
					lMin = 1;
					lMax = lMin +200;
				}
				else if(cursortoolPlaying.XValue >(hsbProgress.Maximum-100))
				{
					lMax = hsbProgress.Maximum;
					lMin = lMax - 200;
				}
				else 
				{
					lMin = cursortoolPlaying.XValue-100;
					lMax = lMin+200;
				}
				tchartMTRPlaying.Axes.Bottom.SetMinMax(lMin,lMax);

				//主要是设置lstboxReason影响的list的选中值
				int index = -1;
				// Each list item's first column is parsed as a frame number, and the first one
				// equal to the scroll value is selected. If none matches, index stays -1 and the
				// selection is cleared.
				for(int j=0;j<lstboxReason.Items.Count;j++)
				{
					DataRowView dvForSelect = (DataRowView)lstboxReason.Items[j];
					int itmIndex = int.Parse(dvForSelect.Row.ItemArray[0].ToString());
					if(hsbProgress.Value == itmIndex)
					{
						 index = j;
						 break;
					}
				}
				// The list handler is detached while the selection is set in code, so
				// lstboxReason_SelectedIndexChanged does not run for this change. It is attached
				// again afterwards.
				lstboxReason.SelectedIndexChanged -=new EventHandler(lstboxReason_SelectedIndexChanged);
				lstboxReason.SelectedIndex = index;
				lstboxReason.SelectedIndex = index;
				lstboxReason.SelectedIndexChanged +=new EventHandler(lstboxReason_SelectedIndexChanged);
			}
			// A second refresh draws the chart with the axis range changed above.
			tchartMTRPlaying.Refresh();
		}
		#endregion
	}
}
