// Stand-in for the ENoss host: the host window with the plug-in's two buttons and the tab area its
// windows open in.
using System;
using System.Windows.Forms;

using Mitavel.Zenderel.PMR;
using PELNOTEC.ENoss.Framework.Services;

namespace ENossHost
{
	/// <summary>
	/// 宿主主窗口：上方为插件按钮，下方为标签区。按钮文字用 CJK 字体，因为 Mono 绘制按钮文字时不回退到含中文字形的字体。
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		public System.Windows.Forms.Button btnQuery;
		public System.Windows.Forms.Button btnImport;
		public System.Windows.Forms.TabControl Tabs;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.ContextMenu menuTabs;
		private System.Windows.Forms.MenuItem menuClose;

		public MainForm()
		{
			InitializeComponent();
			ServiceManager.Services.AddService(new LayoutService(this.Tabs));
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.btnQuery = new System.Windows.Forms.Button();
			this.btnImport = new System.Windows.Forms.Button();
			this.Tabs = new System.Windows.Forms.TabControl();
			this.menuTabs = new System.Windows.Forms.ContextMenu();
			this.menuClose = new System.Windows.Forms.MenuItem();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.btnImport);
			this.pnlButtons.Controls.Add(this.btnQuery);
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlButtons.Location = new System.Drawing.Point(0, 0);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(1024, 36);
			this.pnlButtons.TabIndex = 0;
			// 
			// btnQuery
			// 
			this.btnQuery.Font = new System.Drawing.Font("Noto Sans CJK SC", 9F);
			this.btnQuery.Location = new System.Drawing.Point(6, 6);
			this.btnQuery.Name = "btnQuery";
			this.btnQuery.Size = new System.Drawing.Size(100, 24);
			this.btnQuery.TabIndex = 0;
			this.btnQuery.Text = "PMR数据查询";
			this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
			// 
			// btnImport
			// 
			this.btnImport.Font = new System.Drawing.Font("Noto Sans CJK SC", 9F);
			this.btnImport.Location = new System.Drawing.Point(112, 6);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(100, 24);
			this.btnImport.TabIndex = 1;
			this.btnImport.Text = "PMR数据导入";
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// Tabs
			// 
			this.Tabs.ContextMenu = this.menuTabs;
			this.Tabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Tabs.Location = new System.Drawing.Point(0, 36);
			this.Tabs.Name = "Tabs";
			this.Tabs.Size = new System.Drawing.Size(1024, 732);
			this.Tabs.TabIndex = 1;
			this.Tabs.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Tabs_MouseDown);
			// 
			// menuTabs
			// 
			this.menuTabs.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuClose});
			// 
			// menuClose
			// 
			this.menuClose.Index = 0;
			this.menuClose.Text = "关闭";
			this.menuClose.Click += new System.EventHandler(this.menuClose_Click);
			// 
			// MainForm
			// 
			this.ClientSize = new System.Drawing.Size(1024, 768);
			this.Controls.Add(this.Tabs);
			this.Controls.Add(this.pnlButtons);
			this.Name = "MainForm";
			this.Text = "ENoss";
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnQuery_Click(object sender, EventArgs e)
		{
			new PMRQueryCmd().Run();
		}

		private void btnImport_Click(object sender, EventArgs e)
		{
			new PMRImportCmd().Run();
		}

		/// <summary>
		/// 右击标签时先选中该标签，右键菜单随后作用于它。
		/// </summary>
		private void Tabs_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right)
				return;
			for (int i = 0; i < Tabs.TabCount; i++)
			{
				if (Tabs.GetTabRect(i).Contains(e.Location))
					Tabs.SelectedIndex = i;
			}
		}

		/// <summary>
		/// 关闭选中的标签页及其中的窗口。
		/// </summary>
		private void menuClose_Click(object sender, EventArgs e)
		{
			TabPage page = Tabs.SelectedTab;
			if (page == null)
				return;
			Tabs.TabPages.Remove(page);
			page.Dispose();
		}
	}
}
