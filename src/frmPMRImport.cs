/*
 * Import dialog with two tabs. The PMR tab checks the file and task name, then parses the file
 * with event and cause names loaded from the database. It inserts the PMR_FILE row, plus
 * MTR_FILE_TRANS for MTR files, writes each parser table to a tab-separated text file in a temp
 * folder named after the new id, and bulk-loads those files with BcpCommand using one format file
 * per table. If bcp fails, every row carrying that id is deleted. The CDD tab hands the chosen
 * file to CDDCommand. OpenWindow keeps one instance in a static field.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Mitavel.Common;

namespace Mitavel.Zenderel.PMR
{
	/// <summary>
	/// PMR数据导入窗口：把一个MTR/CTR/CER录音文件解析后入库，或导入CDD小区数据。
	/// 只开一个窗口，再次打开时把已开的窗口提到前面。
	/// </summary>
	public class frmPMRImport : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPMR;
		private System.Windows.Forms.TabPage tabCDD;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtFile;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtTaskName;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtCreator;
		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.ProgressBar pbImport;
		private System.Windows.Forms.Label lblProgress;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtCddFile;
		private System.Windows.Forms.Button btnCddBrowse;
		private System.Windows.Forms.Button btnCddImport;
		private System.Windows.Forms.Label lblCddResult;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;

		/// <summary>
		/// 已打开的导入窗口。
		/// </summary>
		private static frmPMRImport window = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmPMRImport()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// 打开导入窗口；已打开时把它提到前面。
		/// </summary>
		public static void OpenWindow()
		{
			// A form that was closed after Show is disposed while the static field still refers to
			// it, so IsDisposed decides whether a new one is needed.
			if (window == null || window.IsDisposed)
			{
				window = new frmPMRImport();
				window.Show();
			}
			else
			{
				if (window.WindowState == FormWindowState.Minimized)
					window.WindowState = FormWindowState.Normal;
				window.Activate();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPMR = new System.Windows.Forms.TabPage();
			this.label1 = new System.Windows.Forms.Label();
			this.txtFile = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.txtTaskName = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtCreator = new System.Windows.Forms.TextBox();
			this.btnImport = new System.Windows.Forms.Button();
			this.pbImport = new System.Windows.Forms.ProgressBar();
			this.lblProgress = new System.Windows.Forms.Label();
			this.tabCDD = new System.Windows.Forms.TabPage();
			this.label4 = new System.Windows.Forms.Label();
			this.txtCddFile = new System.Windows.Forms.TextBox();
			this.btnCddBrowse = new System.Windows.Forms.Button();
			this.btnCddImport = new System.Windows.Forms.Button();
			this.lblCddResult = new System.Windows.Forms.Label();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.tabControl1.SuspendLayout();
			this.tabPMR.SuspendLayout();
			this.tabCDD.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPMR);
			this.tabControl1.Controls.Add(this.tabCDD);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(416, 230);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPMR
			// 
			this.tabPMR.Controls.Add(this.label1);
			this.tabPMR.Controls.Add(this.txtFile);
			this.tabPMR.Controls.Add(this.btnBrowse);
			this.tabPMR.Controls.Add(this.label2);
			this.tabPMR.Controls.Add(this.txtTaskName);
			this.tabPMR.Controls.Add(this.label3);
			this.tabPMR.Controls.Add(this.txtCreator);
			this.tabPMR.Controls.Add(this.btnImport);
			this.tabPMR.Controls.Add(this.pbImport);
			this.tabPMR.Controls.Add(this.lblProgress);
			this.tabPMR.Location = new System.Drawing.Point(4, 21);
			this.tabPMR.Name = "tabPMR";
			this.tabPMR.Size = new System.Drawing.Size(408, 205);
			this.tabPMR.TabIndex = 0;
			this.tabPMR.Text = "PMR文件导入";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 22);
			this.label1.TabIndex = 0;
			this.label1.Text = "文件:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtFile
			// 
			this.txtFile.Location = new System.Drawing.Point(76, 20);
			this.txtFile.Name = "txtFile";
			this.txtFile.Size = new System.Drawing.Size(240, 21);
			this.txtFile.TabIndex = 1;
			this.txtFile.Text = "";
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(324, 19);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.TabIndex = 2;
			this.btnBrowse.Text = "浏  览";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 52);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 22);
			this.label2.TabIndex = 3;
			this.label2.Text = "任务名:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtTaskName
			// 
			this.txtTaskName.Location = new System.Drawing.Point(76, 52);
			this.txtTaskName.Name = "txtTaskName";
			this.txtTaskName.Size = new System.Drawing.Size(240, 21);
			this.txtTaskName.TabIndex = 4;
			this.txtTaskName.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(12, 84);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 22);
			this.label3.TabIndex = 5;
			this.label3.Text = "测试人员:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtCreator
			// 
			this.txtCreator.Location = new System.Drawing.Point(76, 84);
			this.txtCreator.Name = "txtCreator";
			this.txtCreator.Size = new System.Drawing.Size(240, 21);
			this.txtCreator.TabIndex = 6;
			this.txtCreator.Text = "";
			// 
			// btnImport
			// 
			this.btnImport.Location = new System.Drawing.Point(324, 116);
			this.btnImport.Name = "btnImport";
			this.btnImport.TabIndex = 7;
			this.btnImport.Text = "导  入";
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// pbImport
			// 
			this.pbImport.Location = new System.Drawing.Point(12, 152);
			this.pbImport.Name = "pbImport";
			this.pbImport.Size = new System.Drawing.Size(387, 18);
			this.pbImport.TabIndex = 8;
			// 
			// lblProgress
			// 
			this.lblProgress.Location = new System.Drawing.Point(12, 176);
			this.lblProgress.Name = "lblProgress";
			this.lblProgress.Size = new System.Drawing.Size(387, 18);
			this.lblProgress.TabIndex = 9;
			// 
			// tabCDD
			// 
			this.tabCDD.Controls.Add(this.label4);
			this.tabCDD.Controls.Add(this.txtCddFile);
			this.tabCDD.Controls.Add(this.btnCddBrowse);
			this.tabCDD.Controls.Add(this.btnCddImport);
			this.tabCDD.Controls.Add(this.lblCddResult);
			this.tabCDD.Location = new System.Drawing.Point(4, 21);
			this.tabCDD.Name = "tabCDD";
			this.tabCDD.Size = new System.Drawing.Size(408, 205);
			this.tabCDD.TabIndex = 1;
			this.tabCDD.Text = "CDD数据导入";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(12, 20);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(64, 22);
			this.label4.TabIndex = 0;
			this.label4.Text = "CDD日志:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtCddFile
			// 
			this.txtCddFile.Location = new System.Drawing.Point(76, 20);
			this.txtCddFile.Name = "txtCddFile";
			this.txtCddFile.Size = new System.Drawing.Size(240, 21);
			this.txtCddFile.TabIndex = 1;
			this.txtCddFile.Text = "";
			// 
			// btnCddBrowse
			// 
			this.btnCddBrowse.Location = new System.Drawing.Point(324, 19);
			this.btnCddBrowse.Name = "btnCddBrowse";
			this.btnCddBrowse.TabIndex = 2;
			this.btnCddBrowse.Text = "浏  览";
			this.btnCddBrowse.Click += new System.EventHandler(this.btnCddBrowse_Click);
			// 
			// btnCddImport
			// 
			this.btnCddImport.Location = new System.Drawing.Point(324, 52);
			this.btnCddImport.Name = "btnCddImport";
			this.btnCddImport.TabIndex = 3;
			this.btnCddImport.Text = "导  入";
			this.btnCddImport.Click += new System.EventHandler(this.btnCddImport_Click);
			// 
			// lblCddResult
			// 
			this.lblCddResult.Location = new System.Drawing.Point(12, 88);
			this.lblCddResult.Name = "lblCddResult";
			this.lblCddResult.Size = new System.Drawing.Size(387, 18);
			this.lblCddResult.TabIndex = 4;
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "所有文件(*.*)|*.*";
			// 
			// frmPMRImport
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(416, 230);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "frmPMRImport";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "PMR数据导入";
			this.tabControl1.ResumeLayout(false);
			this.tabPMR.ResumeLayout(false);
			this.tabCDD.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			if (this.openFileDialog1.ShowDialog(this) == DialogResult.OK)
				this.txtFile.Text = this.openFileDialog1.FileName;
		}

		private void btnCddBrowse_Click(object sender, System.EventArgs e)
		{
			if (this.openFileDialog1.ShowDialog(this) == DialogResult.OK)
				this.txtCddFile.Text = this.openFileDialog1.FileName;
		}

		/// <summary>
		/// 解析文件，写PMR_FILE(MTR另写MTR_FILE_TRANS)，再把各表的数据写成文本文件用bcp入库。
		/// 文件不能解析时什么都不写；bcp出错时删去这个文件已写入的全部数据。
		/// 成功时只在进度标签上显示，不弹出对话框。
		/// </summary>
		private void btnImport_Click(object sender, System.EventArgs e)
		{
			// File.Exists is false for an empty path as well, so an untouched box gets this
			// message.
			if (!File.Exists(this.txtFile.Text))
			{
				ShowInfo("请选择要导入的文件!");
				return;
			}
			if (this.txtTaskName.Text.Trim().Length == 0)
			{
				ShowInfo("请输入任务名!");
				return;
			}
			// progressBar.progress每次加25，导入时调用4次，到100为止。
			this.pbImport.Value = 0;
			this.lblProgress.Text = "";
			// The usings end in reverse order: the connection is disposed first, then the cursor
			// is restored.
			using (WaitCursor.Begin())
			using (SqlConnection conn = (SqlConnection)DBProvider.Get().GetConnection())
			{
				MTRParser parser = new MTRParser();
				try
				{
					// The name table is read first because the parser needs it; a parse error
					// returns before anything is written.
					parser.Parse(this.txtFile.Text, GetEventCause(conn));
				}
				catch (MtrParserException ex)
				{
					ShowInfo("文件格式不正确，不能导入。\r\n" + ex.Message);
					return;
				}
				progressBar.progress(this.pbImport, this.lblProgress);

				// From here on the PMR_FILE row exists. Only ExecCommandException below triggers
				// cleanup; any other exception propagates and leaves the rows already written.
				int pmrId = SaveFile(conn, parser);
				progressBar.progress(this.pbImport, this.lblProgress);

				// The new id keeps folders apart, e.g. id 57 gives PMRImport57 under the temp
				// path.
				string folder = Path.Combine(Path.GetTempPath(), "PMRImport" + pmrId);
				Directory.CreateDirectory(folder);
				try
				{
					DataTable[] tables = parser.Tables;
					// Text files are written for every table, including empty ones; only non-empty
					// tables are loaded below.
					foreach (DataTable table in tables)
						WriteText(table, pmrId, Path.Combine(folder, table.TableName + ".txt"));
					progressBar.progress(this.pbImport, this.lblProgress);

					foreach (DataTable table in tables)
					{
						if (table.Rows.Count == 0)
							continue;
						// Looks for <BaseDirectory>\Resources\BcpFormat\<TableName>.xml, so every
						// table the parser produces needs a matching format file there.
						string formatFile = Path.Combine(Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"), "BcpFormat"), table.TableName + ".xml");
						new BcpCommand().Import(null, null, null, null, table.TableName, Path.Combine(folder, table.TableName + ".txt"), formatFile);
					}
				}
				catch (ExecCommandException ex)
				{
					// Runs on the same connection and also removes rows from tables that loaded
					// before the failing one.
					DeleteFile(conn, pmrId, parser);
					this.lblProgress.Text = "";
					ShowInfo("数据入库失败，该文件没有导入。\r\n" + ex.Message);
					return;
				}
				finally
				{
					// The finally also runs on the return in the catch, so the temp folder is
					// removed whether the import succeeds or fails.
					Directory.Delete(folder, true);
				}
				progressBar.progress(this.pbImport, this.lblProgress);
				// After the fourth progress step the label shows the bar's value followed by the
				// file name.
				this.lblProgress.Text = string.Format("{0}%...文件{1}导入完成", this.pbImport.Value, Path.GetFileName(this.txtFile.Text));
			}
		}

		/// <summary>
		/// 事件/原因名称，MTR的Event、Cause列用。
		/// </summary>
		private static DataTable GetEventCause(SqlConnection conn)
		{
			DataTable table = new DataTable();
			// The whole name table is loaded on each import.
			new SqlDataAdapter("select Relation, EventCodeBackup, CauseCodeBackup from CTR_EVENT_CAUSE_DATA", conn).Fill(table);
			return table;
		}

		/// <summary>
		/// 写PMR_FILE(MTR另写MTR_FILE_TRANS)，返回新的PMR_ID。
		/// </summary>
		private int SaveFile(SqlConnection conn, MTRParser parser)
		{
			// scope_identity in the same batch returns this insert's identity; ExecuteScalar hands
			// it back as a decimal, which Convert.ToInt32 converts.
			SqlCommand cmd = new SqlCommand("insert into PMR_FILE (PMR_TYPE, TaskName, Creator, FILENAME, TestTime) values (@type, @taskName, @creator, @fileName, @testTime); select scope_identity()", conn);
			cmd.Parameters.AddWithValue("@type", parser.FileType);
			cmd.Parameters.AddWithValue("@taskName", this.txtTaskName.Text);
			cmd.Parameters.AddWithValue("@creator", this.txtCreator.Text);
			cmd.Parameters.AddWithValue("@fileName", Path.GetFileName(this.txtFile.Text));
			cmd.Parameters.AddWithValue("@testTime", parser.TestTime);
			int pmrId = Convert.ToInt32(cmd.ExecuteScalar());
			// The comparison is exact and case-sensitive; any other type string skips
			// MTR_FILE_TRANS.
			if (parser.FileType == "MTR")
			{
				cmd = new SqlCommand("insert into MTR_FILE_TRANS (MTR_ID, mtr_mobile) values (@id, @mobile)", conn);
				cmd.Parameters.AddWithValue("@id", pmrId);
				cmd.Parameters.AddWithValue("@mobile", parser.Mobile);
				cmd.ExecuteNonQuery();
			}
			return pmrId;
		}

		/// <summary>
		/// 删除这个文件已写入的全部数据。
		/// </summary>
		private static void DeleteFile(SqlConnection conn, int pmrId, MTRParser parser)
		{
			// The MTR_FILE_TRANS delete runs for every file type and simply matches nothing for
			// non-MTR files. Each parser table is cleared by its first column, the one WriteText
			// fills with the id, e.g. a table X whose first column is PMR_ID adds "; delete from X
			// where PMR_ID = @id".
			string sql = "delete from PMR_FILE where PMR_ID = @id; delete from MTR_FILE_TRANS where MTR_ID = @id";
			foreach (DataTable table in parser.Tables)
				sql += string.Format("; delete from {0} where {1} = @id", table.TableName, table.Columns[0].ColumnName);
			SqlCommand cmd = new SqlCommand(sql, conn);
			cmd.Parameters.AddWithValue("@id", pmrId);
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// 写成bcp的文本文件：第一行是列名，字段以tab分隔，行以回车换行结束，NULL为空字段；
		/// 第一列写文件号。
		/// </summary>
		private static void WriteText(DataTable table, int pmrId, string textFile)
		{
			// Encoding.Default writes in the system ANSI code page, not UTF-8.
			using (StreamWriter writer = new StreamWriter(textFile, false, Encoding.Default))
			{
				string[] values = new string[table.Columns.Count];
				for (int i = 0; i < values.Length; i++)
					values[i] = table.Columns[i].ColumnName;
				writer.Write(string.Join("\t", values) + "\r\n");
				foreach (DataRow row in table.Rows)
				{
					// Column 0 is overwritten with the new id whatever the parser put there, which
					// links every row to its PMR_FILE row; the value loop therefore starts at 1.
					values[0] = pmrId.ToString();
					for (int i = 1; i < values.Length; i++)
					{
						// Dates get a fixed pattern with milliseconds; other values use the
						// invariant culture, so 3.5 is written with a point on any locale.
						if (row[i] is DateTime)
							values[i] = ((DateTime)row[i]).ToString("yyyy-MM-dd HH:mm:ss.fff");
						else
							values[i] = Convert.ToString(row[i], CultureInfo.InvariantCulture);
					}
					writer.Write(string.Join("\t", values) + "\r\n");
				}
			}
		}

		/// <summary>
		/// 用CDDCommand导入CDD日志；成功时只在标签上显示。
		/// </summary>
		private void btnCddImport_Click(object sender, System.EventArgs e)
		{
			// Cleared first so that an earlier success message does not remain after a failed
			// attempt.
			this.lblCddResult.Text = "";
			if (!File.Exists(this.txtCddFile.Text))
			{
				ShowInfo("请选择要导入的CDD文件!");
				return;
			}
			try
			{
				// The using ends before the label is set or a catch runs, so the cursor is
				// restored before any message box appears.
				using (WaitCursor.Begin())
					new CDDCommand().Import(this.txtCddFile.Text);
				this.lblCddResult.Text = "CDD数据导入完成";
			}
			catch (CDDCommandException ex)
			{
				ShowInfo(ex.Message);
			}
			catch (ExecCommandException ex)
			{
				ShowInfo(ex.Message);
			}
		}

		/// <summary>
		/// Every notice, errors included, uses the same caption and information icon.
		/// </summary>
		private void ShowInfo(string message)
		{
			MessageBox.Show(this, message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
