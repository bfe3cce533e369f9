using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace Mitavel.Zenderel.PMR.Tests
{
	/// <summary>
	/// The host window starting the plug-in through its PMR数据查询 button.
	/// </summary>
	[TestFixture, Apartment(ApartmentState.STA)]
	public class HostTests
	{
		[TearDown]
		public void TearDown()
		{
			TestSupport.CloseAll();
		}

		/// <summary>
		/// PMRQueryCmd opens the query tab with frmPMRQuery in it; run again, it only brings that tab
		/// forward.
		/// </summary>
		[Test]
		public void QueryCommandRunTwiceLeavesOneQueryTab()
		{
			ENossHost.MainForm host = TestSupport.NewHost();
			host.btnQuery.PerformClick();
			host.btnQuery.PerformClick();

			Assert.AreEqual(1, host.Tabs.TabCount);
			TabPage page = host.Tabs.TabPages[0];
			Assert.AreEqual("PMR数据查询", page.Name);
			Assert.IsInstanceOf<frmPMRQuery>(page.Controls[0]);
		}
	}
}
