namespace Mitavel.Chart
{
	/// <summary>
	/// 图表状态
	/// </summary>
	public enum ChartStatus
	{
		/// <summary>
		/// 未初始化
		/// </summary>
		Uninitialize
	}
}
