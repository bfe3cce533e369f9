// Stand-in for the ENoss host: the service that shows add-in windows as tabs of the host window.
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PELNOTEC.ENoss.Framework.Services
{
	/// <summary>
	/// 把窗口作为标签页放入宿主窗口的标签区。
	/// </summary>
	public class LayoutService
	{
		private readonly TabControl tabs;

		/// <summary>
		/// tabs 为宿主窗口的标签区。
		/// </summary>
		public LayoutService(TabControl tabs)
		{
			this.tabs = tabs;
		}

		/// <summary>
		/// 是否已有该名称的标签页；标签页关闭后又为 false。
		/// </summary>
		public bool HasTabbedDocument(string name)
		{
			return tabs.TabPages.ContainsKey(name);
		}

		/// <summary>
		/// 新建名为 name、标题为 caption 的标签页并把 content 放入其中；iconPath 的图标存在时作为标签图标。
		/// </summary>
		public void CreateTabbedDocument(Control content, string name, string iconPath, string caption)
		{
			Form form = content as Form;
			if (form != null)
			{
				form.TopLevel = false;
				form.FormBorderStyle = FormBorderStyle.None;
			}
			content.Dock = DockStyle.Fill;

			TabPage page = new TabPage(caption);
			page.Name = name;
			string path = iconPath == null ? null : iconPath.Replace('\\', Path.DirectorySeparatorChar);
			if (path != null && File.Exists(path))
			{
				if (tabs.ImageList == null)
					tabs.ImageList = new ImageList();
				tabs.ImageList.Images.Add(name, new Icon(path));
				page.ImageKey = name;
			}
			page.Controls.Add(content);
			tabs.TabPages.Add(page);
			content.Show();
		}

		/// <summary>
		/// 选中该名称的标签页。
		/// </summary>
		public void ShowDocument(string name)
		{
			tabs.SelectedTab = tabs.TabPages[name];
		}
	}
}
