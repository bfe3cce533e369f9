using System;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using Steema.TeeChart;

namespace Mitavel.Zenderel.PMR.Tests
{
	/// <summary>
	/// CER统计分析: a CER recording's channel administration events counted per event code.
	/// </summary>
	[TestFixture, Apartment(ApartmentState.STA)]
	public class CerStatisticsTests
	{
		[TearDown]
		public void TearDown()
		{
			TestSupport.CloseAll();
		}

		[Test]
		public void StatisticsCountTheEventsOfEachCode()
		{
			TestSupport.ClearData();
			TestSupport.Exec("insert into PMR_FILE (PMR_TYPE, TaskName, Creator, FILENAME, TestTime) values ('CER', '信道记录', '李四', 'a.cer', @t)",
				"@t", new DateTime(2009, 3, 5, 13, 0, 0));
			int id = Convert.ToInt32(TestSupport.Query("select max(PMR_ID) from PMR_FILE").Rows[0][0]);
			// Three events have code 3 and one has code 1. That makes 3 of 4, the 75.0 percent
			// asserted below, and 1 of 4 for code 1.
			foreach (int code in new[] { 3, 1, 3, 3 })
				TestSupport.Exec("insert into CER_CHANNEL_ADMINISTRATION_EVENT (PMR_ID, Time, EventCode, CauseCode) values (@id, @t, @code, 0)",
					"@id", id, "@t", new DateTime(2009, 3, 5, 13, 1, 0), "@code", code);
			// The second recording has one code 1 event. Counted into the first recording, it
			// would make code 1 occur twice.
			TestSupport.Exec("insert into PMR_FILE (PMR_TYPE, TaskName, Creator, FILENAME, TestTime) values ('CER', '信道记录二', '李四', 'b.cer', @t)",
				"@t", new DateTime(2009, 3, 6, 13, 0, 0));
			TestSupport.Exec("insert into CER_CHANNEL_ADMINISTRATION_EVENT (PMR_ID, Time, EventCode, CauseCode) values (@id, @t, 1, 0)",
				"@id", id + 1, "@t", new DateTime(2009, 3, 6, 13, 1, 0));

			ENossHost.MainForm host = TestSupport.NewHost();
			Control grid = TestSupport.QueryRecordings(host, 2);
			TestSupport.Select(grid, 0);
			// Row 0 must be the first recording, otherwise the counts below belong to the other
			// one.
			Assert.AreEqual(id.ToString(), ((PELNOTEC.ENoss.UILibrary.GridControl)grid).GetSelectedRowCellValue("PMR_ID"));
			TestSupport.Menu(grid, "CER统计分析");

			CERStatistics statistics = TestSupport.Find<CERStatistics>(host, "CERStatistics");
			PELNOTEC.ENoss.UILibrary.GridControl counts = TestSupport.Find<PELNOTEC.ENoss.UILibrary.GridControl>(statistics, "gridControl1");
			TestSupport.PumpUntil(() => TestSupport.RowCount(counts) == 2);
			// Rows come by event code, lowest first, and the chart's points keep the same order.
			TestSupport.Select(counts, 0);
			Assert.AreEqual("1", counts.GetSelectedRowCellValue("EventCode"));
			Assert.AreEqual("1", counts.GetSelectedRowCellValue("Occurrences"));
			TestSupport.Select(counts, 1);
			Assert.AreEqual("3", counts.GetSelectedRowCellValue("EventCode"));
			Assert.AreEqual("3", counts.GetSelectedRowCellValue("Occurrences"));
			Assert.AreEqual("75.0", counts.GetSelectedRowCellValue("Percentage"));

			TChart chart = TestSupport.Find<Mitavel.Chart.WellChart>(statistics, "wellChart1").TChart;
			Assert.AreEqual(1, chart.Series[0].YValues[0]);
			Assert.AreEqual(3, chart.Series[0].YValues[1]);

			// The other recording gets a tab of its own.
			TestSupport.Select(grid, 1);
			TestSupport.Menu(grid, "CER统计分析");
			// The second statistics open in a new tab, which is now the selected one.
			counts = TestSupport.Find<PELNOTEC.ENoss.UILibrary.GridControl>(host.Tabs.SelectedTab, "gridControl1");
			TestSupport.PumpUntil(() => TestSupport.RowCount(counts) == 1);
			TestSupport.Select(counts, 0);
			Assert.AreEqual("1", counts.GetSelectedRowCellValue("EventCode"));
		}
	}
}
