/*
 * Shows a text report for one connection event, one data row per page, with first, previous, next
 * and last page buttons. The constructor stores the header values and the page count Occour. Load
 * sets the page labels and button states, then starts a background query for the rows matching
 * PMR_ID, EventCode and CauseCode. When the query finishes, its rows are kept in dt and the
 * current page is listed. Each navigation handler clears the list box, changes page and label1,
 * lists row page-1 and toggles the buttons, so page stays between 1 and Occour.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Mitavel.DataService;
using PELNOTEC.ENoss.Framework.Services;


namespace Mitavel.Zenderel.PMR
{
	/// <summary>
	/// Summary description for frmConnIdReport.
	/// </summary>
	public class frmConnIdReport : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.Button button4;

		/// <summary>
		/// These header values are repeated unchanged at the top of every page; only the rows of dt
		/// vary per page.
		/// </summary>
		private string CellByCGI;
		private string Start;
		private string Stop;
		private string Event;
		private string Cause;
		private int EventCode;
		private int CauseCode;
		private int ConnId;
		private string RecordName;
		private string BSC;
		private int PMR_ID;
		/// <summary>
		/// Page count, shown in label3 and read back from there by the last-page button. It also
		/// decides whether the navigation buttons start enabled.
		/// </summary>
		private int Occour;
		/// <summary>
		/// One-based page number; the row shown is dt.Rows[page-1].
		/// </summary>
		private int page = 1;
		/// <summary>
		/// Stays null until the query completes; list returns early while it is null.
		/// </summary>
		private DataTable dt;
		private Mitavel.DataService.CommonDataService dataService;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmConnIdReport(string CellByCGI,string Start,string Stop,string Event,string Cause,int ConnId,string RecordName,string BSC,int PMR_ID,int EventCode,int CauseCode,int Occour)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.CellByCGI = CellByCGI;
			this.Start=Start;
			this.Stop = Stop;
			this.Event = Event;
			this.Cause = Cause;
			this.ConnId = ConnId;
			this.RecordName = RecordName;
			this.BSC = BSC;
			this.PMR_ID = PMR_ID;
			this.EventCode = EventCode;
			this.CauseCode = CauseCode;
			this.Occour = Occour;
			
			dataService=new Mitavel.DataService.CommonDataService();
			dataService.GetDataFinished+=new EventHandler(dataService_GetDataFinished);
		}

		/// <summary>
		/// Clean up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmConnIdReport));
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.button3 = new System.Windows.Forms.Button();
			this.button4 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			this.listBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.listBox1.ItemHeight = 12;
			this.listBox1.Location = new System.Drawing.Point(0, 0);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(664, 460);
			this.listBox1.TabIndex = 0;
			// 
			// button1
			// 
			this.button1.Enabled = false;
			this.button1.Location = new System.Drawing.Point(360, 472);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(56, 23);
			this.button1.TabIndex = 1;
			this.button1.Text = "上一页";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.Enabled = false;
			this.button2.Location = new System.Drawing.Point(416, 472);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(56, 23);
			this.button2.TabIndex = 2;
			this.button2.Text = "下一页";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(560, 472);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(16, 23);
			this.label1.TabIndex = 3;
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(544, 472);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(16, 23);
			this.label2.TabIndex = 4;
			this.label2.Text = "第";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(616, 472);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(16, 23);
			this.label3.TabIndex = 5;
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(576, 472);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(16, 23);
			this.label4.TabIndex = 6;
			this.label4.Text = "页";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(632, 472);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(16, 23);
			this.label5.TabIndex = 7;
			this.label5.Text = "页";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(600, 472);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(16, 23);
			this.label6.TabIndex = 8;
			this.label6.Text = "共";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// button3
			// 
			this.button3.Enabled = false;
			this.button3.Location = new System.Drawing.Point(304, 472);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(56, 23);
			this.button3.TabIndex = 9;
			this.button3.Text = "首页";
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// button4
			// 
			this.button4.Enabled = false;
			this.button4.Location = new System.Drawing.Point(472, 472);
			this.button4.Name = "button4";
			this.button4.Size = new System.Drawing.Size(56, 23);
			this.button4.TabIndex = 10;
			this.button4.Text = "尾页";
			this.button4.Click += new System.EventHandler(this.button4_Click);
			// 
			// frmConnIdReport
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(664, 506);
			this.Controls.Add(this.button4);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.listBox1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(672, 540);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(672, 540);
			this.Name = "frmConnIdReport";
			this.Text = "frmConnIdReport";
			this.Load += new System.EventHandler(this.frmConnIdReport_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void frmConnIdReport_Load(object sender, System.EventArgs e)
		{
			label3.Text=Occour.ToString();
			label1.Text=page.ToString();
			button1.Enabled=false;
			// With Occour 0 neither branch runs, so all four buttons keep the disabled state set
			// in InitializeComponent.
			if(Occour==1)
			{
				button2.Enabled=false;
				button3.Enabled=false;
				button4.Enabled=false;
			}
			if(Occour>1)
			{
				button2.Enabled=true;
				button3.Enabled=true;
				button4.Enabled=true;
			}
			// Rows are filtered only by PMR_ID, EventCode and CauseCode, and the current page
			// picks which of them is listed.
			string sql="select * from T_WY_CTR_CELL_TRANS where PMR_ID="+PMR_ID+" and EventCode="+EventCode+" and CauseCode="+CauseCode;
			dataService.BeginQuery(sql);
		}
		private void dataService_GetDataFinished(object sender, System.EventArgs e)
		{
			// Runs when the background query completes; with no rows nothing is listed and the
			// list box stays empty. A page chosen before the rows arrived is listed now.
			dt=dataService.EndQuery();
			if(dt.Rows.Count!=0)
				list(page-1);
		}
		/// <summary>
		/// Appends one page of lines for row i and never clears, so every caller clears listBox1
		/// first.
		/// </summary>
		private void list(int i)
		{
			if(dt==null)
				return;
			listBox1.Items.Add("\tEVENT DATA");
			listBox1.Items.Add("\t-------------");
			listBox1.Items.Add("\tRecoding Name:\t\t\t\t\t"+RecordName);
			listBox1.Items.Add("\tConnection Identity:\t\t\t\t"+ConnId);
			listBox1.Items.Add("\tStart:\t\t\t\t\t\t"+Start);
			listBox1.Items.Add("\tStop:\t\t\t\t\t\t"+Stop);
			listBox1.Items.Add("\tAccess Cell:\t\t\t\t\t"+CellByCGI);
			listBox1.Items.Add("\tBSC:\t\t\t\t\t\t"+BSC);
			listBox1.Items.Add("\r\n");

			listBox1.Items.Add("\tTime:\t\t\t\t\t\t"+dt.Rows[i]["Time"].ToString());
			listBox1.Items.Add("\tEvent Type:\t\t\t\t\t"+Event);
			// An empty cause prints a placeholder line instead of a blank value.
			if(Cause!=string.Empty)
				listBox1.Items.Add("\tCause Type:\t\t\t\t\t"+Cause);
			else
				listBox1.Items.Add("\tCause Type:\t\t\t\t\t-----:---");
			listBox1.Items.Add("\r\n");

			listBox1.Items.Add("\tConnection Reference:\t\t\t\t"+dt.Rows[i]["ConnRef"].ToString());
			listBox1.Items.Add("\r\n");

			listBox1.Items.Add("\tSERVING CELL");
			// The cell shown is the first non-empty value of CellP, then CGIP, then CellPS.
			if(dt.Rows[i]["CellP"].ToString()!=string.Empty)
				listBox1.Items.Add("\tCell:\t\t\t\t\t\t"+dt.Rows[i]["CellP"].ToString());
			else if(dt.Rows[i]["CGIP"].ToString()!=string.Empty)
				listBox1.Items.Add("\tCell:\t\t\t\t\t\t"+dt.Rows[i]["CGIP"].ToString());
			else
				listBox1.Items.Add("\tCell:\t\t\t\t\t\t"+dt.Rows[i]["CellPS"].ToString());

			// The column must hold integer text for int.Parse; 0 prints valid, any other number
			// invalid.
			if(int.Parse(dt.Rows[i]["ChanDesS"].ToString())==0)
				listBox1.Items.Add("\tChannel description:\t\t\t\tvalid");
			else
				listBox1.Items.Add("\tChannel description:\t\t\t\tinvalid");
				
			listBox1.Items.Add("\tSDCCH or TCH Time Slot No:\t\t\t"+dt.Rows[i]["SlotS"].ToString());
			listBox1.Items.Add("\tSubchannel No:\t\t\t\t\t"+dt.Rows[i]["SubChanNoS"].ToString());
			listBox1.Items.Add("\tSubchannal Type:\t\t\t\t"+dt.Rows[i]["ChannTypeS"].ToString());
			listBox1.Items.Add("\r\n");

			listBox1.Items.Add("\tCHANNEL SELECTOR SERVING CELL");
			listBox1.Items.Add("\tFrequency Hopping Activated:\t\t\t"+dt.Rows[i]["HOPS"].ToString());
			listBox1.Items.Add("\tTraining Sequence Code:\t\t\t\t"+dt.Rows[i]["TSCS"].ToString());
			listBox1.Items.Add("\tARFCN:\t\t\t\t\t\t"+dt.Rows[i]["ArfcnHsnS"].ToString());
			listBox1.Items.Add("\r\n");

			listBox1.Items.Add("\tTARGET CELL");
			// Same fallback as the serving cell: CellT, then CGIT, then CellPT.
			if(dt.Rows[i]["CellT"].ToString()!=string.Empty)
				listBox1.Items.Add("\tCell:\t\t\t\t\t\t"+dt.Rows[i]["CellT"].ToString());
			else if(dt.Rows[i]["CGIT"].ToString()!=string.Empty)
				listBox1.Items.Add("\tCell:\t\t\t\t\t\t"+dt.Rows[i]["CGIT"].ToString());
			else
				listBox1.Items.Add("\tCell:\t\t\t\t\t\t"+dt.Rows[i]["CellPT"].ToString());

			if(int.Parse(dt.Rows[i]["ChanDesT"].ToString())==0)
				listBox1.Items.Add("\tChannel description:\t\t\t\tvalid");
			else
				listBox1.Items.Add("\tChannel description:\t\t\t\tinvalid");
				
			listBox1.Items.Add("\tSDCCH or TCH Time Slot No:\t\t\t"+dt.Rows[i]["SlotT"].ToString());
			listBox1.Items.Add("\tSubchannel Type:\t\t\t\t"+dt.Rows[i]["ChannTypeT"].ToString());
			listBox1.Items.Add("\tSubchannel Speech Version:\t\t\t"+dt.Rows[i]["SpeechVer"].ToString());
			listBox1.Items.Add("\r\n");

			listBox1.Items.Add("\tCHANNEL SELECTOR TARGET CELL");
			listBox1.Items.Add("\tFrequency Hopping Activated:\t\t\t"+dt.Rows[i]["HOPT"].ToString());
			listBox1.Items.Add("\tTraining Sequence Code:\t\t\t\t"+dt.Rows[i]["TSCT"].ToString());
			listBox1.Items.Add("\tARFCN:\t\t\t\t\t\t"+dt.Rows[i]["ArfcnHsnT"].ToString());
		}
		private void button2_Click(object sender, System.EventArgs e)
		{
			listBox1.Items.Clear();
			// page is 1-based and row index is page-1. Example: Occour 3, page 1 moves to page 2 and
			// leaves Next on; from page 2 the else branch reaches page 3 and turns Next off.
			if(page+1<Occour)
			{
				page+=1;
				button1.Enabled=true;
				label1.Text=page.ToString();
				list(page-1);
				
			}
			else
			{
				if(page+1==Occour)
				{
					page+=1;
					button1.Enabled=true;
					button2.Enabled=false;
					label1.Text=page.ToString();
					list(page-1);
				}
			}
		}

		/// <summary>
		/// Example: from page 3, page-1 is 2, which is greater than 1, so page becomes 2 and
		/// Previous stays on. From page 2 the else branch moves to page 1 and disables Previous.
		/// Next is re-enabled in both cases.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			listBox1.Items.Clear();
			if(page-1>1)
			{
				page-=1;
				button2.Enabled=true;
				label1.Text=page.ToString();
				list(page-1);
			}
			else
			{
				if(page-1==1)
				{
					page-=1;
					button2.Enabled=true;
					button1.Enabled=false;
					label1.Text=page.ToString();
					list(page-1);
				}
			}
		}

		/// <summary>
		/// Jumps to row 0. If dt is still null, nothing is listed, but the page label and buttons
		/// are still reset.
		/// </summary>
		private void button3_Click(object sender, System.EventArgs e)
		{
			listBox1.Items.Clear();
			page=1;
			label1.Text=page.ToString();
			list(0);
			button1.Enabled=false;
			// Next is enabled only when more than one page exists.
			button2.Enabled=Occour>1;
		}

		private void button4_Click(object sender, System.EventArgs e)
		{
			listBox1.Items.Clear();
			// label3 holds Occour as set in Load, so this moves to the last page.
			page=int.Parse(label3.Text);
			label1.Text=page.ToString();
			list(page-1);
			button2.Enabled=false;
			// Previous is enabled only if there is an earlier page; for example, with Occour 1 it
			// stays off.
			button1.Enabled=page>1;
		}
		
	}
}
