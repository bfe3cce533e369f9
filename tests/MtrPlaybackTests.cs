using System;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using Steema.TeeChart;

namespace Mitavel.Zenderel.PMR.Tests
{
	/// <summary>
	/// The two views on an MTR recording's context menu: SQI信号质量统计 and MTR回放.
	/// </summary>
	[TestFixture, Apartment(ApartmentState.STA)]
	public class MtrPlaybackTests
	{
		/// <summary>
		/// PMR_ID of the recording SetUp stores.
		/// </summary>
		private int mtrId;

		[SetUp]
		public void SetUp()
		{
			TestSupport.ClearData();
			TestSupport.Exec("insert into PMR_FILE (PMR_TYPE, TaskName, Creator, FILENAME, TestTime) values ('MTR', '城区测试', '张三', 'A601.mtr', @time)",
				"@time", new DateTime(2009, 3, 5, 13, 5, 20));
			mtrId = Convert.ToInt32(TestSupport.Query("select PMR_ID from PMR_FILE").Rows[0][0]);
			TestSupport.Exec("insert into MTR_FILE_TRANS (MTR_ID, mtr_mobile) values (@id, '13800138000')", "@id", mtrId);
		}

		[TearDown]
		public void TearDown()
		{
			TestSupport.CloseAll();
		}

		[Test]
		public void SqiStatisticsGiveCountsSharesAndAveragesOfTheBands()
		{
			Measurement(mtrId, 1, 20);
			Measurement(mtrId, 2, 18);
			Measurement(mtrId, 3, 3);
			Measurement(mtrId, 4, null);
			Measurement(mtrId + 1, 1, 30);

			Control grid = OpenMtrGrid();
			TestSupport.Menu(grid, "SQI信号质量统计");
			SQICount form = TestSupport.OpenForm<SQICount>();

			string[] expected = {
				"lblUp16Count", "2", "lblUp16Percent", "66.67%", "lblUp16Avg", "19.00",
				"lblInCount", "0", "lblInPercent", "0.00%", "lblInAvg", "0.00",
				"lblUnderCount", "1", "lblUnderPercent", "33.33%", "lblUnderAvg", "3.00",
				"lblAllCount", "3", "lblAllAvg", "13.67" };
			for (int i = 0; i < expected.Length; i += 2)
				Assert.AreEqual(expected[i + 1], TestSupport.Find<Label>(form, expected[i]).Text, expected[i]);
		}

		[Test]
		public void PlaybackPlotsMeasurementsAndListsHandoverAndDrop()
		{
			// hopping ON (HSN 60) at the call set-up, OFF at the handover
			Event(1, "13052000", "[1]呼叫建立", "[0]正常", "460-00-9340-11111", null, true);
			Measurement(mtrId, 2, 20, 40, "460-00-9340-11111");
			Measurement(mtrId, 3, 21, 42, "460-00-9340-11111");
			Event(4, "13052117", "[4]切换成功", "[0]正常", "460-00-9340-11111", "460-00-9340-22222");
			Measurement(mtrId, 5, 22, 30, "460-00-9340-22222");
			Measurement(mtrId, 6, 23, 28, "460-00-9340-22222");
			Event(7, "13052305", "[15]信道释放", "[2]无线链路失败", "460-00-9340-22222", null);
			TestSupport.Exec("insert into cdd_RLDEP (CELL, CGI, BSIC, BCCHNO) values ('GZ002A', '460-00-9340-22222', 14, 60)");

			Control grid = OpenMtrGrid();
			TestSupport.Menu(grid, "MTR回放");
			MtrPlayForm form = TestSupport.OpenForm<MtrPlayForm>();
			Button play = TestSupport.Find<Button>(form, "btnPlay");
			TestSupport.PumpUntil(() => play.Enabled);

			TChart chart = TestSupport.Find<TChart>(form, "tchartMTRPlaying");
			for (int s = 0; s < 8; s++)
				Assert.AreEqual(4, chart.Series[s].Count, "points of series " + s);
			Assert.AreEqual(-70, chart.Series[0].YValues[0], "DL level of the first measurement");
			Assert.AreEqual(-82, chart.Series[0].YValues[3], "DL level of the last measurement");
			Assert.AreEqual(2, chart.Series[4].YValues[0], "UL quality: the full value with DTX off");

			TestSupport.AssertHandoverAndDropLines(chart, 2, 4);

			ListBox reasons = TestSupport.Find<ListBox>(form, "lstboxReason");
			Assert.AreEqual(3, reasons.Items.Count, "listed events");
			Assert.AreEqual("090305 13:05:20.00\t呼叫建立\tCause:正常", reasons.GetItemText(reasons.Items[0]));
			Assert.AreEqual("090305 13:05:21.17\t切换成功\tCause:正常", reasons.GetItemText(reasons.Items[1]));
			Assert.AreEqual("090305 13:05:23.05\t信道释放\tCause:无线链路失败", reasons.GetItemText(reasons.Items[2]));

			// The frame panels show the last measurement, in the cell handed over to, with its BSIC from the CDD.
			Assert.AreEqual("23", TestSupport.Find<Label>(form, "lblSQIval").Text, "SQI of the last measurement");
			Assert.AreEqual("GZ002A", TestSupport.Find<Label>(form, "lblSCellVal").Text, "serving cell after the handover");
			Assert.AreEqual("14", TestSupport.Find<Label>(form, "lblBSICValue").Text, "serving cell's BSIC");
			// Hopping OFF (from the events): the ARFCN slot shows what the player works out for a measurement.
			TestSupport.AssertHopping(form, "OFF", "ARFCN:", "not valid");
			// The handover's frame borrows hopping ON from the set-up event: the slot shows the HSN.
			reasons.SelectedIndex = 1;
			TestSupport.AssertHopping(form, "ON", "HSN:", "60");

			TestSupport.Find<Button>(form, "btnStop").PerformClick();
			Assert.IsTrue(System.Linq.Enumerable.Any(chart.Tools, t => t is Steema.TeeChart.Tools.CursorTool), "cursor after Stop");
		}

		/// <summary>
		/// Opens the PMR query tab in a new host, lists the MTR recordings and selects the first.
		/// </summary>
		private static Control OpenMtrGrid()
		{
			Control grid = TestSupport.QueryRecordings(TestSupport.NewHost(), 0);
			TestSupport.Select(grid, 0);
			return grid;
		}

		/// <summary>
		/// A measurement row: raw levels (the playback shows them less 110), DTX off, UL quality full 2 and sub 6, SQI as given.
		/// </summary>
		private static void Measurement(int recording, int sequenceNo, int? sqi, int level = 40, string servingCell = null)
		{
			TestSupport.Exec("insert into MTR_DATA (MTR_ID, Recordtype, SequenceNO, Datetime, cellpointerServing, RXlevelfullDown, RXlevelsubDown, RXlevelfullUp, RXlevelsubUp," +
				" RXQualfullDown, RXQualsubDown, RXQualfullUp, RXQualsubUp, DTXUp, DTXDown, TA, BSpowerlevel, MSpowerlevel, SQI, RXlevelNCell1, RXlevelNCell2)" +
				" values (@id, 2, @seq, @time, @cell, @level, @level, @level, @level, 1, 1, 2, 6, 'OFF', 'OFF', 3, 4, 5, @sqi, 35, 30)",
				"@id", recording, "@seq", sequenceNo, "@time", new DateTime(2009, 3, 5, 14, 0, 0), "@cell", servingCell, "@level", level, "@sqi", sqi);
		}

		/// <summary>
		/// An event row whose serving channel is ARFCN 62, or hops with HSN 60.
		/// </summary>
		private void Event(int sequenceNo, string time, string eventText, string cause, string servingCell, string targetCell, bool hopping = false)
		{
			TestSupport.Exec("insert into MTR_DATA (MTR_ID, Recordtype, SequenceNO, Datetime, Date, Time, Event, Cause, cellpointerServing, cellpointerTarget, HoppingServing, ARFCNServing, HSNServing)" +
				" values (@id, 1, @seq, @time, '090305', @t, @event, @cause, @cell, @target, @hop, @arfcn, @hsn)",
				"@id", mtrId, "@seq", sequenceNo, "@time", new DateTime(2009, 3, 5, 14, 0, 0), "@t", time, "@event", eventText, "@cause", cause,
				"@cell", servingCell, "@target", targetCell, "@hop", hopping ? "ON" : "OFF", "@arfcn", hopping ? null : (object)62, "@hsn", hopping ? (object)60 : null);
		}
	}
}
