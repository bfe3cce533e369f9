/*
 * Query screen for PMR files. A left condition panel collects task name, creator, file name, file
 * category, mobile number and an optional time range. The Query button validates these inputs and
 * builds a SELECT over PMR_FILE filtered by PMR_TYPE. It publishes that SQL through get_sql.GetSql
 * and runs it in one of three result forms embedded in pnlResult. The frmMTRShow, frmCTRShow and
 * frmCERShow flags record which result form is current, so a repeat query in the same category
 * reuses it instead of creating a new one. Load shows an empty CTR form, and each finished query
 * collapses the condition panel through the splitter.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using Mitavel.Utils.statusUserBar; 


namespace Mitavel.Zenderel.PMR
{
	public class frmPMRQuery : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel pnlCondition;
		private System.Windows.Forms.TextBox tbMobile;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ComboBox cbCategory;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button btnQuery;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.TextBox txtTaskCreator;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtTaskFileName;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtTaskName;
		private System.Windows.Forms.DateTimePicker dtpEnd;
		private System.Windows.Forms.DateTimePicker dtpBegin;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Its ControlToHide is pnlCondition, so collapsing the splitter hides the whole condition
		/// panel.
		/// </summary>
		private Dalvonor2.eNoss.Views.CollapsibleSplitter collapsibleSplitter1;
		private System.Windows.Forms.Panel pnlResult;


		/// <summary>
		/// QueryCmd窗体对象。.
		/// </summary>
        private frmCERQuery CERQuery = null;
        /// <summary>
        /// Only one of the three embedded result forms is in pnlResult at a time. These references
        /// keep the last form created for each category so that a later query can reuse it.
        /// </summary>
        private frmMTRQuery MTRQuery = null;

        private frmCTRQuery CTRQuery = null;
        /// <summary>
        /// The field is static, so all frmPMRQuery instances share it, and each Load replaces it
        /// with a new bar.
        /// </summary>
        public static staUserBar statusControl;

		/// <summary>
		/// Holds the last query built by btnQuery_Click. It is still empty when Load creates the
		/// first CTR form.
		/// </summary>
		private string sql="";	
	
		private string senderName = "";

		/// <summary>
		/// After Load and after any query branch, exactly one flag is true, naming the form
		/// currently in pnlResult.
		/// </summary>
		private bool frmCTRShow = false;
		private bool frmMTRShow = false;
		private bool frmCERShow = false;
	
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components = null;
      

		public frmPMRQuery()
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
			// Components are disposed only on explicit disposal, not when Dispose is reached from
			// a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

	

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlCondition = new System.Windows.Forms.Panel();
			this.tbMobile = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.cbCategory = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.btnQuery = new System.Windows.Forms.Button();
			this.btnReset = new System.Windows.Forms.Button();
			this.txtTaskCreator = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtTaskFileName = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.txtTaskName = new System.Windows.Forms.TextBox();
			this.dtpEnd = new System.Windows.Forms.DateTimePicker();
			this.dtpBegin = new System.Windows.Forms.DateTimePicker();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.collapsibleSplitter1 = new Dalvonor2.eNoss.Views.CollapsibleSplitter();
			this.pnlResult = new System.Windows.Forms.Panel();
			this.pnlCondition.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlCondition
			// 
			this.pnlCondition.Controls.Add(this.tbMobile);
			this.pnlCondition.Controls.Add(this.label7);
			this.pnlCondition.Controls.Add(this.cbCategory);
			this.pnlCondition.Controls.Add(this.label6);
			this.pnlCondition.Controls.Add(this.panel2);
			this.pnlCondition.Controls.Add(this.txtTaskCreator);
			this.pnlCondition.Controls.Add(this.label3);
			this.pnlCondition.Controls.Add(this.txtTaskFileName);
			this.pnlCondition.Controls.Add(this.label4);
			this.pnlCondition.Controls.Add(this.label5);
			this.pnlCondition.Controls.Add(this.txtTaskName);
			this.pnlCondition.Controls.Add(this.dtpEnd);
			this.pnlCondition.Controls.Add(this.dtpBegin);
			this.pnlCondition.Controls.Add(this.label2);
			this.pnlCondition.Controls.Add(this.label1);
			this.pnlCondition.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlCondition.Location = new System.Drawing.Point(0, 0);
			this.pnlCondition.Name = "pnlCondition";
			this.pnlCondition.Size = new System.Drawing.Size(256, 470);
			this.pnlCondition.TabIndex = 0;
			// 
			// tbMobile
			// 
			this.tbMobile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.tbMobile.Location = new System.Drawing.Point(76, 152);
			this.tbMobile.Name = "tbMobile";
			this.tbMobile.Size = new System.Drawing.Size(160, 21);
			this.tbMobile.TabIndex = 59;
			this.tbMobile.Text = "";
			// 
			// label7
			// 
			this.label7.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label7.Location = new System.Drawing.Point(12, 152);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(64, 22);
			this.label7.TabIndex = 58;
			this.label7.Text = "手机号:";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cbCategory
			// 
			this.cbCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCategory.Items.AddRange(new object[] {
															"MTR",
															"CTR",
															"CER"});
			this.cbCategory.Location = new System.Drawing.Point(76, 120);
			this.cbCategory.Name = "cbCategory";
			this.cbCategory.Size = new System.Drawing.Size(160, 20);
			this.cbCategory.TabIndex = 48;
			this.cbCategory.SelectedIndexChanged += new System.EventHandler(this.cbCategory_SelectedIndexChanged);
			// 
			// label6
			// 
			this.label6.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label6.Location = new System.Drawing.Point(12, 120);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(64, 22);
			this.label6.TabIndex = 57;
			this.label6.Text = "文件类型:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.btnQuery);
			this.panel2.Controls.Add(this.btnReset);
			this.panel2.Location = new System.Drawing.Point(12, 304);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(232, 120);
			this.panel2.TabIndex = 56;
			// 
			// btnQuery
			// 
			this.btnQuery.Location = new System.Drawing.Point(136, 64);
			this.btnQuery.Name = "btnQuery";
			this.btnQuery.TabIndex = 7;
			this.btnQuery.Text = "查  询";
			this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
			// 
			// btnReset
			// 
			this.btnReset.Location = new System.Drawing.Point(32, 64);
			this.btnReset.Name = "btnReset";
			this.btnReset.TabIndex = 6;
			this.btnReset.Text = "重  置";
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// txtTaskCreator
			// 
			this.txtTaskCreator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtTaskCreator.Location = new System.Drawing.Point(76, 56);
			this.txtTaskCreator.Name = "txtTaskCreator";
			this.txtTaskCreator.Size = new System.Drawing.Size(160, 21);
			this.txtTaskCreator.TabIndex = 46;
			this.txtTaskCreator.Text = "";
			// 
			// label3
			// 
			this.label3.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label3.Location = new System.Drawing.Point(12, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 22);
			this.label3.TabIndex = 53;
			this.label3.Text = "测试人员:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtTaskFileName
			// 
			this.txtTaskFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtTaskFileName.Location = new System.Drawing.Point(76, 88);
			this.txtTaskFileName.Name = "txtTaskFileName";
			this.txtTaskFileName.Size = new System.Drawing.Size(160, 21);
			this.txtTaskFileName.TabIndex = 47;
			this.txtTaskFileName.Text = "";
			// 
			// label4
			// 
			this.label4.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label4.Location = new System.Drawing.Point(12, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(55, 22);
			this.label4.TabIndex = 54;
			this.label4.Text = "任务名:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label5
			// 
			this.label5.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label5.Location = new System.Drawing.Point(12, 88);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(55, 22);
			this.label5.TabIndex = 55;
			this.label5.Text = "文件名:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtTaskName
			// 
			this.txtTaskName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtTaskName.Location = new System.Drawing.Point(76, 24);
			this.txtTaskName.Name = "txtTaskName";
			this.txtTaskName.Size = new System.Drawing.Size(160, 21);
			this.txtTaskName.TabIndex = 45;
			this.txtTaskName.Text = "";
			// 
			// dtpEnd
			// 
			this.dtpEnd.Checked = false;
			this.dtpEnd.CustomFormat = "yyyy年M月d日 HH:mm";
			this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpEnd.Location = new System.Drawing.Point(76, 224);
			this.dtpEnd.Name = "dtpEnd";
			this.dtpEnd.ShowCheckBox = true;
			this.dtpEnd.Size = new System.Drawing.Size(161, 21);
			this.dtpEnd.TabIndex = 50;
			// 
			// dtpBegin
			// 
			this.dtpBegin.Checked = false;
			this.dtpBegin.CustomFormat = "yyyy年M月d日 HH:mm";
			this.dtpBegin.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpBegin.Location = new System.Drawing.Point(76, 184);
			this.dtpBegin.Name = "dtpBegin";
			this.dtpBegin.ShowCheckBox = true;
			this.dtpBegin.Size = new System.Drawing.Size(161, 21);
			this.dtpBegin.TabIndex = 49;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 224);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(62, 12);
			this.label2.TabIndex = 52;
			this.label2.Text = "结束时间:";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 192);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 11);
			this.label1.TabIndex = 51;
			this.label1.Text = "开始时间:";
			// 
			// collapsibleSplitter1
			// 
			this.collapsibleSplitter1.AnimationDelay = 20;
			this.collapsibleSplitter1.AnimationStep = 20;
			this.collapsibleSplitter1.BorderStyle3D = System.Windows.Forms.Border3DStyle.RaisedInner;
			this.collapsibleSplitter1.ControlToHide = this.pnlCondition;
			this.collapsibleSplitter1.ExpandParentForm = false;
			this.collapsibleSplitter1.Location = new System.Drawing.Point(256, 0);
			this.collapsibleSplitter1.Name = "collapsibleSplitter1";
			this.collapsibleSplitter1.TabIndex = 1;
			this.collapsibleSplitter1.TabStop = false;
			this.collapsibleSplitter1.UseAnimations = false;
			this.collapsibleSplitter1.VisualStyle = Dalvonor2.eNoss.Views.VisualStyles.Mozilla;
			// 
			// pnlResult
			// 
			this.pnlResult.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlResult.Location = new System.Drawing.Point(264, 0);
			this.pnlResult.Name = "pnlResult";
			this.pnlResult.Size = new System.Drawing.Size(448, 470);
			this.pnlResult.TabIndex = 2;
			// 
			// frmPMRQuery
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(712, 470);
			this.Controls.Add(this.pnlResult);
			this.Controls.Add(this.collapsibleSplitter1);
			this.Controls.Add(this.pnlCondition);
			this.Name = "frmPMRQuery";
			this.Text = "PMR数据查询";
			this.Load += new System.EventHandler(this.frmPMRQuery_Load);
			this.pnlCondition.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Validates the conditions, builds the SQL text, publishes it through get_sql.GetSql and
        /// runs it in the result form for the chosen category.
        /// </summary>
        private void btnQuery_Click(object sender, System.EventArgs e)
        {
            // An over-long task name, creator or file name stops the query.
            if (this.txtTaskName.Text.Length > 255)
                ShowInfo("任务名称长度超过255个字符的限制!");
            else
            {
                // The checks run in order, and the first failure shows its message and ends the
                // click. The two pickers must be both checked or both unchecked. A begin later
                // than the end is refused while equal times pass; for example, begin 10:00 and end
                // 09:00 gives Compare > 0.
                if (this.txtTaskCreator.Text.Length > 255)
                    ShowInfo("测试人员名称长度超过255个字符的限制!");
                else if (this.txtTaskFileName.Text.Length > 255)
                    ShowInfo("文件名称长度超过255个字符的限制!");
                else if (dtpBegin.Checked == true && dtpEnd.Checked == false)
                    ShowInfo("请选择结束时间");
                else
                    if (dtpBegin.Checked == false && dtpEnd.Checked == true)
                    ShowInfo("请选择开始时间");
                else
                        if (dtpBegin.Checked == true && dtpEnd.Checked == true && DateTime.Compare(dtpBegin.Value, dtpEnd.Value) > 0)
                    ShowInfo("开始时间不大于结束时间");
                else
                {
                    string beginTime = "";
                    string endTime = "";
                    // An unchecked picker contributes an empty string. The text of a checked
                    // picker comes from DateTime.ToString, so its format follows the current
                    // culture.
                    if (dtpBegin.Checked == true)
                        beginTime = dtpBegin.Value.ToString();
                    else
                        beginTime = string.Empty;
                    if (dtpEnd.Checked == true)
                        endTime = dtpEnd.Value.ToString();
                    else
                        endTime = string.Empty;

                    // Every category adds a WHERE on PMR_TYPE, so each later filter can start with
                    // " and". Only MTR joins MTR_FILE_TRANS on PMR_ID = MTR_ID.
                    sql = "select * from PMR_FILE a ";
                    // Load sets SelectedIndex to 1 and the list is a DropDownList, so an item is
                    // always selected by the time a query runs.
                    if (this.cbCategory.SelectedItem.ToString() == "MTR")
                    {
                        sql += "inner join MTR_FILE_TRANS b on a.PMR_ID = b.MTR_ID where PMR_TYPE = 'MTR'";
                        this.senderName = "MTR";
                    }
                    if (this.cbCategory.SelectedItem.ToString() == "CTR")
                    {
                        sql += "where PMR_TYPE = 'CTR'";
                        this.senderName = "CTR";
                    }
                    if (this.cbCategory.SelectedItem.ToString() == "CER")
                    {
                        sql += "where PMR_TYPE = 'CER'";
                        this.senderName = "CER";
                    }
                    // Each non-empty text box adds an equality filter, with its value passed
                    // through EscapeSql; empty boxes add nothing.
                    if (this.txtTaskName.Text.Length != 0)
                        sql = sql + " and TaskName = '" + EscapeSql(this.txtTaskName.Text) + "'";
                    if (this.txtTaskCreator.Text.Length != 0)
                        sql = sql + " and Creator = '" + EscapeSql(this.txtTaskCreator.Text) + "'";
                    if (this.txtTaskFileName.Text.Length != 0)
                        sql = sql + " and FILENAME = '" + EscapeSql(this.txtTaskFileName.Text) + "'";
                    // The time range is added only when both pickers are checked, and the
                    // validation above has already ruled out a mixed state. BETWEEN includes both
                    // ends.
                    if (dtpBegin.Checked == true && dtpEnd.Checked == true)
                        sql = sql + " and TestTime between '" + beginTime + "' and '" + endTime + "'";
                    // The mobile number filter is added only for MTR, the one category for which
                    // cbCategory_SelectedIndexChanged enables tbMobile.
                    if (this.cbCategory.SelectedItem.ToString() == "MTR" && this.tbMobile.Text.Length != 0)
                        sql = sql + " and mtr_mobile = '" + EscapeSql(this.tbMobile.Text) + "'";

                    ////////////get_sql 静态类 用于在其他窗口执行 sql查询方法//////////////////////////////
                    get_sql.GetSql = sql;


                    // Indexes 0, 1 and 2 match the item order MTR, CTR, CER set in
                    // InitializeComponent.
                    if (this.cbCategory.SelectedIndex == 0)//MTR
                    {
                        if (frmMTRShow == false)
                        {
                            // The new result form replaces whatever pnlResult held. Setting
                            // TopLevel to false lets a Form be added as a child control, and the
                            // form is shown before ExecuteSql is called.
                            this.pnlResult.Controls.Clear();

                            MTRQuery = new frmMTRQuery(sql);
                            MTRQuery.TopLevel = false;
                            MTRQuery.FormBorderStyle = FormBorderStyle.None;
                            MTRQuery.Dock = DockStyle.Fill;
                            this.pnlResult.Controls.Add(MTRQuery);
                            MTRQuery.Show();
                            MTRQuery.ExecuteSql();
                            frmMTRShow = true;
                            frmCTRShow = false;
                            frmCERShow = false;
                        }
                        else
                        {
                            // The existing form is reused and receives no argument here; the
                            // latest query text is held in get_sql.GetSql.
                            MTRQuery.Activate();
                            MTRQuery.ExecuteSql();
                        }
                        // QueryEnd lets the result form collapse the condition panel through
                        // MTRQuery_QueryEnd once it finishes.
                        MTRQuery.QueryEnd += new EventHandler(MTRQuery_QueryEnd);
                    }

                    if (this.cbCategory.SelectedIndex == 1)//CTR
                    {
                        if (frmCTRShow == false)
                        {
                            this.pnlResult.Controls.Clear();
                            CTRQuery = new frmCTRQuery(sql);
                            CTRQuery.TopLevel = false;
                            CTRQuery.FormBorderStyle = FormBorderStyle.None;
                            CTRQuery.Dock = DockStyle.Fill;
                            this.pnlResult.Controls.Add(CTRQuery);
                            CTRQuery.Show();
                            CTRQuery.ExecuteSql();
                            frmCTRShow = true;
                            frmCERShow = false;
                            frmMTRShow = false;
                        }
                        else
                        {
                            CTRQuery.Activate();
                            CTRQuery.ExecuteSql();
                        }
                        CTRQuery.QueryEnd += new EventHandler(CTRQuery_QueryEnd);
                    }

                    if (this.cbCategory.SelectedIndex == 2)//CER
                    {
                        if (frmCERShow == false)
                        {
                            this.pnlResult.Controls.Clear();

                            CERQuery = new frmCERQuery(sql);
                            CERQuery.TopLevel = false;
                            CERQuery.FormBorderStyle = FormBorderStyle.None;
                            CERQuery.Dock = DockStyle.Fill;
                            this.pnlResult.Controls.Add(CERQuery);
                            CERQuery.Show();
                            CERQuery.ExecuteSql();
                            frmCERShow = true;
                            frmCTRShow = false;
                            frmMTRShow = false;
                        }
                        else
                        {
                            CERQuery.Activate();
                            CERQuery.ExecuteSql();
                        }
                        CERQuery.QueryEnd += new EventHandler(CERQuery_QueryEnd);
                       
                    }
                }
            }
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted SQL literal; for example,
        /// a'b becomes a''b.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value.Replace("'", "''");
        }

        //选择不同的文件类型， 界面有相应的变化
        private void cbCategory_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Only MTR enables the mobile number box; CTR and CER disable it without clearing its
            // text.
            if (this.cbCategory.SelectedIndex == 0)//MTR
                this.tbMobile.Enabled = true;
            if (this.cbCategory.SelectedIndex == 1)
                this.tbMobile.Enabled = false;
            if (this.cbCategory.SelectedIndex == 2)//CER
                this.tbMobile.Enabled = false;
        }

        private void ShowInfo(string message)
        {
            MessageBox.Show(this, message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Clears the three text boxes and unchecks both pickers, leaving the category and mobile
        /// number as they were.
        /// </summary>
        private void btnReset_Click(object sender, System.EventArgs e)
        {
            this.txtTaskCreator.Text = "";
            this.txtTaskFileName.Text = "";
            this.txtTaskName.Text = "";
            this.dtpBegin.Checked = false;
            this.dtpEnd.Checked = false;
        }

        //加载窗体后默认是CTR文件查询界面
        private void frmPMRQuery_Load(object sender, System.EventArgs e)
        {
            // Creates the status bar first, then shows an empty CTR result form without running a
            // query. Setting SelectedIndex to 1 raises cbCategory_SelectedIndexChanged, which
            // disables tbMobile. Because frmCTRShow is true, the first CTR query reuses this form.
            IniStatusUserBar();
            this.frmCTRShow = true;
            this.cbCategory.SelectedIndex = 1;
            CTRQuery = new frmCTRQuery(sql);
            CTRQuery.TopLevel = false;
            CTRQuery.FormBorderStyle = FormBorderStyle.None;
            CTRQuery.Dock = DockStyle.Fill;
            this.pnlResult.Controls.Add(CTRQuery);
            CTRQuery.Show();

        }

        /// <summary>
        /// Docking works from the back of the z-order to the front. Sending the bar to the back
        /// docks it first across the full bottom, and bringing pnlResult to the front lets its Fill
        /// take the space that is left.
        /// </summary>
        private void IniStatusUserBar()
        {
            statusControl = new staUserBar();
            this.Controls.Add(statusControl);
            statusControl.Dock = DockStyle.Bottom;
            statusControl.Height = 22;
            statusControl.SendToBack();
            pnlResult.BringToFront();
        }

        //查询完成后
        private void CTRQuery_QueryEnd(object sender, System.EventArgs e)
        {
            // Collapses the condition panel only while it is expanded, since ToggleState on a
            // collapsed splitter would reopen it.
            if (!collapsibleSplitter1.IsCollapsed)
                collapsibleSplitter1.ToggleState();
        }

        private void MTRQuery_QueryEnd(object sender, System.EventArgs e)
        {
            if (!collapsibleSplitter1.IsCollapsed)
                collapsibleSplitter1.ToggleState();
        }

        /// <summary>
        /// Applies the same collapse as CTRQuery_QueryEnd when a CER query finishes.
        /// </summary>
        private void CERQuery_QueryEnd(object sender, System.EventArgs e)
        {
            if (!collapsibleSplitter1.IsCollapsed)
                collapsibleSplitter1.ToggleState();
        }

    }
    
   
}
