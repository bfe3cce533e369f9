// Stand-in for the ENoss host: starts the host window.
using System;
using System.Windows.Forms;

namespace ENossHost
{
	/// <summary>
	/// 宿主程序入口。
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			// An exception in a plug-in's handler is shown, as the host does, instead of ending the host.
			Application.ThreadException += delegate(object sender, System.Threading.ThreadExceptionEventArgs e)
			{
				MessageBox.Show(e.Exception.ToString(), "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
			};
			Application.Run(new MainForm());
		}
	}
}
