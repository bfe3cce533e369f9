/*
 * Drives the CTR statistics window and the playback windows through the real user interface,
 * against database rows that each test writes itself. Every test empties the tables, inserts a CTR
 * or MTR recording with its cells, events and measurements through the private builders, opens a
 * fresh host and reaches the window through the query grid's context menu. While the windows load,
 * the tests pump messages until the expected rows or buttons appear, and only then assert.
 * TearDown closes every window, so no test sees another's forms.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using PELNOTEC.ENoss.UILibrary;
using Steema.TeeChart;

namespace Mitavel.Zenderel.PMR.Tests
{
	/// <summary>
	/// The CTR statistics window (CTR统计分析 on a CTR recording) with its four parts, and the lookup of an
	/// UNDEFINED neighbour in the player.
	/// </summary>
	[TestFixture, Apartment(ApartmentState.STA)]
	public class CtrStatisticsTests
	{
		/// <summary>
		/// The recording's id equals the number of its first connection.
		/// </summary>
		private const int PmrId = 1;
		/// <summary>
		/// Cell pointers 1, 2 and 3 of the recording; CgiA is the serving cell of every event
		/// written through Event.
		/// </summary>
		private const string CgiA = "460-00-9340-11111";
		private const string CgiB = "460-00-9340-22222";
		private const string CgiC = "460-00-9340-33333";

		[SetUp]
		public void SetUp()
		{
			// Empties the tables before each test, so row counts and the PMR_ID 1 lookups see only
			// this test's rows.
			TestSupport.ClearData();
		}

		[TearDown]
		public void TearDown()
		{
			TestSupport.CloseAll();
		}

		[Test]
		public void ConnectionListReplaysOneCall()
		{
			// Connection 1 gets three events and three measurements, and connection 2 gets one
			// event, so the list below expects two rows with three occurrences on the first.
			Recording();
			// hopping ON (HSN 60) at the call set-up, OFF at the handover
			Event(PmrId, 1, 1, 20.0, 14, 0, null, 0, 0, 60, 1);
			Measurement(PmrId, 1, 2, 40);
			Measurement(PmrId, 1, 3, 38);
			Event(PmrId, 1, 4, 21.3, 4, 0, CgiB);
			Measurement(PmrId, 1, 5, 30);
			Event(PmrId, 1, 6, 23.0, 15, 0, null);
			// A separate connection in the same recording, which makes the second row of the list.
			Event(PmrId, 2, 7, 30.0, 14, 0, null);
			// the same connection number in another recording, earlier
			Event(PmrId + 1, 1, 1, 1.0, 14, 0, null);
			// CELLB has no CDD name
			TestSupport.Exec("delete from cdd_RLDEP where CELL = 'CELLB'");

			frmCTRStastics stat = OpenStatistics();
			GridControl list = TestSupport.Find<GridControl>(stat, "gridControl2");
			// The list fills while messages are pumped, so the test waits until both connections
			// are listed before selecting one.
			TestSupport.PumpUntil(() => TestSupport.RowCount(list) == 2);
			TestSupport.Select(list, 0);
			// Both sides go through DateTime and ToString, so the check compares instants rather
			// than the grid's text format.
			Assert.AreEqual(At(20).ToString(), DateTime.Parse(list.GetSelectedRowCellValue("StartTime")).ToString(), "first event of the call");
			Assert.AreEqual("3", list.GetSelectedRowCellValue("Occurrences"));

			TestSupport.Menu(list, "回放该通话过程");
			CTRPlayForm form = TestSupport.OpenForm<CTRPlayForm>();
			Button play = TestSupport.Find<Button>(form, "btnPlay");
			// Play is enabled only once the playback has loaded, so the chart and labels are read
			// after that.
			TestSupport.PumpUntil(() => play.Enabled);

			Assert.AreEqual("通话记录ID：1", TestSupport.Find<Label>(form, "lblMSISDN").Text);
			TChart chart = TestSupport.Find<TChart>(form, "tchartMTRPlaying");
			Assert.AreEqual(3, chart.Series[0].Count, "DL levels");
			Assert.AreEqual(-70, chart.Series[0].YValues[0]);
			// RXQFulUp is written as 3 and RXQSubUp as 1 by Measurement; a 3 here shows the full
			// value is used while DTX is off.
			Assert.AreEqual(3, chart.Series[4].YValues[0], "UL quality: the full value with DTX off");
			TestSupport.AssertHandoverAndDropLines(chart, 2, 3);
			ListBox reasons = TestSupport.Find<ListBox>(form, "lstboxReason");
			Assert.AreEqual(3, reasons.Items.Count, "listed events");
			Assert.AreEqual("20090305 13:05:21.3\t切换成功\t", reasons.GetItemText(reasons.Items[1]));
			// the panels show the last measurement, in the cell handed over to
			Assert.AreEqual("-80", TestSupport.Find<Label>(form, "lblRxLevFDLVal").Text, "DL level of the last measurement");
			// The last measurement, raw level 30, comes after the handover at second 21.3; 30 less
			// 110 gives the -80 asserted above.
			Assert.AreEqual(CgiB, TestSupport.Find<Label>(form, "lblSCellVal").Text, "unnamed serving cell after the handover");
			// Recording gives CELLA BSIC 37 and BCCH 62 (37 + 0 and 62 + 0), which is where this
			// 37 and the 62 below come from.
			Assert.AreEqual("37", TestSupport.Find<Label>(form, "lblBSICValue").Text, "BSIC of the serving cell the events name (CELLA)");
			Assert.AreEqual("62", TestSupport.Find<Label>(form, "lblARFCNServingval").Text, "serving ARFCN of the events, hopping OFF");
			TestSupport.AssertHopping(form, "OFF", "ARFCN:", "not valid");
			// The handover's frame borrows hopping ON from the set-up event, past the measurement before it.
			reasons.SelectedIndex = 1;
			TestSupport.AssertHopping(form, "ON", "HSN:", "60");

			TestSupport.Find<Button>(form, "btnStop").PerformClick();
			Assert.IsTrue(System.Linq.Enumerable.Any(chart.Tools, t => t is Steema.TeeChart.Tools.CursorTool), "cursor after Stop");
		}

		[Test]
		public void EventReportShowsOneOccurrenceAPage()
		{
			Recording();
			// Two handovers (code 4) on connections 1 and 2 with references 101 and 102, plus a
			// release (code 15, cause 2) with reference 103, so the grid groups them into two
			// event types.
			Event(PmrId, 1, 1, 21.0, 4, 0, CgiB, 101);
			Event(PmrId, 2, 2, 22.0, 4, 0, CgiB, 102);
			Event(PmrId, 2, 3, 23.0, 15, 2, null, 103);

			frmCTRStastics stat = OpenStatistics();
			ShowPage(stat, "tabEvent");
			GridControl events = TestSupport.Find<GridControl>(stat, "gridEvent");
			TestSupport.PumpUntil(() => TestSupport.RowCount(events) == 2);
			TestSupport.Select(events, 0);
			Assert.AreEqual("[4]切换成功", events.GetSelectedRowCellValue("事件"));
			Assert.AreEqual("2", events.GetSelectedRowCellValue("次数"));

			TestSupport.Menu(events, "查看事件报告");
			frmConnIdReport report = TestSupport.OpenForm<frmConnIdReport>();
			ListBox text = TestSupport.Find<ListBox>(report, "listBox1");
			// 尾页 before the occurrences arrived: the last page is listed once they do.
			TestSupport.Find<Button>(report, "button4").PerformClick();
			TestSupport.PumpUntil(() => text.Items.Count > 0);
			Assert.AreEqual("2", TestSupport.Find<Label>(report, "label1").Text, "page");
			Assert.Contains("\tConnection Reference:\t\t\t\t102", text.Items);

			// button3 goes back to the page holding reference 101, which also names the target
			// cell CELLB from its CGI.
			TestSupport.Find<Button>(report, "button3").PerformClick();
			Assert.Contains("\tEvent Type:\t\t\t\t\t[4]切换成功", text.Items);
			Assert.Contains("\tConnection Reference:\t\t\t\t101", text.Items);
			Assert.Contains("\tCell:\t\t\t\t\t\tCELLB", text.Items, "target cell");
			Assert.AreEqual("2", TestSupport.Find<Label>(report, "label3").Text, "pages");

			Button next = TestSupport.Find<Button>(report, "button2");
			// One occurrence per page means two pages; moving forward from page 1 lands on page 2,
			// where next is disabled.
			next.PerformClick();
			Assert.AreEqual("2", TestSupport.Find<Label>(report, "label1").Text, "page");
			Assert.Contains("\tConnection Reference:\t\t\t\t102", text.Items);
			Assert.IsFalse(next.Enabled, "next on the last page");
		}

		[Test]
		public void FrequencyStatisticsAverageTheMeasurementAfterEachNonHoppingEvent()
		{
			Recording();
			// Events 1 and 3 have hop flag 0, and event 5 passes hopping 1; each is followed by a
			// measurement with TA 2, 3 and 7.
			Event(PmrId, 1, 1, 21.0, 4, 0, CgiB, 0, 0, 62);
			Measurement(PmrId, 1, 2, 40, 2);
			Event(PmrId, 2, 3, 22.0, 4, 0, CgiB, 0, 0, 62);
			Measurement(PmrId, 2, 4, 40, 3);
			Event(PmrId, 2, 5, 23.0, 4, 0, CgiB, 0, 1, 62);
			Measurement(PmrId, 2, 6, 40, 7);

			frmCTRStastics stat = OpenStatistics();
			ShowPage(stat, "tabFre");
			GridControl grid = TestSupport.Find<GridControl>(TestSupport.Find<TabPage>(stat, "tabFre"), "gridControl1");
			TestSupport.PumpUntil(() => TestSupport.RowCount(grid) == 1);
			TestSupport.Select(grid, 0);
			Assert.AreEqual("62", grid.GetSelectedRowCellValue("ARFCNHSNT"));
			Assert.AreEqual("2", grid.GetSelectedRowCellValue("Count"), "non-hopping events");
			// Only the measurements after the two non-hopping events count: (2 + 3) / 2 = 2.5, and
			// the TA of 7 after the hopping event is left out.
			Assert.AreEqual(2.5, double.Parse(grid.GetSelectedRowCellValue("ActualTAAVG")), "TA after them");
		}

		[Test]
		public void HandoverStatisticsListTargetCellsAndTheHandoversToOne()
		{
			Recording();
			Measurement(PmrId, 1, 2, 40);
			Event(PmrId, 1, 3, 21.0, 4, 0, CgiB);
			Measurement(PmrId, 1, 4, 30);
			Measurement(PmrId, 1, 5, 35);
			// Event 8 to CgiC makes CELLC the second target cell next to CELLB.
			Event(PmrId, 1, 6, 22.0, 8, 0, CgiC);
			Measurement(PmrId, 1, 7, 25);
			// a handover to the same cell in another recording
			TestSupport.Exec("insert into CTR_CELL_TRANS (PMR_ID, CellP, CGI) values (@id, 2, @cgi)", "@id", PmrId + 1, "@cgi", CgiB);
			Measurement(PmrId + 1, 1, 2, 20);
			Event(PmrId + 1, 1, 3, 21.0, 4, 0, CgiB);
			Measurement(PmrId + 1, 1, 4, 20);

			frmCTRStastics stat = OpenStatistics();
			ShowPage(stat, "tabHandOver");
			TabPage page = TestSupport.Find<TabPage>(stat, "tabHandOver");
			GridControl cells = TestSupport.Find<GridControl>(page, "gridControl3");
			TestSupport.PumpUntil(() => TestSupport.RowCount(cells) == 2);
			// The row is found by its value, because the test does not fix the order of the two
			// target cells.
			TestSupport.Select(cells, RowOf(cells, "TargetCell", "CELLB"));

			GridControl detail = TestSupport.Find<GridControl>(page, "gridControl1");
			TestSupport.PumpUntil(() => TestSupport.RowCount(detail) > 0);
			Assert.AreEqual(1, TestSupport.RowCount(detail), "handovers to CELLB in this recording");
			TestSupport.Select(detail, 0);
			Assert.AreEqual("-70.5", detail.GetSelectedRowCellValue("BeforeRxlvl"));
			Assert.AreEqual("-80.5", detail.GetSelectedRowCellValue("AfterRxlvl"));
		}

		[Test]
		public void UndefinedNeighbourIsNamedFromTheNeighbourListElseFromAllCells()
		{
			// CELLA, CELLC and CELLB share BSIC 37 and BCCH 62, while CELLD alone has 12 and 70;
			// the neighbour list then pairs CELLA with CELLB.
			Cell("CELLA", CgiA, 37, 62);
			Cell("CELLC", CgiC, 37, 62);
			Cell("CELLB", CgiB, 37, 62);
			Cell("CELLD", "460-00-9340-44444", 12, 70);
			TestSupport.Exec("insert into cdd_RLNRP (CELL, CELLR) values ('CELLA', 'CELLB')");
			// The MTR recording is written directly with PMR_ID 1, and its set-up event gives
			// CELLA as the serving cell.
			TestSupport.Exec("insert into PMR_FILE (PMR_ID, PMR_TYPE, TaskName, Creator, FILENAME, TestTime) values (@id, 'MTR', '城区测试', '张三', 'A702.mtr', @time)",
				"@id", PmrId, "@time", At(0));
			TestSupport.Exec("insert into MTR_FILE_TRANS (MTR_ID, mtr_mobile) values (@id, '13800138000')", "@id", PmrId);
			TestSupport.Exec("insert into MTR_DATA (MTR_ID, Recordtype, SequenceNO, Datetime, Date, Time, Event, Cause, cellpointerServing)" +
				" values (@id, 1, 1, @time, '090305', '13052000', '[14]业务发起', '[0]', @cell)", "@id", PmrId, "@time", At(0), "@cell", CgiA);
			// Two measurements with the same three UNDEFINED neighbours at raw levels 40, 35 and
			// 30.
			for (int seq = 2; seq <= 3; seq++)
				TestSupport.Exec("insert into MTR_DATA (MTR_ID, Recordtype, SequenceNO, Datetime, cellpointerServing, RXlevelfullDown, RXlevelsubDown, DTXUp, DTXDown," +
					" CellpointerNCell1, RXlevelNCell1, CellpointerNCell2, RXlevelNCell2, CellpointerNCell3, RXlevelNCell3)" +
					" values (@id, 2, @seq, @time, @cell, 40, 40, 'OFF', 'OFF', 'UNDEFINED 3 7 62', 40, 'UNDEFINED 1 2 70', 35, 'UNDEFINED 5 5 99', 30)",
					"@id", PmrId, "@seq", seq, "@time", At(seq), "@cell", CgiA);

			ENossHost.MainForm host = TestSupport.NewHost();
			// Category 0 lists MTR recordings; OpenStatistics uses 1 for the CTR list.
			Control grid = TestSupport.QueryRecordings(host, 0);
			TestSupport.Select(grid, 0);
			TestSupport.Menu(grid, "MTR回放");
			MtrPlayForm form = TestSupport.OpenForm<MtrPlayForm>();
			Button play = TestSupport.Find<Button>(form, "btnPlay");
			TestSupport.PumpUntil(() => play.Enabled);
			Assert.AreEqual("CELLA", TestSupport.Find<Label>(form, "lblSCellVal").Text);

			// Pairs of label name and expected text: the test expects neighbour 1 to be named from
			// CELLA's neighbour list, neighbour 2 from all cells, and neighbour 3 to keep its raw
			// text. Levels 40, 35 and 30 less 110 give -70, -75 and -80.
			string[] expected = { "lblNCell1Val", "CELLB(-70)", "lblNCell2Val", "CELLD(-75)", "lblNCell3Val", "UNDEFINED 5 5 99(-80)" };
			for (int i = 0; i < expected.Length; i += 2)
			{
				Label label = TestSupport.Find<Label>(form, expected[i]);
				// Label has no PerformClick, so the protected Control.OnClick is invoked by
				// reflection to raise the click that renames the label.
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(label, new object[] { EventArgs.Empty });
				Assert.AreEqual(expected[i + 1], label.Text, expected[i]);
			}
		}

		/// <summary>
		/// A CTR recording of cell CELLA (pointer 1) with neighbours CELLB (2) and CELLC (3), named by the CDD.
		/// </summary>
		private static void Recording()
		{
			// Two admin rows at seconds 0 and 50 record serving cell CgiA, and CellCount 3 matches
			// the three pointers inserted below.
			TestSupport.Exec("insert into PMR_FILE (PMR_ID, PMR_TYPE, TaskName, Creator, FILENAME, TestTime) values (@id, 'CTR', '城区测试', '张三', 'C701.ctr', @time)",
				"@id", PmrId, "@time", At(0));
			for (int seq = 0; seq < 2; seq++)
				TestSupport.Exec("insert into CTR_ADM_DATA (PMR_ID, SequenceNo, DataTime, BSC, CellP, RecTrigEvent, TypeofRec, RecArea, TimeWin, DurTime)" +
					" values (@id, @seq, @time, 'BSC01', @cell, 0, 1, 0, 10, 60)", "@id", PmrId, "@seq", seq, "@time", At(seq * 50), "@cell", CgiA);
			TestSupport.Exec("insert into CTR_TRANS_DATA (PMR_ID, CellCount) values (@id, 3)", "@id", PmrId);
			string[] cgis = { CgiA, CgiB, CgiC };
			for (int i = 0; i < cgis.Length; i++)
			{
				TestSupport.Exec("insert into CTR_CELL_TRANS (PMR_ID, CellP, CGI) values (@id, @p, @cgi)", "@id", PmrId, "@p", i + 1, "@cgi", cgis[i]);
				// Pointer i + 1 gets a CDD cell, for example i = 1 gives CELLB with BSIC 38 and
				// BCCH 63.
				Cell("CELL" + (char)('A' + i), cgis[i], 37 + i, 62 + i);
			}
		}

		private static void Cell(string name, string cgi, int bsic, int bcch)
		{
			TestSupport.Exec("insert into cdd_RLDEP (CELL, CGI, BSIC, BCCHNO) values (@name, @cgi, @bsic, @bcch)", "@name", name, "@cgi", cgi, "@bsic", bsic, "@bcch", bcch);
		}

		/// <summary>
		/// An event in cell CELLA at 13:05:seconds on 5 March 2009, handed over to targetCgi when given. hopping and
		/// servingHopping are the target's and the serving channel's flags; arfcn is either channel's ARFCN, or HSN when it hops.
		/// </summary>
		private static void Event(int pmrId, int conId, int seq, double seconds, int eventCode, int causeCode, string targetCgi,
			int connRef = 0, int hopping = 0, int arfcn = 62, int servingHopping = 0)
		{
			// The one @arfcn value fills both ArfcnHsnS and ArfcnHsnT, so the serving and target
			// channels always carry the same number. A null targetCgi leaves CellPT null, as in
			// events that are not handovers.
			TestSupport.Exec("insert into CTR_EVENT_DATA (PMR_ID, ConId, SequenceNo, RecType, Time, EventCode, CauseCode, ConnRef, ChanDesS, CellPS, ChanDesT, CellPT, HOPS, ArfcnHsnS, HOPT, ArfcnHsnT)" +
				" values (@id, @con, @seq, 11, @time, @event, @cause, @ref, 0, @cell, 0, @target, @hops, @arfcn, @hop, @arfcn)",
				"@id", pmrId, "@con", conId, "@seq", seq, "@time", At(seconds), "@event", eventCode, "@cause", causeCode, "@ref", connRef,
				"@cell", CgiA, "@target", targetCgi, "@hop", hopping, "@arfcn", arfcn, "@hops", servingHopping);
		}

		/// <summary>
		/// A measurement with the raw level in every level column (shown less 110), full UL quality 3, other qualities 1, DTX off.
		/// </summary>
		private static void Measurement(int pmrId, int conId, int seq, int level, int ta = 2)
		{
			// Record type 12 with DTX off: every level column holds the raw level, and ConId ties
			// the row to the events of the same connection.
			TestSupport.Exec("insert into CTR_MEA_DATA (PMR_ID, ConId, SequenceNo, RecType, RXLevFulU, RXLevSubU, RXLevFulS, RXLevSubS, RXQFulUp, RXQSubUp, RXQFulS, RXQSubS," +
				" DtxUsed, DLDTX, ActualTA, BsPwrLev, MsPowLev, SpeechQIndex, PathLssFu, PathLssSu)" +
				" values (@id, @con, @seq, 12, @level, @level, @level, @level, 3, 1, 1, 1, 0, 0, @ta, 3, 5, 20, 100, 100)",
				"@id", pmrId, "@con", conId, "@seq", seq, "@level", level, "@ta", ta);
		}

		private static DateTime At(double seconds)
		{
			// Every time in the fixture is an offset from 13:05:00 on 5 March 2009, so At(21.3) is
			// 13:05:21.3.
			return new DateTime(2009, 3, 5, 13, 5, 0).AddSeconds(seconds);
		}

		/// <summary>
		/// Opens CTR统计分析 on the CTR recording, as a user does from the PMR数据查询 tab.
		/// </summary>
		private static frmCTRStastics OpenStatistics()
		{
			ENossHost.MainForm host = TestSupport.NewHost();
			// Selects the first CTR recording; with ClearData there is only the one at PmrId.
			Control grid = TestSupport.QueryRecordings(host, 1);
			TestSupport.Select(grid, 0);
			PropertyGrid info = TestSupport.Find<PropertyGrid>(host.Tabs, "propertyGrid1");
			// Waits until selecting the row has filled the property grid before the context menu
			// is used.
			TestSupport.PumpUntil(() => info.SelectedObject != null);
			TestSupport.Menu(grid, "CTR统计分析");
			// The tab key carries CELLA, the name the CDD gives the recorded cell CgiA.
			TabPage page = host.Tabs.TabPages["小区CELLACTR统计分析"];
			Assert.IsNotNull(page, "statistics tab");
			Assert.AreSame(page, host.Tabs.SelectedTab);
			return (frmCTRStastics)page.Controls[0];
		}

		private static void ShowPage(frmCTRStastics stat, string name)
		{
			TestSupport.Find<TabControl>(stat, "tabControl1").SelectedTab = TestSupport.Find<TabPage>(stat, name);
			// Pumps messages so that the handlers for the tab change can run before the test reads
			// the page's grids.
			TestSupport.Pump(50);
		}

		/// <summary>
		/// The index of the grid row whose column holds value.
		/// </summary>
		private static int RowOf(Control grid, string column, string value)
		{
			// Walks the DataGridView children of the GridControl and reads each row's DataRow from
			// its Tag; Assert.Fail throws, so the -1 is never returned.
			foreach (Control c in grid.Controls)
				if (c is DataGridView)
					foreach (DataGridViewRow row in ((DataGridView)c).Rows)
						if (((System.Data.DataRow)row.Tag)[column].ToString() == value)
							return row.Index;
			Assert.Fail("no row with " + column + " " + value);
			return -1;
		}
	}
}
