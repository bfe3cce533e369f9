/*
 * Shows, for one PMR_ID, averages of before and after handover measurement columns per target
 * cell, and on selection the individual handover events of that cell. Both queries run
 * asynchronously through CommonDataService. BeginQuery starts a query, and its GetDataFinished
 * event calls dataService_GetDataFinished, which ends the query and routes the table by the
 * queryKind field. A value of 1 means the summary, loaded at form load into the top grid. A value
 * of 2 means the detail, loaded into the bottom grid on a row or cell change. The bottom grid sits
 * behind a collapsible splitter that is collapsed at load and opened when a detail query returns
 * rows.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Mitavel.Common;
using Mitavel.DataService;
using System.Web.Services.Protocols;
using System.Data.SqlClient;
using System.Data;
using Dalvonor2.eNoss.Views;
using PELNOTEC.ENoss.UILibrary;
using Mitavel.Utils.statusUserBar;
using Mitavel.Utils;
using log4net;

namespace Mitavel.Zenderel.PMR
{
   public class frmHandOverStastics : System.Windows.Forms.Form
	{
		
		/// <summary>
		/// Column layout for the detail grid gridControl1.
		/// </summary>
		private string ResGridXmlPath = AppDomain.CurrentDomain.BaseDirectory + @"Resources\MetaDefines\CTR数据查询_frmHandOverStastics.xml";
		/// <summary>
		/// 小区的初始化文件路径
		/// </summary>
		private string InitGridXmlPath = AppDomain.CurrentDomain.BaseDirectory + @"Resources\MetaDefines\CTR数据查询_frmHandnum2.xml";
		/// <summary>
		/// 0 until Load runs, 1 for the summary query and 2 for the detail query. With 0, the
		/// finished handler does nothing and the result is not ended.
		/// </summary>
		private int queryKind=0;

		/// <summary>
		/// Embedded as a number in every subquery of both queries, limiting all rows to this one
		/// PMR_ID.
		/// </summary>
		private int PMR_ID;
		public frmHandOverStastics(int PMR_ID,string tabbedDocumentName)
		{
			InitializeComponent();
			this.PMR_ID=PMR_ID;
            this.tabbedDocumentName = tabbedDocumentName;
			// Subscribed in the constructor so the result of the query started in Load is handled.
			dataService = new CommonDataService();
			dataService.GetDataFinished += new EventHandler(dataService_GetDataFinished);
		}

		#region 数据请求完成后刷新表格控件的显示内容以显示所检索到的数据
		/// <summary>
		/// 数据请求完成后刷新表格控件的显示内容以显示所检索到的数据。
		/// </summary>
		/// <param name="sender">事件的发送者。</param>
		/// <param name="e">参数列表。</param>
		private void dataService_GetDataFinished(object sender, EventArgs e)
		{
			// Paired with FormIcon.GetNewImage, which is called whenever a query starts.
			FormIcon.GetOldImage();
			// queryKind is read when the result arrives, so if a row change sets it to 2 while the
			// summary is still running, the summary result is routed to the detail grid.
			if(queryKind==1)
			{
				statusControl.setOnePanelText(1,Application.StatusTextBegin);
				DataTable dt = dataService.EndQuery();
                if (dt.Rows.Count > 0)
                    statusControl.setOnePanelText(1, Application.StatusTextEnd);
                else
                    statusControl.setOnePanelText(1, Application.StatusTextNoData);
                // The summary grid is refilled even with no rows, which clears any earlier
                // contents.
                this.gridControl3.InitControl(this.InitGridXmlPath, dt);
			}
			if(queryKind==2)
			{
				statusControl.setOnePanelText(1,Application.StatusTextBegin);
				DataTable dt = dataService.EndQuery();
                if (dt.Rows.Count <= 0)
                    statusControl.setOnePanelText(1, Application.StatusTextNoData);
                else
                {
                    // The detail area opens only when the query returns rows; an empty result
                    // leaves it as it is.
                    if(collapsibleSplitter1.IsCollapsed)
                        collapsibleSplitter1.ToggleState(); 
                    statusControl.setOnePanelText(1, Application.StatusTextEnd);
                }
                // Refilled even when empty, so selecting a cell without events clears the previous
                // detail rows.
                this.gridControl1.InitControl(this.ResGridXmlPath, dt);
			}
		}
		#endregion

		#region		Windows Form Designer generated code

		/// <summary>
		/// Detail grid docked at the bottom and hidden or shown by collapsibleSplitter1.
		/// </summary>
		private PELNOTEC.ENoss.UILibrary.GridControl gridControl1;
		/// <summary>
		/// Summary grid filling the remaining space; its RowChanged and CellSelectedChanged events
		/// start the detail query.
		/// </summary>
		private PELNOTEC.ENoss.UILibrary.GridControl gridControl3;
		private System.ComponentModel.Container components = null;
		private string tabbedDocumentName;
		private CollapsibleSplitter collapsibleSplitter1;
		/// <summary>
		/// Panel 1 shows the begin, end and no-data texts for both queries.
		/// </summary>
		private staUserBar statusControl;
		/// <summary>
		/// Created in Load from tabbedDocumentName, before the first query starts.
		/// </summary>
		private frmIcon FormIcon;
		/// <summary>
		/// 释放资源。
		/// </summary>
		/// <param name="disposing">true 表示释放资源。</param>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; other child controls go through
			// base.Dispose.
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
            this.statusControl = new staUserBar();
            this.gridControl1 = new PELNOTEC.ENoss.UILibrary.GridControl();
            this.gridControl3 = new PELNOTEC.ENoss.UILibrary.GridControl();
            collapsibleSplitter1 = new CollapsibleSplitter();

            this.SuspendLayout();
            // 
            // statusControl
            // 
            this.statusControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.statusControl.Height = 22;

            // 
            // gridControl1
            // 
            this.gridControl1.AutoScroll = true;
            this.gridControl1.DisplayGroupBox = true;
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gridControl1.Location = new System.Drawing.Point(0, 232);
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.ShowCheckBox = false;
            this.gridControl1.Size = new System.Drawing.Size(672, 166);
            this.gridControl1.TabIndex = 4;


            // 
            // collapsibleSplitter1
            //
            this.collapsibleSplitter1.ControlToHide = this.gridControl1;
            this.collapsibleSplitter1.ExpandParentForm = false;
            this.collapsibleSplitter1.UseAnimations = false;
            this.collapsibleSplitter1.VisualStyle = VisualStyles.Mozilla;
            this.collapsibleSplitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.collapsibleSplitter1.Location = new System.Drawing.Point(0, 224);
            this.collapsibleSplitter1.Name = "collapsibleSplitter1";
            this.collapsibleSplitter1.TabIndex = 5;
            this.collapsibleSplitter1.TabStop = false;
            this.collapsibleSplitter1.AnimationDelay = 20;
            this.collapsibleSplitter1.AnimationStep = 20;
            this.collapsibleSplitter1.BorderStyle3D = System.Windows.Forms.Border3DStyle.RaisedInner;


            // 
            // gridControl3
            // 
            this.gridControl3.DisplayGroupBox = true;
            this.gridControl3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl3.Location = new System.Drawing.Point(0, 0);
            this.gridControl3.Name = "gridControl3";
            this.gridControl3.ShowCheckBox = false;
            this.gridControl3.Size = new System.Drawing.Size(672, 398);
            this.gridControl3.TabIndex = 3;
            this.gridControl3.CellSelectedChanged += new PELNOTEC.ENoss.UILibrary.CellSelectedChangedEventHandler(this.gridControl3_CellSelectedChanged);
            this.gridControl3.RowChanged += new PELNOTEC.ENoss.UILibrary.RowChangedEventHandler(this.gridControl3_RowChanged);
            // 
            // frmHandOverStastics
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(672, 398);
            this.Controls.Add(gridControl3);
            this.Controls.Add(collapsibleSplitter1);
            this.Controls.Add(gridControl1);
            this.Controls.Add(statusControl);
            this.Name = "frmHandOverStastics";
            this.Text = "frmHandOverStastics";
            this.Load += new System.EventHandler(this.frmHandOverStastics_Load);
            this.ResumeLayout(false);
        }


		#endregion
		#endregion

		/// <summary>
		/// One shared service for both queries. Each finished event is answered with a single
		/// EndQuery, chosen by queryKind.
		/// </summary>
		private CommonDataService dataService;

		private void frmHandOverStastics_Load(object sender, System.EventArgs e)
		{
			FormIcon = new frmIcon(tabbedDocumentName);
            using (SqlConnection cn = DBProvider.Get("conn", "").GetConnection() as SqlConnection)
            {
                System.Text.StringBuilder strSql = new System.Text.StringBuilder();
                // Set before BeginQuery so the finished handler routes the result to the summary
                // grid.
                queryKind = 1;
                // Eight derived tables each average one column per TargetCell for this PMR_ID,
                // after converting to float and skipping '-' rows. Level columns are cast to
                // numeric(10,0) and quality columns to numeric(10,2). For example, BeforeRxlvl
                // values -80.5 and -91.5 average -86.0 and show as -86. The inner joins keep only
                // cells that have at least one usable value in all eight columns.
                strSql.Append("select a.*,b.AfterRxlvlAVG,c.BeforeRxqvlAVG, d.AfterRxqvlAVG,f.AfterRxlDlAVG, e.BeforeRxlDlAVG,g.BeforeRxqDlAVG, h.AfterRxqDlAVG from (SELECT TargetCell,cast(avg(Convert(float,BeforeRxlvl)) as numeric(10,0))as BeforeRxlvlAVG FROM T_WY_CTR_SEARCH  where BeforeRxlvl!='-' and PMR_ID="+PMR_ID+" GROUP BY  TargetCell)" +
                    "a  inner join  (SELECT TargetCell,cast(avg(Convert(float,AfterRxlvl)) as numeric(10,0))as  AfterRxlvlAVG FROM T_WY_CTR_SEARCH  where AfterRxlvl!='-'  and PMR_ID=" + PMR_ID + "  GROUP BY  TargetCell)" +
                    "b  on a.TargetCell=b.TargetCell inner join (SELECT TargetCell,cast(avg(Convert(float,BeforeRxqvl)) as numeric(10,2)) as  BeforeRxqvlAVG FROM T_WY_CTR_SEARCH where BeforeRxqvl!='-'  and PMR_ID=" + PMR_ID + "  GROUP BY  TargetCell)c " +
                    "on b.TargetCell=c.TargetCell inner join (SELECT TargetCell,cast(avg(Convert(float,AfterRxqvl)) as numeric(10,2)) as AfterRxqvlAVG FROM T_WY_CTR_SEARCH  where AfterRxqvl!='-'" +
                    " and PMR_ID=" + PMR_ID + "  GROUP BY  TargetCell)d on c.TargetCell=d.TargetCell inner join (SELECT TargetCell,cast(avg(Convert(float,BeforeRxlDl)) as numeric(10,0)) as  BeforeRxlDlAVG FROM T_WY_CTR_SEARCH where BeforeRxlDl!='-'" +
                    " and PMR_ID=" + PMR_ID + "  GROUP BY  TargetCell)e on d.TargetCell=e.TargetCell inner join (SELECT TargetCell,cast(avg(Convert(float,AfterRxlDl)) as numeric(10,0)) as AfterRxlDlAVG FROM T_WY_CTR_SEARCH where AfterRxlDl!='-'" +
                    " and PMR_ID=" + PMR_ID + "  GROUP BY  TargetCell)f on e.TargetCell=f.TargetCell inner join (SELECT TargetCell,cast(avg(Convert(float,BeforeRxqDl)) as numeric(10,2)) as  BeforeRxqDlAVG FROM T_WY_CTR_SEARCH where BeforeRxqDl!='-'" +
                    " and PMR_ID=" + PMR_ID + "  GROUP BY  TargetCell)g on f.TargetCell=g.TargetCell inner join (SELECT TargetCell,cast(avg(Convert(float,AfterRxqDl)) as numeric(10,2)) as AfterRxqDlAVG FROM T_WY_CTR_SEARCH where AfterRxqDl!='-'" +
                    " and PMR_ID=" + PMR_ID + "  GROUP BY  TargetCell)h on h.TargetCell=a.TargetCell");

                statusControl.setOnePanelText(1, Application.StatusTextBegin);
                // The wait cursor covers only the call that starts the query, not the wait for its
                // result.
                using (WaitCursor wc = WaitCursor.Begin())
                {
                    dataService.BeginQuery(strSql.ToString());
                }
                FormIcon.GetNewImage();
                // The detail area starts collapsed until a detail query returns rows.
                if (!collapsibleSplitter1.IsCollapsed)
                    collapsibleSplitter1.ToggleState(); 
                
            }
		}

		private void gridControl3_RowChanged(object sender, EventArgs e)
		{
			System.Text.StringBuilder strSql = new System.Text.StringBuilder();
			queryKind=2;
			// With no selected row no query starts, but queryKind still stays at 2.
			if(this.gridControl3.SelectedRow.Count!=0)
			{
				string targetCell=this.gridControl3.GetSelectedRowCellValue("TargetCell");
				statusControl.setOnePanelText(1,Application.StatusTextBegin);
                // Handover events are CTR_EVENT_DATA rows with EventCode 4, 8, 44 or 48. Each is
                // named through T_WY_CTR_TRANS by matching CellPT to CellP. Example: an event at
                // SequenceNo 100, with measurements at 97, 99 and 102, pairs with 99 before and
                // 102 after. An event with no measurement on one side drops out through the inner
                // joins.
                using (SqlConnection cn = DBProvider.Get("conn", "").GetConnection() as SqlConnection)
                {
                    // For each handover event, the query takes the nearest measurement before it
                    // (the maximum SequenceNo below it) and the nearest after it (the minimum
                    // above it). Levels are offset by 110.5, so a raw 0 becomes -110.5. The
                    // sentinels -111.5 (raw -1) and quality -1 are shown as '-', which the summary
                    // query then skips. Single quotes in the cell name are doubled before it goes
                    // into the SQL literal.
                    strSql.Append("SELECT V.TargetCell,U.ConID,V.time,case  Convert(varchar,U.RXLevFulU) when '-111.5' then '-' else Convert(varchar,U.RXLevFulU)  end as BeforeRxlvl," +
                        " case Convert(varchar,Z.RXLevFulU) when '-111.5' then '-'  else Convert(varchar,Z.RXLevFulU)end as AfterRxlvl, " +
                        " case Convert(varchar,U.RxQFulUp) when '-1' then '-'  else Convert(varchar,U.RxQFulUp) end as BeforeRxqvl," +
                        " case Convert(varchar,Z.RxQFulUp) when '-1' then '-' else   Convert(varchar,Z.RxQFulUp) end as AfterRxqvl,case  Convert(varchar,U.RxLevSubs) when '-111.5' then '-' else  Convert(varchar,U.RxLevSubs) end as BeforeRxlDl,case  Convert(varchar,Z.RxLevSubs) when '-111.5' then '-' else  Convert(varchar,Z.RxLevSubs) end as AfterRxlDl,case " +
                        " Convert(varchar,U.RxQSubS) when '-1' then '-' else  Convert(varchar,U.RxQSubS) end as BeforeRxqDl, case  Convert(varchar,Z.RxQSubS) when '-1' then '-' else   Convert(varchar,Z.RxQSubS) end as AfterRxqDl " +
                        " FROM (SELECT C.SEQUENCENO,C.MAXSEQUENCENO,D.MINSEQUENCENO " +

                        " FROM (SELECT A.SEQUENCENO, MAX(B.SEQUENCENO) AS MAXSEQUENCENO " +
                        " FROM (select b.name as TargetCell,a.time,a.SequenceNo from " +
                        "  CTR_EVENT_DATA a,T_WY_CTR_TRANS b where a.CellPT=b.CellP and " +
                        " (EventCode='4' or EventCode='8' or EventCode='44' or EventCode='48') and a.PMR_ID=" + PMR_ID + ")  A" +
                        " INNER JOIN (select  SequenceNo, RXLevFulU-110.5 as RXLevFulU, RxQFulUp,RxLevSubS-110.5 as RxLevSubs,RxQSubS " +
                        " from ctr_mea_data where PMR_ID=" + PMR_ID + ") B " +
                        " ON B.SEQUENCENO <= A.SEQUENCENO - 1 " +
                        " GROUP BY A.SEQUENCENO) C " +
                        " INNER JOIN (SELECT A.SEQUENCENO, MIN(B.SEQUENCENO) AS " +
                        " MINSEQUENCENO " +
                        " FROM (select b.name as TargetCell,a.time,a.SequenceNo " +
                        " from " +
                        " CTR_EVENT_DATA a,T_WY_CTR_TRANS b where a.CellPT=b.CellP " +
                        " and (EventCode='4' or EventCode='8' or EventCode='44' or EventCode='48') and a.PMR_ID=" + PMR_ID + ") A " +
                        " INNER JOIN (select  SequenceNo, RXLevFulU-110.5 as RXLevFulU, RxQFulUp,RxLevSubS-110.5 as RxLevSubs,RxQSubS " +
                        " from ctr_mea_data where PMR_ID=" + PMR_ID + ") B " +
                        " ON B.SEQUENCENO >= A.SEQUENCENO + 1 " +
                        " GROUP BY A.SEQUENCENO) D " +
                        " ON C.SEQUENCENO = D.SEQUENCENO) W " +
                        " INNER JOIN (select b.name as " +
                        " TargetCell,a.time,a.SequenceNo from " +
                        " CTR_EVENT_DATA a,T_WY_CTR_TRANS b where a.CellPT=b.CellP and (EventCode='4' " +
                        " or " +
                        " EventCode='8' or " +
                        " EventCode='44' or EventCode='48') and a.PMR_ID=" + PMR_ID + ") " +
                        " V ON W.SEQUENCENO = V.SEQUENCENO " +
                        " INNER JOIN (select PMR_ID, " +
                        " SequenceNo, RXLevFulU-110.5 as RXLevFulU, RxQFulUp,RxLevSubS-110.5 as RxLevSubs,RxQSubS,ConID " +
                        " from ctr_mea_data) " +
                        " U ON W.MAXSEQUENCENO = U.SEQUENCENO " +
                        " INNER JOIN (select " +
                        " SequenceNo, RXLevFulU-110.5 as RXLevFulU,RxQFulUp,RxLevSubS-110.5 as RxLevSubs, RxQSubS " +
                        " from ctr_mea_data where PMR_ID=" + PMR_ID + ") Z ON W.MINSEQUENCENO = Z.SEQUENCENO " +
                        " where " +
                        " V.TargetCell='" + targetCell.Replace("'", "''") + "' and U.PMR_ID=" + PMR_ID);
                    // As in Load, the cursor and icon change only span starting the query;
                    // dataService_GetDataFinished handles the result later.
                    using (WaitCursor wc = WaitCursor.Begin())
                    {
                        dataService.BeginQuery(strSql.ToString());
                        FormIcon.GetNewImage();
                    }
                }
			}

		}

		private void gridControl3_CellSelectedChanged(object sender, System.EventArgs e)
		{
			// Every cell selection forwards here, so clicking another cell of the same row starts
			// the detail query again.
			gridControl3_RowChanged(sender,e);
		}

	}
}
