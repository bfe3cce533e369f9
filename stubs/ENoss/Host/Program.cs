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
			Application.Run(new MainForm());
		}
	}
}
