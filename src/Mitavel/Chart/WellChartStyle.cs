namespace Mitavel.Chart
{
	/// <summary>
	/// 图表样式
	/// </summary>
	public enum WellChartStyle
	{
		/// <summary>
		/// 饼图
		/// </summary>
		Pie
	}
}
