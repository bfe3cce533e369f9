/*
 * Shows the measurement for the frame chosen on the hsbProgress slider. The chart cursor moves to
 * that frame, chageValue maps the frame number to a row of the DataTable dt, and that row's fields
 * fill the neighbour-cell progress bars, the date, time, serving-cell, channel, power and quality
 * labels, and the neighbour-cell labels. Where the row's field is empty or DBNull, most values are
 * borrowed from the nearest earlier row, some from the nearest later row, and a few from both
 * directions. The isplaying flag chooses between two serving-cell rules; when it is false, the
 * handler also recentres the chart's bottom axis and selects the matching entry in lstboxReason.
 * Labels that no branch writes on a given call keep the text of the previously shown frame.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

using Mitavel.Zenderel.PMR;

namespace Mitavel.Zenderel.PMR
{
    public partial class CTRPlayForm : System.Windows.Forms.Form
    {

     /// <summary>
     /// Handles every change of the slider value. Apart from the controls, blHandover is the only
     /// field this handler writes; dt, chageValue, intHandover and the reason list items are only
     /// read.
     /// </summary>
     private void hsbProgress_ValueChanged(object sender, System.EventArgs e)
		{
            logger.Info(string.Format("显示帧对应的信息,帧号码为{0}", this.hsbProgress.Value));
			// The cursor is moved and the chart redrawn before the early returns below, so the
			// cursor follows the slider even when no row details are shown.
			this.cursortoolPlaying.XValue = System.Convert.ToDouble(this.hsbProgress.Value);
			this.tchartMTRPlaying.Refresh();

			// Row details are skipped while lstboxReason is empty or i is 0; neither value is
			// changed in this handler.
			if(this.lstboxReason.Items.Count==0)return;
			if(i==0)return;

			// Slider values above lMesurement also stop here, after the cursor move, so the
			// chageValue lookup below is only reached for values up to lMesurement.
			if(hsbProgress.Value>lMesurement)return;

			// chageValue needs an entry for every slider value up to lMesurement, and each entry
			// must be a valid index into dt.Rows, or the indexing below throws.
			int row=0;
			// The slider value is a frame number; chageValue maps it to its table row.
			row=chageValue[hsbProgress.Value];
			// Each neighbour-cell bar shows the RX level plus 110, so a level of -75 becomes 35.
			// The result must lie within the bar's Minimum..Maximum, because the ProgressBar.Value
			// setter throws otherwise.
			if(  dt.Rows[row]["RXlevelNCell1"]!=null && dt.Rows[row]["RXlevelNCell1"] != System.DBNull.Value)			
				progressBar1.Value=Convert.ToInt32(dt.Rows[row]["RXlevelNCell1"])+110;
			else
			{
				// With no level on this row, the nearest earlier row that has one is used. If no
				// earlier row has one, the bar keeps its value from the previous frame.
				for(int pos1=row-1;pos1>=0;pos1--)
					if(dt.Rows[pos1]["RXlevelNCell1"] != System.DBNull.Value)
					{
						progressBar1.Value=Convert.ToInt32(dt.Rows[pos1]["RXlevelNCell1"])+110;
						break;
					}
			}

			// The same row-then-earlier-rows rule repeats for neighbour cells 2 to 6, each with
			// its own bar.
			if(  dt.Rows[row]["RXlevelNCell2"]!=null && dt.Rows[row]["RXlevelNCell2"] != System.DBNull.Value)			
				progressBar2.Value=Convert.ToInt32(dt.Rows[row]["RXlevelNCell2"])+110;
			else
			{
				for(int pos2=row-1;pos2>=0;pos2--)
					if(dt.Rows[pos2]["RXlevelNCell2"] != System.DBNull.Value)
					{
						progressBar2.Value=Convert.ToInt32(dt.Rows[pos2]["RXlevelNCell2"])+110;
						break;
					}
			}
		
			if(  dt.Rows[row]["RXlevelNCell3"]!=null && dt.Rows[row]["RXlevelNCell3"] != System.DBNull.Value)			
				progressBar3.Value=Convert.ToInt32(dt.Rows[row]["RXlevelNCell3"])+110;
			else
			{
				for(int pos3=row-1;pos3>=0;pos3--)
					if(dt.Rows[pos3]["RXlevelNCell3"] != System.DBNull.Value)
					{
						progressBar3.Value=Convert.ToInt32(dt.Rows[pos3]["RXlevelNCell3"])+110;
						break;
					}
			}
		
			if(  dt.Rows[row]["RXlevelNCell4"]!=null && dt.Rows[row]["RXlevelNCell4"] != System.DBNull.Value)			
				progressBar4.Value=Convert.ToInt32(dt.Rows[row]["RXlevelNCell4"])+110;
			else
			{
				for(int pos4=row-1;pos4>=0;pos4--)
					if(dt.Rows[pos4]["RXlevelNCell4"] != System.DBNull.Value)
					{
						progressBar4.Value=Convert.ToInt32(dt.Rows[pos4]["RXlevelNCell4"])+110;
						break;
					}
			}
		
			if(  dt.Rows[row]["RXlevelNCell5"]!=null && dt.Rows[row]["RXlevelNCell5"] != System.DBNull.Value)			
				progressBar5.Value=Convert.ToInt32(dt.Rows[row]["RXlevelNCell5"])+110;
			else
			{
				for(int pos5=row-1;pos5>=0;pos5--)
					if(dt.Rows[pos5]["RXlevelNCell5"] != System.DBNull.Value)
					{
						progressBar5.Value=Convert.ToInt32(dt.Rows[pos5]["RXlevelNCell5"])+110;
						break;
					}
			}
		
			if(  dt.Rows[row]["RXlevelNCell6"]!=null && dt.Rows[row]["RXlevelNCell6"] != System.DBNull.Value)			
				progressBar6.Value=Convert.ToInt32(dt.Rows[row]["RXlevelNCell6"])+110;
			else
			{
				for(int pos6=row-1;pos6>=0;pos6--)
					if(dt.Rows[pos6]["RXlevelNCell6"] != System.DBNull.Value)
					{
						progressBar6.Value=Convert.ToInt32(dt.Rows[pos6]["RXlevelNCell6"])+110;
						break;
					}
			}

			
			// Date and Time are always taken together from one row, so the two labels describe the
			// same record.
			string date=dt.Rows[row]["Date"].ToString().Trim();
			string Time=dt.Rows[row]["Time"].ToString().Trim();  
			// DBNull.ToString() yields an empty string, so a missing date starts a backward search
			// for the nearest row whose Date is not DBNull. That row's Time is taken as well.
			if(date==null||date==string.Empty)
			{
				for(int pos=row-1;pos>=0;pos--)
				{
					if(dt.Rows[pos]["Date"]!=System.DBNull.Value)
					{
						date=dt.Rows[pos]["Date"].ToString().Trim();
						Time=dt.Rows[pos]["Time"].ToString().Trim();
						break;

					}
				}
                
			}
			// Later rows are searched only if the date is still empty after the backward search,
			// for example when row is the first row.
			if (date == null || date == string.Empty)
			{
				for(int pos=row+1;pos<dt.Rows.Count;pos++)
				{
					if(dt.Rows[pos]["Date"]!=System.DBNull.Value&&dt.Rows[pos]["Date"]!=System.DBNull.Value)
					{
						date=dt.Rows[pos]["Date"].ToString().Trim();
						Time=dt.Rows[pos]["Time"].ToString().Trim();
                        break;

					}
				}

			}
			// Date text of at least eight characters is read as four year digits, then two month
			// digits and two day digits. Leading zeros are dropped from month and day, so 05 shows
			// as 5. Shorter text is shown as it is.
			if(date.Length>=8)
				this.lblDateVal.Text=date.Substring(0,4)+"年"+date.Substring(4,2).TrimStart('0')+"月"+date.Substring(6,2).TrimStart('0')+"日";
			else
				this.lblDateVal.Text=date;
			logger.Debug(string.Format("{0}={1}", this.lblDate.Text, this.lblDateVal.Text));
  
			// Time text of seven or more characters is shown as two-digit hours, minutes and
			// seconds followed by the seventh character in parentheses, so 0930125 becomes
			// 09:30:12(5). Shorter text is shown unchanged.
			if(Time.Trim().Length>=7)
				this.lblTimeVal.Text=Time.Substring(0,2)+":"+Time.Substring(2,2)+":"+Time.Substring(4,2)+"("+Time.Substring(6,1)+")";
			else
				this.lblTimeVal.Text=Time;
					
			int servingRow;
			servingRow=this.hsbProgress.Value;
			// The serving-cell row goes through chageValue, like row.
			servingRow=chageValue[servingRow];
			// In this branch the serving cell is updated only when blHandover is already true. The
			// flag is set to true at the end of the branch, so a call arriving with blHandover
			// false leaves the serving-cell and BSIC labels unchanged, and later calls update
			// them.
			if(this.isplaying)//回放的MTR
			{
				{
					if(blHandover==true)
					{
						// An empty ServingCellID, or one starting with I- or E-, keeps the label's
						// current text; any other value replaces it. BSIC is always copied from
						// the row, even when the cell ID was kept.
						this.lblSCellVal.Text=dt.Rows[servingRow]["ServingCellID"].ToString().Trim()==""?this.lblSCellVal.Text:dt.Rows[servingRow]["ServingCellID"].ToString().Trim().StartsWith("I-")?this.lblSCellVal.Text:dt.Rows[servingRow]["ServingCellID"].ToString().Trim().StartsWith("E-")?this.lblSCellVal.Text: dt.Rows[servingRow]["ServingCellID"].ToString().Trim();
						this.lblBSICValue.Text=dt.Rows[servingRow]["BSIC"].ToString().Trim();
						// If the label is still empty, later rows are scanned for the first
						// non-empty ServingCellID. An I- or E- value found there still ends the
						// scan, leaving the label as it was but taking that row's BSIC.
						if(this.lblSCellVal.Text==""||this.lblSCellVal.Text==string.Empty)
						{
							for(int pos=servingRow+1;pos<dt.Rows.Count;pos++)
							{
								if(dt.Rows[pos]["ServingCellID"].ToString().Trim()!=null&&dt.Rows[pos]["ServingCellID"].ToString().Trim()!="" )
								{
									this.lblSCellVal.Text=dt.Rows[pos]["ServingCellID"].ToString().Trim().StartsWith("I-")?this.lblSCellVal.Text:dt.Rows[pos]["ServingCellID"].ToString().Trim().StartsWith("E-")?this.lblSCellVal.Text: dt.Rows[pos]["ServingCellID"].ToString().Trim();
									this.lblBSICValue.Text=dt.Rows[pos]["BSIC"].ToString().Trim();

									break;

								}
							}

						}
					}
					blHandover=true;
				}

			}
			if(!this.isplaying)//实时MTR
			{
				{
					// In this branch the label first gets the row's own ServingCellID, even when
					// it is empty or starts with I- or E-.
					this.lblSCellVal.Text=dt.Rows[servingRow]["ServingCellID"].ToString().Trim();
					// Consecutive entries of intHandover bound a range. When servingRow lies
					// strictly between entries j and j+1, rows from entry j plus 2 up to just
					// before entry j+1 are scanned, but only while the label is empty. With bounds
					// 10 and 20 and servingRow 15, rows 12 to 19 are checked. The loop reads
					// intHandover[inHandover+1], so the array needs at least inHandover+2 entries.
					for(int j=0;j<=inHandover;j++)
					{
						if(servingRow>intHandover[j] && servingRow< intHandover[j+1]  )
						{
							for(int k=intHandover[j]+2;k<intHandover[j+1];k++)
							{
								if(dt.Rows[k]["ServingCellID"]!=System.DBNull.Value && lblSCellVal.Text=="" &&dt.Rows[k]["ServingCellID"].ToString().Trim()!=null&&dt.Rows[k]["ServingCellID"].ToString().Trim()!="")
								{
									// Here an I- or E- value blanks the label and the scan moves
									// on to the next row. BSIC is overwritten by each row tried,
									// so it ends with the row that supplied the accepted cell or
									// with the last row tried.
									this.lblSCellVal.Text=dt.Rows[k]["ServingCellID"].ToString().Trim().StartsWith("I-")?"":dt.Rows[k]["ServingCellID"].ToString().Trim().StartsWith("E-")?"": dt.Rows[k]["ServingCellID"].ToString().Trim();               
									this.lblBSICValue.Text=dt.Rows[k]["BSIC"].ToString().Trim();
									if(this.lblSCellVal.Text!="")
									{
										break;
									}
								}
							}
						}
					}
				}
			}
            
			// The serving-channel fields from here down to TA show the row's own value. When that
			// value is empty, they show the nearest earlier row whose field is not DBNull; if
			// there is none, the label stays empty.
			this.SubChannelNoServingval.Text=dt.Rows[row]["SubChannelNoServing"].ToString();
			if(this.SubChannelNoServingval.Text==null||this.SubChannelNoServingval.Text==string.Empty)
			{
				for(int pos=row-1;pos>=0;pos--)
				{
					if(dt.Rows[pos]["SubChannelNoServing"]!=System.DBNull.Value)
					{
						this.SubChannelNoServingval.Text=dt.Rows[pos]["SubChannelNoServing"].ToString().Trim();
						break;

					}
				}

			}

			this.lblTSCServingval.Text=dt.Rows[row]["TSCServing"].ToString();
			if(this.lblTSCServingval.Text==null||this.lblTSCServingval.Text==string.Empty)
			{
				for(int pos=row-1;pos>=0;pos--)
				{
					if(dt.Rows[pos]["TSCServing"]!=System.DBNull.Value)
					{
						this.lblTSCServingval.Text=dt.Rows[pos]["TSCServing"].ToString().Trim();
						break;

					}
				}

			}
			this.lblTNVal.Text=dt.Rows[row]["TimeSlotServing"].ToString();
			if(this.lblTNVal.Text==null||this.lblTNVal.Text==string.Empty)
			{
				for(int pos=row-1;pos>=0;pos--)
				{
					if(dt.Rows[pos]["TimeSlotServing"]!=System.DBNull.Value)
					{
						this.lblTNVal.Text=dt.Rows[pos]["TimeSlotServing"].ToString().Trim();
						break;

					}
				}

			}
			this.lblARFCNServingval.Text=dt.Rows[row]["ARFCNServing"].ToString();
			if(this.lblARFCNServingval.Text==null||this.lblARFCNServingval.Text==string.Empty)
			{
				for(int pos=row-1;pos>=0;pos--)
				{
					if(dt.Rows[pos]["ARFCNServing"]!=System.DBNull.Value)
					{
						this.lblARFCNServingval.Text=dt.Rows[pos]["ARFCNServing"].ToString().Trim();
						break;

					}
				}

			}
			this.lblMSrevisionlevelval.Text=dt.Rows[row]["MSrevisionlevel"].ToString();
			if(this.lblMSrevisionlevelval.Text==null||this.lblMSrevisionlevelval.Text==string.Empty)
			{
				for(int pos=row-1;pos>=0;pos--)
				{
					if(dt.Rows[pos]["MSrevisionlevel"]!=System.DBNull.Value)
					{
						this.lblMSrevisionlevelval.Text=dt.Rows[pos]["MSrevisionlevel"].ToString().Trim();
						break;

					}
				}

			}
			this.lblMScapabilityval.Text=dt.Rows[row]["MScapability"].ToString();
			if(this.lblMScapabilityval.Text==null||this.lblMScapabilityval.Text==string.Empty)
			{
				for(int pos=row-1;pos>=0;pos--)
				{
					if(dt.Rows[pos]["MScapability"]!=System.DBNull.Value)
					{
						this.lblMScapabilityval.Text=dt.Rows[pos]["MScapability"].ToString().Trim();
						break;

					}
				}

			}
			this.lblMAIOServingval.Text=dt.Rows[row]["MAIOServing"].ToString();
			if(this.lblMAIOServingval.Text==null||this.lblMAIOServingval.Text==string.Empty)
			{
				for(int pos=row-1;pos>=0;pos--)
				{
					if(dt.Rows[pos]["MAIOServing"]!=System.DBNull.Value)
					{
						this.lblMAIOServingval.Text=dt.Rows[pos]["MAIOServing"].ToString().Trim();
						break;

					}
				}

			}
			this.lblTAVal.Text=dt.Rows[row]["TA"].ToString().Trim();
			if(this.lblTAVal.Text==null||this.lblTAVal.Text==string.Empty)
			{
				for(int pos=row-1;pos>=0;pos--)
				{
					if(dt.Rows[pos]["TA"]!=System.DBNull.Value)
					{
						this.lblTAVal.Text=dt.Rows[pos]["TA"].ToString().Trim();
						break;

					}
				}

			}

			// hsn and arfcn start from this row, and hopping holds this row's ARFCNServing text.
			// When another row supplies the hopping state, that row's ARFCN is taken only if
			// hopping is "0"; otherwise arfcn becomes "not valid".
			this.lbHopVal.Text=dt.Rows[row]["HoppingServing"].ToString();
			string hsn=dt.Rows[row]["HSNServing"].ToString();
			string arfcn=dt.Rows[row]["ARFCNServing"].ToString();
			string hopping=dt.Rows[row]["ARFCNServing"].ToString();
			// The hopping state is searched backward first, then forward. If no row has a hopping
			// value, the label stays empty and neither of the ON/OFF branches below runs.
			if(this.lbHopVal.Text==null||this.lbHopVal.Text==string.Empty)
			{
				for(int pos=row-1;pos>=0;pos--)
				{
					if(dt.Rows[pos]["HoppingServing"]!=System.DBNull.Value&&dt.Rows[pos]["HoppingServing"]!=null)
					{
						// A borrowed hopping value is normalised to ON or OFF. The row's own value
						// (read before this search) is shown exactly as stored.
						this.lbHopVal.Text=dt.Rows[pos]["HoppingServing"].ToString().Trim()=="ON"?"ON":"OFF";
						hsn=dt.Rows[pos]["HSNServing"].ToString();
						if(hopping=="0")
							arfcn=dt.Rows[pos]["ARFCNServing"].ToString();	
						else
							arfcn="not valid";

						break;

					}
				}

			}
			// The forward search runs only when no earlier row had a hopping value.
			if(this.lbHopVal.Text==null||this.lbHopVal.Text==string.Empty)
			{
				for(int pos=row+1;pos<dt.Rows.Count;pos++)
				{
					if(dt.Rows[pos]["HoppingServing"]!=System.DBNull.Value)
					{
						this.lbHopVal.Text=dt.Rows[pos]["HoppingServing"].ToString().Trim()=="ON"?"ON":"OFF";
						hsn=dt.Rows[pos]["HSNServing"].ToString();
						if(hopping=="0")
							arfcn=dt.Rows[pos]["ARFCNServing"].ToString();	
						else
							arfcn="not valid";
						break;

					}
				}

			}
			// ON puts hsn under an HSN: caption and clears both multislot labels. OFF puts arfcn
			// under an ARFCN: caption and fills the multislot label. Any other text, including the
			// row's own value when it is stored as something other than exactly ON or OFF, changes
			// none of these labels.
			if(this.lbHopVal.Text.Equals("ON"))
			{
				this.lblARFCN.Text="HSN:";
				lblARFCNVal.Text=hsn;
				this.lblMultislotAllocationServingval.Text="";
				this.lblMultitwo.Text="";
			}
			else if (this.lbHopVal.Text.Equals("OFF"))
			{
				lblARFCN.Text="ARFCN:";
				lblARFCNVal.Text=arfcn;
				// The multislot fallback walks backward and skips rows whose value is "0" as well
				// as DBNull rows, so a zero is never borrowed. The row's own value, even "0", is
				// shown as it is.
				this.lblMultislotAllocationServingval.Text=dt.Rows[row]["MultislotAllocationtargetcell"].ToString();
				if( this.lblMultislotAllocationServingval.Text==null||this.lblMultislotAllocationServingval.Text==string.Empty)
				{
					for(int pos=row-1;pos>=0;pos--)
					{
						if(dt.Rows[pos]["MultislotAllocationtargetcell"] !=System.DBNull.Value && dt.Rows[pos]["MultislotAllocationtargetcell"].ToString().Trim()!="0")
                        {
							string multi=dt.Rows[pos]["MultislotAllocationtargetcell"].ToString().Trim();
							this.lblMultislotAllocationServingval.Text=multi;
							break;

						}
					}

				}


			}


			// Path loss, SQI and DTX labels use the opposite fallback: when the row's value is
			// empty, the nearest later row whose field is not DBNull supplies it.
			this.lblPathLossRxLFullval.Text=dt.Rows[row]["PathLossRXLEVFULL"].ToString().Trim();
			if(this.lblPathLossRxLFullval.Text==null || this.lblPathLossRxLFullval.Text==string.Empty)
			{
				for(int pos=row+1;pos<dt.Rows.Count;pos++)
				{
					if(dt.Rows[pos]["PathLossRXLEVFULL"] !=System.DBNull.Value)
					{

						this.lblPathLossRxLFullval.Text=dt.Rows[pos]["PathLossRXLEVFULL"].ToString().Trim();

						break;

					}
				}
			}

			this.lblPathLossRxLSUBval.Text=dt.Rows[row]["PathLossRXLEVsub"].ToString().Trim();
			if(this.lblPathLossRxLSUBval.Text==null||this.lblPathLossRxLSUBval.Text==string.Empty)
			{
				for(int pos=row+1;pos<dt.Rows.Count;pos++)
				{
					if(dt.Rows[pos]["PathLossRXLEVsub"] !=System.DBNull.Value)
					{

						this.lblPathLossRxLSUBval.Text=dt.Rows[pos]["PathLossRXLEVsub"].ToString().Trim();


						break;

					}
				}

			}

			this.lblSQIval.Text=dt.Rows[row]["SQI"].ToString().Trim();
			if( this.lblSQIval.Text==null|| this.lblSQIval.Text==string.Empty )
			{
				for(int pos=row+1;pos<dt.Rows.Count;pos++)
				{
					if(dt.Rows[pos]["SQI"] !=System.DBNull.Value)
					{

						this.lblSQIval.Text=dt.Rows[pos]["SQI"].ToString().Trim();


						break;

					}
				}

			}
			this.lblDTXUpval.Text=dt.Rows[row]["DTXUp"].ToString().Trim();
			if(this.lblDTXUpval.Text==null||this.lblDTXUpval.Text==string.Empty)
			{
				for(int pos=row+1;pos<dt.Rows.Count;pos++)
				{
					if(dt.Rows[pos]["DTXUp"] !=System.DBNull.Value)
					{
						this.lblDTXUpval.Text=dt.Rows[pos]["DTXUp"].ToString().Trim();
						break;

					}
				}

			}
			this.lblDTXDownval.Text=dt.Rows[row]["DTXDown"].ToString().Trim();
			if(this.lblDTXDownval.Text==null||this.lblDTXDownval.Text==string.Empty)
			{
				for(int pos=row+1;pos<dt.Rows.Count;pos++)
				{
					if(dt.Rows[pos]["DTXDown"] !=System.DBNull.Value)
					{

						this.lblDTXDownval.Text=dt.Rows[pos]["DTXDown"].ToString().Trim();


						break;

					}
				}

			}


			// The row's own DTX state picks full or sub values for each direction: OFF fills the
			// full level and quality labels, ON fills the sub labels. The other kind is not
			// cleared and keeps text from an earlier frame. Any other DTX text changes none of
			// them.
			if(dt.Rows[row]["DTXDown"].ToString().Trim()=="OFF")
			{
				this.lblRxLevFDLVal.Text=dt.Rows[row]["RXlevelfullDown"].ToString();
				this.lblRxQualFDLVal.Text=dt.Rows[row]["RXqualfullDown"].ToString();
			}
			if(dt.Rows[row]["DTXDown"].ToString().Trim()=="ON")
			{
				this.lblRxLevSubDL.Text=dt.Rows[row]["RXlevelsubDown"].ToString();
				this.lblRxQualSubDL.Text=dt.Rows[row]["RXqualsubDown"].ToString();
			}
			if(dt.Rows[row]["DTXUp"].ToString().Trim()=="OFF")
			{
				this.lblRxLevFULVal.Text=dt.Rows[row]["RXlevelfullUp"].ToString();
				this.lblRxQualFULVal.Text=dt.Rows[row]["RXQualfullUp"].ToString();
			}
			if(dt.Rows[row]["DTXUp"].ToString().Trim()=="ON")
			{
				this.lblRxLevSubUL.Text=dt.Rows[row]["RXlevelSubUp"].ToString();
				this.lblRxQualSubUL.Text=dt.Rows[row]["RXQualsubUp"].ToString();
			}


			// An empty full-level label is filled from the nearest later row that has a value, and
			// coloured: above -80 green, strictly between -90 and -80 yellow, below -90 red.
			// Exactly -80 or -90 matches no branch and keeps the previous colour. The value must
			// convert to an integer.
			if(this.lblRxLevFDLVal.Text==null||this.lblRxLevFDLVal.Text==string.Empty)
			{
				for(int pos=row+1;pos<dt.Rows.Count;pos++)
				{
					if(dt.Rows[pos]["RXlevelfullDown"] !=System.DBNull.Value && dt.Rows[pos]["RXlevelfullDown"]!=null)
					{
						this.lblRxLevFDLVal.Text=dt.Rows[pos]["RXlevelfullDown"].ToString().Trim();
						if(Convert.ToInt32(dt.Rows[pos]["RXlevelfullDown"])>-80)
							lblRxLevFDLVal.BackColor=Color.Green;
						else if(Convert.ToInt32(dt.Rows[pos]["RXlevelfullDown"])<-80 && Convert.ToInt32(dt.Rows[pos]["RXlevelfullDown"])>-90)
							lblRxLevFDLVal.BackColor=Color.Yellow;
						else if(Convert.ToInt32(dt.Rows[pos]["RXlevelfullDown"])< -90 )
							lblRxLevFDLVal.BackColor=Color.Red;

						break;

					}
				}

			}

			if( this.lblRxLevFULVal.Text==null||this.lblRxLevFULVal.Text==string.Empty)
			{
				for(int pos=row+1;pos<dt.Rows.Count;pos++)
				{
					if(dt.Rows[pos]["RXlevelfullUp"] !=System.DBNull.Value && dt.Rows[pos]["RXlevelfullUp"]!=null)
					{
						this.lblRxLevFULVal.Text=dt.Rows[pos]["RXlevelfullUp"].ToString().Trim();
						if(Convert.ToInt32(dt.Rows[pos]["RXlevelfullUp"])>-80)
							lblRxLevFULVal.BackColor=Color.Green;
						else if(Convert.ToInt32(dt.Rows[pos]["RXlevelfullUp"])<-80 && Convert.ToInt32(dt.Rows[pos]["RXlevelfullUp"])>-90)
							lblRxLevFULVal.BackColor=Color.Yellow;
						else if(Convert.ToInt32(dt.Rows[pos]["RXlevelfullUp"])< -90)
							lblRxLevFULVal.BackColor=Color.Red;

						break;

					}
				}

			}

			// The downlink quality fallback colours 0 to 3 green, 4 or 5 yellow, and 6 or 7
			// OrangeRed. The uplink fallback and the per-row colouring below use Red for 6 and 7
			// instead. Values above 7 keep the previous colour.
			if(this.lblRxQualFDLVal.Text==null||this.lblRxQualFDLVal.Text==string.Empty)
			{
				for(int pos=row+1;pos<dt.Rows.Count;pos++)
				{
					if(dt.Rows[pos]["RXqualfullDown"] != System.DBNull.Value && dt.Rows[pos]["RXqualfullDown"]!=null)
					{

						this.lblRxQualFDLVal.Text=dt.Rows[pos]["RXqualfullDown"].ToString().Trim();
						if(Convert.ToInt32(dt.Rows[pos]["RXqualfullDown"])<=3)
							lblRxQualFDLVal.BackColor=Color.Green;
						else if(Convert.ToInt32(dt.Rows[pos]["RXqualfullDown"])==4 ||Convert.ToInt32(dt.Rows[pos]["RXqualfullDown"])==5 )
							lblRxQualFDLVal.BackColor=Color.Yellow;
						else if(Convert.ToInt32(dt.Rows[pos]["RXqualfullDown"])==6 || Convert.ToInt32(dt.Rows[pos]["RXqualfullDown"])==7)
							lblRxQualFDLVal.BackColor=Color.OrangeRed;

						break;

					}
				}

			}

			if(this.lblRxQualFULVal.Text==null|| this.lblRxQualFULVal.Text==string.Empty)
			{
				for(int pos=row+1;pos<dt.Rows.Count;pos++)
				{
					if(dt.Rows[pos]["RXQualfullUp"] !=System.DBNull.Value && dt.Rows[pos]["RXQualfullUp"]!=null)
					{

						this.lblRxQualFULVal.Text=dt.Rows[pos]["RXQualfullUp"].ToString().Trim();
						if(Convert.ToInt32(dt.Rows[pos]["RXQualfullUp"])<=3)
							lblRxQualFULVal.BackColor=Color.Green;
						else if(Convert.ToInt32(dt.Rows[pos]["RXQualfullUp"])==4 ||Convert.ToInt32(dt.Rows[pos]["RXQualfullUp"])==5 )
							lblRxQualFULVal.BackColor=Color.Yellow;
						else if(Convert.ToInt32(dt.Rows[pos]["RXQualfullUp"])==6 || Convert.ToInt32(dt.Rows[pos]["RXQualfullUp"])==7)
							lblRxQualFULVal.BackColor=Color.Red;
						break;

					}
				}

			}

			// The row's own levels and qualities are coloured last, so they override any colour
			// set by the fallback searches above. A DBNull field leaves that label's colour
			// unchanged. The same thresholds apply to the full and sub labels in both directions.
			if(dt.Rows[row]["RXlevelfullUp"] !=System.DBNull.Value && dt.Rows[row]["RXlevelfullUp"]!=null)
				if(Convert.ToInt32(dt.Rows[row]["RXlevelfullUp"])>-80)
					lblRxLevFULVal.BackColor=Color.Green;
				else if(Convert.ToInt32(dt.Rows[row]["RXlevelfullUp"])<-80 && Convert.ToInt32(dt.Rows[row]["RXlevelfullUp"])>-90)
					lblRxLevFULVal.BackColor=Color.Yellow;
				else if(Convert.ToInt32(dt.Rows[row]["RXlevelfullUp"])< -90)
					lblRxLevFULVal.BackColor=Color.Red;

			if(dt.Rows[row]["RXlevelfullDown"] !=System.DBNull.Value && dt.Rows[row]["RXlevelfullDown"]!=null)
				if(Convert.ToInt32(dt.Rows[row]["RXlevelfullDown"])>-80)
					lblRxLevFDLVal.BackColor=Color.Green;
				else if(Convert.ToInt32(dt.Rows[row]["RXlevelfullDown"])<-80 && Convert.ToInt32(dt.Rows[row]["RXlevelfullDown"])>-90)
					lblRxLevFDLVal.BackColor=Color.Yellow;
				else if(Convert.ToInt32(dt.Rows[row]["RXlevelfullDown"])< -90)
					lblRxLevFDLVal.BackColor=Color.Red;
			if(dt.Rows[row]["RXlevelSubUp"] !=System.DBNull.Value && dt.Rows[row]["RXlevelSubUp"]!=null)
				if(Convert.ToInt32(dt.Rows[row]["RXlevelSubUp"])>-80)
					lblRxLevSubUL.BackColor=Color.Green;
				else if(Convert.ToInt32(dt.Rows[row]["RXlevelSubUp"])<-80 && Convert.ToInt32(dt.Rows[row]["RXlevelSubUp"])>-90)
					lblRxLevSubUL.BackColor=Color.Yellow;
				else if(Convert.ToInt32(dt.Rows[row]["RXlevelSubUp"])< -90)
					lblRxLevSubUL.BackColor=Color.Red;
			if(dt.Rows[row]["RXlevelsubDown"] !=System.DBNull.Value && dt.Rows[row]["RXlevelsubDown"]!=null)
				if(Convert.ToInt32(dt.Rows[row]["RXlevelsubDown"])>-80)
					lblRxLevSubDL.BackColor=Color.Green;
				else if(Convert.ToInt32(dt.Rows[row]["RXlevelsubDown"])<-80 && Convert.ToInt32(dt.Rows[row]["RXlevelsubDown"])>-90)
					lblRxLevSubDL.BackColor=Color.Yellow;
				else if(Convert.ToInt32(dt.Rows[row]["RXlevelsubDown"])< -90)
					lblRxLevSubDL.BackColor=Color.Red;
			if(dt.Rows[row]["RXQualfullUp"] !=System.DBNull.Value && dt.Rows[row]["RXQualfullUp"]!=null)
				if(Convert.ToInt32(dt.Rows[row]["RXQualfullUp"])<=3)
					lblRxQualFULVal.BackColor=Color.Green;
				else if(Convert.ToInt32(dt.Rows[row]["RXQualfullUp"])==4 ||Convert.ToInt32(dt.Rows[row]["RXQualfullUp"])==5 )
					lblRxQualFULVal.BackColor=Color.Yellow;
				else if(Convert.ToInt32(dt.Rows[row]["RXQualfullUp"])==6 || Convert.ToInt32(dt.Rows[row]["RXQualfullUp"])==7)
					lblRxQualFULVal.BackColor=Color.Red;
			if(dt.Rows[row]["RXqualfullDown"] !=System.DBNull.Value && dt.Rows[row]["RXqualfullDown"]!=null)
				if(Convert.ToInt32(dt.Rows[row]["RXqualfullDown"])<=3)
					lblRxQualFDLVal.BackColor=Color.Green;
				else if(Convert.ToInt32(dt.Rows[row]["RXqualfullDown"])==4 ||Convert.ToInt32(dt.Rows[row]["RXqualfullDown"])==5 )
					lblRxQualFDLVal.BackColor=Color.Yellow;
				else if(Convert.ToInt32(dt.Rows[row]["RXqualfullDown"])==6 || Convert.ToInt32(dt.Rows[row]["RXqualfullDown"])==7)
					lblRxQualFDLVal.BackColor=Color.Red;
			if(dt.Rows[row]["RXQualsubUp"] !=System.DBNull.Value && dt.Rows[row]["RXQualsubUp"]!=null)
				if(Convert.ToInt32(dt.Rows[row]["RXQualsubUp"])<=3)
					lblRxQualSubUL.BackColor=Color.Green;
				else if(Convert.ToInt32(dt.Rows[row]["RXQualsubUp"])==4 ||Convert.ToInt32(dt.Rows[row]["RXQualsubUp"])==5 )
					lblRxQualSubUL.BackColor=Color.Yellow;
				else if(Convert.ToInt32(dt.Rows[row]["RXQualsubUp"])==6 || Convert.ToInt32(dt.Rows[row]["RXQualsubUp"])==7)
					lblRxQualSubUL.BackColor=Color.Red;
			if(dt.Rows[row]["RXqualsubDown"] !=System.DBNull.Value && dt.Rows[row]["RXqualsubDown"]!=null)
				if(Convert.ToInt32(dt.Rows[row]["RXqualsubDown"])<=3)
					lblRxQualSubDL.BackColor=Color.Green;
				else if(Convert.ToInt32(dt.Rows[row]["RXqualsubDown"])==4 ||Convert.ToInt32(dt.Rows[row]["RXqualsubDown"])==5 )
					lblRxQualSubDL.BackColor=Color.Yellow;
				else if(Convert.ToInt32(dt.Rows[row]["RXqualsubDown"])==6 || Convert.ToInt32(dt.Rows[row]["RXqualsubDown"])==7)
					lblRxQualSubDL.BackColor=Color.Red;

			// Base-station and mobile power levels come from the row or, when empty, from the
			// nearest later row whose field is not DBNull.
			this.lblBsPwrLevVal.Text=dt.Rows[row]["BSpowerlevel"].ToString();
			this.lblMSPwrLevVal.Text=dt.Rows[row]["MSpowerlevel"].ToString();
			if(this.lblBsPwrLevVal.Text==null ||this.lblBsPwrLevVal.Text==string.Empty)
			{
				for(int pos=row+1;pos<dt.Rows.Count;pos++)
				{
					if(dt.Rows[pos]["BSpowerlevel"] !=System.DBNull.Value)
					{
						this.lblBsPwrLevVal.Text=dt.Rows[pos]["BSpowerlevel"].ToString().Trim();
						break;

					}
				}

			}
			if(this.lblMSPwrLevVal.Text==null ||this.lblMSPwrLevVal.Text==string.Empty)
			{
				for(int pos=row+1;pos<dt.Rows.Count;pos++)
				{
					if(dt.Rows[pos]["MSpowerlevel"] !=System.DBNull.Value)
					{
						this.lblMSPwrLevVal.Text=dt.Rows[pos]["MSpowerlevel"].ToString().Trim();
						break;
					}
				}
			}

			// A neighbour with a cell pointer is shown as FilterInvalidCell's result for the
			// label's current text and the pointer, followed by the RX level in parentheses.
			if(dt.Rows[row]["CellpointerNCell1"].ToString().Trim()!="")
				this.lblNCell1Val.Text=string.Format("{0}({1})",FilterInvalidCell(this.lblNCell1Val.Text, dt.Rows[row]["CellpointerNCell1"].ToString()),dt.Rows[row]["RXlevelNCell1"].ToString());
			else
			{
				// Without a pointer, the neighbour is described by its BCCH and a BSIC built as
				// NCC times 8 plus BCC, so NCC 3 and BCC 5 give 29. A parse failure is swallowed,
				// and the label keeps its previous text, as it also does when NCC is empty.
				try
				{
					if(dt.Rows[row]["NCCNCell1"].ToString()!="")
					{
						int BSIC=int.Parse(dt.Rows[row]["NCCNCell1"].ToString())*8+int.Parse(dt.Rows[row]["BCCNCell1"].ToString());
						this.lblNCell1Val.Text="BCCH:"+dt.Rows[row]["BCCHNCell1"].ToString()+",BSIC:"+BSIC.ToString()+"("+dt.Rows[row]["RXlevelNCell1"].ToString()+")";
                    }
				}
				catch(Exception)
				{
				}


			}
			// Neighbour cells 2 to 6 repeat the same rule with their own columns and labels. Cell
			// 4 tests NCC before entering the try block, with the same outcome.
			if(dt.Rows[row]["CellpointerNCell2"].ToString().Trim()!="")
				this.lblNCell2Val.Text=string.Format("{0}({1})",FilterInvalidCell(this.lblNCell2Val.Text, dt.Rows[row]["CellpointerNCell2"].ToString()),dt.Rows[row]["RXlevelNCell2"].ToString());
			else
			{
				try
				{
					if(dt.Rows[row]["NCCNCell2"].ToString()!="")
					{
						int BSIC=int.Parse(dt.Rows[row]["NCCNCell2"].ToString())*8+int.Parse(dt.Rows[row]["BCCNCell2"].ToString());
						this.lblNCell2Val.Text="BCCH:"+dt.Rows[row]["BCCHNCell2"].ToString()+",BSIC:"+BSIC.ToString()+"("+dt.Rows[row]["RXlevelNCell2"].ToString()+")";
                    }

				}
				catch(Exception)
				{
				}

			}
			if(dt.Rows[row]["CellpointerNCell3"].ToString().Trim()!="")
				this.lblNCell3Val.Text=string.Format("{0}({1})",FilterInvalidCell(this.lblNCell3Val.Text, dt.Rows[row]["CellpointerNCell3"].ToString()),dt.Rows[row]["RXlevelNCell3"].ToString());
			else
			{
				try
				{
					if(dt.Rows[row]["NCCNCell3"].ToString()!="")
					{
						int BSIC=int.Parse(dt.Rows[row]["NCCNCell3"].ToString())*8+int.Parse(dt.Rows[row]["BCCNCell3"].ToString());
						this.lblNCell3Val.Text="BCCH:"+dt.Rows[row]["BCCHNCell3"].ToString()+",BSIC:"+BSIC.ToString()+"("+dt.Rows[row]["RXlevelNCell3"].ToString()+")";
                    }
				}
				catch(Exception)
				{
				}

			}
            
			if(dt.Rows[row]["CellpointerNCell4"].ToString().Trim()!="")
				this.lblNCell4Val.Text=string.Format("{0}({1})",FilterInvalidCell(this.lblNCell4Val.Text, dt.Rows[row]["CellpointerNCell4"].ToString()),dt.Rows[row]["RXlevelNCell4"].ToString());
			else if(dt.Rows[row]["NCCNCell4"].ToString()!="")
			{
				try
				{
					int BSIC=int.Parse(dt.Rows[row]["NCCNCell4"].ToString())*8+int.Parse(dt.Rows[row]["BCCNCell4"].ToString());
					this.lblNCell4Val.Text="BCCH:"+dt.Rows[row]["BCCHNCell4"].ToString()+",BSIC:"+BSIC.ToString()+"("+dt.Rows[row]["RXlevelNCell4"].ToString()+")";
                }
				catch(Exception)
				{
				}



			}
			if(dt.Rows[row]["CellpointerNCell5"].ToString().Trim()!="")
				this.lblNCell5Val.Text=string.Format("{0}({1})",FilterInvalidCell(this.lblNCell5Val.Text, dt.Rows[row]["CellpointerNCell5"].ToString()),dt.Rows[row]["RXlevelNCell5"].ToString());
			else
			{
				try
				{
					if(dt.Rows[row]["NCCNCell5"].ToString()!="")
					{
						int BSIC=int.Parse(dt.Rows[row]["NCCNCell5"].ToString())*8+int.Parse(dt.Rows[row]["BCCNCell5"].ToString());
						this.lblNCell5Val.Text="BCCH:"+dt.Rows[row]["BCCHNCell5"].ToString()+",BSIC:"+BSIC.ToString()+"("+dt.Rows[row]["RXlevelNCell5"].ToString()+")";
                    }
				}
				catch(Exception)
				{
				}


			}
			if(dt.Rows[row]["CellpointerNCell6"].ToString().Trim()!="")
				this.lblNCell6Val.Text=string.Format("{0}({1})",FilterInvalidCell(this.lblNCell6Val.Text, dt.Rows[row]["CellpointerNCell6"].ToString()),dt.Rows[row]["RXlevelNCell6"].ToString());
			else
			{

				try
				{
					if(dt.Rows[row]["NCCNCell6"].ToString()!="")
					{
						int BSIC=int.Parse(dt.Rows[row]["NCCNCell6"].ToString())*8+int.Parse(dt.Rows[row]["BCCNCell6"].ToString());
						this.lblNCell6Val.Text="BCCH:"+dt.Rows[row]["BCCHNCell6"].ToString()+",BSIC:"+BSIC.ToString()+"("+dt.Rows[row]["RXlevelNCell6"].ToString()+")";
                    }
				}
				catch(Exception)
				{
				}


			}
			// When isplaying is false, the bottom axis shows a window 200 units wide around the
			// cursor: 1 to 201 near the start, Maximum-200 to Maximum near the end, and otherwise
			// cursor-100 to cursor+100. A cursor at 350 gives 250 to 450; with Maximum 1000, a
			// cursor at 950 gives 800 to 1000.
			if(!this.isplaying)
			{
				double minValue=this.tchartMTRPlaying.Axes.Bottom.Minimum;
				double maxValue=this.tchartMTRPlaying.Axes.Bottom.Maximum;
				if(cursortoolPlaying.XValue<100)
				{
					minValue=1;
					maxValue=minValue+200;
				}
				else if(cursortoolPlaying.XValue>this.hsbProgress.Maximum-100)
				{
					maxValue=this.hsbProgress.Maximum;
					minValue=maxValue-200;
				}
				else
				{
					minValue=cursortoolPlaying.XValue-100;
					maxValue=minValue+200;
				}

				this.tchartMTRPlaying.Axes.Bottom.SetMinMax(minValue,maxValue);

				// The reason list is searched for the item whose first column, parsed as an
				// integer, equals the slider value. With no match, sel stays -1, which clears the
				// list's selection.
				int sel=-1;
				for(int j=0;j<this.lstboxReason.Items.Count;j++)
				{
					System.Data.DataRowView reasonRow=(System.Data.DataRowView)this.lstboxReason.Items[j];
					int value=int.Parse(reasonRow.Row.ItemArray[0].ToString());
					if( this.hsbProgress.Value==value)
					{
						sel=j;
						break;
					}

				}
				// The SelectedIndexChanged handler is detached while the selection is set, so
				// lstboxReason_SelectedIndexChanged does not run for this change, and it is
				// reattached afterwards.
				this.lstboxReason.SelectedIndexChanged-=new System.EventHandler(lstboxReason_SelectedIndexChanged);
				this.lstboxReason.SelectedIndex=sel;
				this.lstboxReason.SelectedIndex=sel;
				this.lstboxReason.SelectedIndexChanged+=new System.EventHandler(lstboxReason_SelectedIndexChanged);
			}


			// The chart is refreshed again so the axis range set above, when there is one, is
			// drawn.
			this.tchartMTRPlaying.Refresh();

		}
       
    }
}
