namespace Mitavel.Zenderel.PMR
{
	/// <summary>
	/// AddIn级别的Application对象：状态栏上显示的查询状态文字。
	/// It sits in the project's namespace, so inside it the bare name Application means this class
	/// and not System.Windows.Forms.Application.
	/// </summary>
	public sealed class Application
	{
		private Application()
		{
		}

		public const string StatusTextBegin = "正在查询数据，请稍候……";

		public const string StatusTextEnd = "查询完成";

		public const string StatusTextNoData = "没有符合条件的数据";
	}
}
