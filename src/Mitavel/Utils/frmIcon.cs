/*
 * Marks a document tab as busy by appending a suffix to its title, and restores the plain title
 * afterwards. Each open form's control tree is searched for controls with that name, and only
 * TabPage matches are changed.
 */
using System.Windows.Forms;

namespace Mitavel.Utils
{
	/// <summary>
	/// 查询期间在宿主的选项卡上显示忙碌标记。选项卡按名称查找（TabPage.Name 为文档名）。
	/// </summary>
	public class frmIcon
	{
		private string tabbedDocumentName;

		public frmIcon(string tabbedDocumentName)
		{
			this.tabbedDocumentName = tabbedDocumentName;
		}

		/// <summary>
		/// 显示忙碌标记。
		/// </summary>
		public void GetNewImage()
		{
			SetTabText(tabbedDocumentName + " (查询中…)");
		}

		/// <summary>
		/// 恢复原来的标题。
		/// </summary>
		public void GetOldImage()
		{
			SetTabText(tabbedDocumentName);
		}

		private void SetTabText(string text)
		{
			foreach (Form form in System.Windows.Forms.Application.OpenForms)
			{
				// Passing true also searches nested controls, so a tab page inside a child form is
				// found.
				Control[] found = form.Controls.Find(tabbedDocumentName, true);
				foreach (Control control in found)
				{
					if (control is TabPage)
						control.Text = text;
				}
			}
		}
	}
}
