// Stand-in for the ENoss host: the base class of the commands the host binds to its buttons.

namespace PELNOTEC.ENoss.Framework.AddIn.Base.AddIns.Codons
{
	/// <summary>
	/// 宿主按钮命令的基类，宿主在按钮单击时调用 Run。
	/// </summary>
	public abstract class AbstractButtonCommand
	{
		protected AbstractButtonCommand()
		{
		}

		/// <summary>
		/// 执行命令。
		/// </summary>
		public abstract void Run();
	}
}
