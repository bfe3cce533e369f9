/*
 * Shows the wait cursor for the span of a using block: Begin saves the current cursor and sets the
 * wait cursor, and Dispose puts the saved cursor back.
 */
using System;
using System.Windows.Forms;

namespace Mitavel.Zenderel.PMR
{
	/// <summary>
	/// 等待光标：Begin() 显示等待光标，Dispose() 时恢复原来的光标。
	/// </summary>
	public sealed class WaitCursor : IDisposable
	{
		private Cursor oldCursor;

		private WaitCursor()
		{
			oldCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
		}

		public static WaitCursor Begin()
		{
			return new WaitCursor();
		}

		public void Dispose()
		{
			Cursor.Current = oldCursor;
		}
	}
}
