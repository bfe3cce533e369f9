/*
 * Status bar with two panels: the first shows fixed ready text, the second stretches to fill the
 * remaining width and is set by index through setOnePanelText.
 */
using System.Windows.Forms;

namespace Mitavel.Utils.statusUserBar
{
	/// <summary>
	/// 状态栏：第0栏显示固定文字，第1栏显示查询状态。
	/// </summary>
	public class staUserBar : StatusBar
	{
		public staUserBar()
		{
			this.ShowPanels = true;
			this.Panels.Add(new StatusBarPanel());
			this.Panels.Add(new StatusBarPanel());
			this.Panels[0].Text = "就绪";
			this.Panels[1].AutoSize = StatusBarPanelAutoSize.Spring;
		}

		public void setOnePanelText(int index, string text)
		{
			this.Panels[index].Text = text;
		}
	}
}
