/*
 * Dialog that shows SQI statistics in a fixed grid of labels: three band rows and a total row,
 * with columns for count, percent and average. InitializeForm fills each band row through ShowBand
 * and fills the total row directly. Every value is formatted with two decimals. A zero divisor
 * shows 0 instead of dividing, so empty input displays zeros rather than NaN.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mitavel.Zenderel.PMR
{
	/// <summary>
	/// SQI信号质量统计：一个MTR记录的SQI按好(>16.5)、中(4.5~16.5)、差(≤4.5)三档的采样数、百分比和平均SQI。
	/// </summary>
	public class SQICount : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblBand;
		private System.Windows.Forms.Label lblCountTitle;
		private System.Windows.Forms.Label lblPercentTitle;
		private System.Windows.Forms.Label lblAvgTitle;
		private System.Windows.Forms.Label lblUp16;
		private System.Windows.Forms.Label lblUp16Count;
		private System.Windows.Forms.Label lblUp16Percent;
		private System.Windows.Forms.Label lblUp16Avg;
		private System.Windows.Forms.Label lblIn;
		private System.Windows.Forms.Label lblInCount;
		private System.Windows.Forms.Label lblInPercent;
		private System.Windows.Forms.Label lblInAvg;
		private System.Windows.Forms.Label lblUnder;
		private System.Windows.Forms.Label lblUnderCount;
		private System.Windows.Forms.Label lblUnderPercent;
		private System.Windows.Forms.Label lblUnderAvg;
		private System.Windows.Forms.Label lblAll;
		private System.Windows.Forms.Label lblAllCount;
		private System.Windows.Forms.Label lblAllAvg;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SQICount()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			this.lblBand = new System.Windows.Forms.Label();
			this.lblCountTitle = new System.Windows.Forms.Label();
			this.lblPercentTitle = new System.Windows.Forms.Label();
			this.lblAvgTitle = new System.Windows.Forms.Label();
			this.lblUp16 = new System.Windows.Forms.Label();
			this.lblUp16Count = new System.Windows.Forms.Label();
			this.lblUp16Percent = new System.Windows.Forms.Label();
			this.lblUp16Avg = new System.Windows.Forms.Label();
			this.lblIn = new System.Windows.Forms.Label();
			this.lblInCount = new System.Windows.Forms.Label();
			this.lblInPercent = new System.Windows.Forms.Label();
			this.lblInAvg = new System.Windows.Forms.Label();
			this.lblUnder = new System.Windows.Forms.Label();
			this.lblUnderCount = new System.Windows.Forms.Label();
			this.lblUnderPercent = new System.Windows.Forms.Label();
			this.lblUnderAvg = new System.Windows.Forms.Label();
			this.lblAll = new System.Windows.Forms.Label();
			this.lblAllCount = new System.Windows.Forms.Label();
			this.lblAllAvg = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblBand
			// 
			this.lblBand.Location = new System.Drawing.Point(16, 16);
			this.lblBand.Name = "lblBand";
			this.lblBand.Size = new System.Drawing.Size(88, 23);
			this.lblBand.TabIndex = 0;
			this.lblBand.Text = "等级";
			this.lblBand.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblCountTitle
			// 
			this.lblCountTitle.Location = new System.Drawing.Point(112, 16);
			this.lblCountTitle.Name = "lblCountTitle";
			this.lblCountTitle.Size = new System.Drawing.Size(80, 23);
			this.lblCountTitle.TabIndex = 1;
			this.lblCountTitle.Text = "采样数";
			this.lblCountTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblPercentTitle
			// 
			this.lblPercentTitle.Location = new System.Drawing.Point(200, 16);
			this.lblPercentTitle.Name = "lblPercentTitle";
			this.lblPercentTitle.Size = new System.Drawing.Size(80, 23);
			this.lblPercentTitle.TabIndex = 2;
			this.lblPercentTitle.Text = "百分比";
			this.lblPercentTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblAvgTitle
			// 
			this.lblAvgTitle.Location = new System.Drawing.Point(288, 16);
			this.lblAvgTitle.Name = "lblAvgTitle";
			this.lblAvgTitle.Size = new System.Drawing.Size(80, 23);
			this.lblAvgTitle.TabIndex = 3;
			this.lblAvgTitle.Text = "平均SQI";
			this.lblAvgTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblUp16
			// 
			this.lblUp16.Location = new System.Drawing.Point(16, 40);
			this.lblUp16.Name = "lblUp16";
			this.lblUp16.Size = new System.Drawing.Size(88, 23);
			this.lblUp16.TabIndex = 4;
			this.lblUp16.Text = "好(>16.5)";
			this.lblUp16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblUp16Count
			// 
			this.lblUp16Count.Location = new System.Drawing.Point(112, 40);
			this.lblUp16Count.Name = "lblUp16Count";
			this.lblUp16Count.Size = new System.Drawing.Size(80, 23);
			this.lblUp16Count.TabIndex = 5;
			this.lblUp16Count.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblUp16Percent
			// 
			this.lblUp16Percent.Location = new System.Drawing.Point(200, 40);
			this.lblUp16Percent.Name = "lblUp16Percent";
			this.lblUp16Percent.Size = new System.Drawing.Size(80, 23);
			this.lblUp16Percent.TabIndex = 6;
			this.lblUp16Percent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblUp16Avg
			// 
			this.lblUp16Avg.Location = new System.Drawing.Point(288, 40);
			this.lblUp16Avg.Name = "lblUp16Avg";
			this.lblUp16Avg.Size = new System.Drawing.Size(80, 23);
			this.lblUp16Avg.TabIndex = 7;
			this.lblUp16Avg.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblIn
			// 
			this.lblIn.Location = new System.Drawing.Point(16, 64);
			this.lblIn.Name = "lblIn";
			this.lblIn.Size = new System.Drawing.Size(88, 23);
			this.lblIn.TabIndex = 8;
			this.lblIn.Text = "中(4.5~16.5)";
			this.lblIn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblInCount
			// 
			this.lblInCount.Location = new System.Drawing.Point(112, 64);
			this.lblInCount.Name = "lblInCount";
			this.lblInCount.Size = new System.Drawing.Size(80, 23);
			this.lblInCount.TabIndex = 9;
			this.lblInCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblInPercent
			// 
			this.lblInPercent.Location = new System.Drawing.Point(200, 64);
			this.lblInPercent.Name = "lblInPercent";
			this.lblInPercent.Size = new System.Drawing.Size(80, 23);
			this.lblInPercent.TabIndex = 10;
			this.lblInPercent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblInAvg
			// 
			this.lblInAvg.Location = new System.Drawing.Point(288, 64);
			this.lblInAvg.Name = "lblInAvg";
			this.lblInAvg.Size = new System.Drawing.Size(80, 23);
			this.lblInAvg.TabIndex = 11;
			this.lblInAvg.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblUnder
			// 
			this.lblUnder.Location = new System.Drawing.Point(16, 88);
			this.lblUnder.Name = "lblUnder";
			this.lblUnder.Size = new System.Drawing.Size(88, 23);
			this.lblUnder.TabIndex = 12;
			this.lblUnder.Text = "差(≤4.5)";
			this.lblUnder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblUnderCount
			// 
			this.lblUnderCount.Location = new System.Drawing.Point(112, 88);
			this.lblUnderCount.Name = "lblUnderCount";
			this.lblUnderCount.Size = new System.Drawing.Size(80, 23);
			this.lblUnderCount.TabIndex = 13;
			this.lblUnderCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblUnderPercent
			// 
			this.lblUnderPercent.Location = new System.Drawing.Point(200, 88);
			this.lblUnderPercent.Name = "lblUnderPercent";
			this.lblUnderPercent.Size = new System.Drawing.Size(80, 23);
			this.lblUnderPercent.TabIndex = 14;
			this.lblUnderPercent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblUnderAvg
			// 
			this.lblUnderAvg.Location = new System.Drawing.Point(288, 88);
			this.lblUnderAvg.Name = "lblUnderAvg";
			this.lblUnderAvg.Size = new System.Drawing.Size(80, 23);
			this.lblUnderAvg.TabIndex = 15;
			this.lblUnderAvg.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblAll
			// 
			this.lblAll.Location = new System.Drawing.Point(16, 112);
			this.lblAll.Name = "lblAll";
			this.lblAll.Size = new System.Drawing.Size(88, 23);
			this.lblAll.TabIndex = 16;
			this.lblAll.Text = "合计";
			this.lblAll.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblAllCount
			// 
			this.lblAllCount.Location = new System.Drawing.Point(112, 112);
			this.lblAllCount.Name = "lblAllCount";
			this.lblAllCount.Size = new System.Drawing.Size(80, 23);
			this.lblAllCount.TabIndex = 17;
			this.lblAllCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblAllAvg
			// 
			this.lblAllAvg.Location = new System.Drawing.Point(288, 112);
			this.lblAllAvg.Name = "lblAllAvg";
			this.lblAllAvg.Size = new System.Drawing.Size(80, 23);
			this.lblAllAvg.TabIndex = 18;
			this.lblAllAvg.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// SQICount
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(384, 144);
			this.Controls.Add(this.lblAllAvg);
			this.Controls.Add(this.lblAllCount);
			this.Controls.Add(this.lblAll);
			this.Controls.Add(this.lblUnderAvg);
			this.Controls.Add(this.lblUnderPercent);
			this.Controls.Add(this.lblUnderCount);
			this.Controls.Add(this.lblUnder);
			this.Controls.Add(this.lblInAvg);
			this.Controls.Add(this.lblInPercent);
			this.Controls.Add(this.lblInCount);
			this.Controls.Add(this.lblIn);
			this.Controls.Add(this.lblUp16Avg);
			this.Controls.Add(this.lblUp16Percent);
			this.Controls.Add(this.lblUp16Count);
			this.Controls.Add(this.lblUp16);
			this.Controls.Add(this.lblAvgTitle);
			this.Controls.Add(this.lblPercentTitle);
			this.Controls.Add(this.lblCountTitle);
			this.Controls.Add(this.lblBand);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SQICount";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "信号质量统计";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 显示统计结果。count为有SQI的采样总数，countUp16、countIn、countUnder为好、中、差三档的采样数；
		/// sumAll、sumUp16、sumIn、sumUnder为对应的SQI之和。窗体显示后再调用时标签随之更新。
		/// </summary>
		public void InitializeForm(int count, int countUp16, int countIn, int countUnder, int sumAll, int sumUp16, int sumIn, int sumUnder)
		{
			// Every band divides by the overall count for its percent, e.g. countUp16 = 30 and
			// count = 120 give 25.00%, and sumUp16 = 600 gives an average of 20.00.
			ShowBand(lblUp16Count, lblUp16Percent, lblUp16Avg, countUp16, sumUp16, count);
			ShowBand(lblInCount, lblInPercent, lblInAvg, countIn, sumIn, count);
			ShowBand(lblUnderCount, lblUnderPercent, lblUnderAvg, countUnder, sumUnder, count);
			lblAllCount.Text = count.ToString();
			// The total row has no percent label; its average is sumAll / count, or 0 when count
			// is 0.
			lblAllAvg.Text = (count == 0 ? 0 : (double)sumAll / count).ToString("0.00");
		}

		/// <summary>
		/// 一档的采样数、占总数的百分比和平均SQI；没有采样时百分比和平均值显示0。
		/// </summary>
		private void ShowBand(Label lblCount, Label lblPercent, Label lblAvg, int bandCount, int bandSum, int count)
		{
			lblCount.Text = bandCount.ToString();
			// 100.0 makes the division floating point, so 1 of 3 samples shows 33.33% instead of a
			// truncated whole number.
			lblPercent.Text = (count == 0 ? 0 : bandCount * 100.0 / count).ToString("0.00") + "%";
			// The cast keeps the fraction, e.g. a sum of 7 over 2 samples shows 3.50 rather than
			// 3.00.
			lblAvg.Text = (bandCount == 0 ? 0 : (double)bandSum / bandCount).ToString("0.00");
		}
	}
}
