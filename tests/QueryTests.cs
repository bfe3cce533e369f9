/*
 * These tests drive the PMR query tab through TestSupport. Each test inserts rows straight into
 * the SQL tables, opens a fresh host window, runs a query through frmPMRQuery, and checks what the
 * grids, context-menu actions, detail property grid and charts then show. SetUp empties the data
 * tables and TearDown disposes every open form, so every test starts with no recordings and no
 * windows. Recording and MtrRecording create the rows whose ids the assertions compare against,
 * while Cell and Details read values back from the UI.
 */
using System;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using Steema.TeeChart;

namespace Mitavel.Zenderel.PMR.Tests
{
	/// <summary>
	/// What the PMR数据查询 tab does on the database: listing recordings, MTR数据清理, 问题MTR文件,
	/// the CTR summary, cell list and charts, and the CER details.
	/// </summary>
	[TestFixture, Apartment(ApartmentState.STA)]
	public class QueryTests
	{
		/// <summary>
		/// The access cell used by the CTR and CER tests; each of them also maps it to cell GZA001A
		/// in cdd_RLDEP so the UI can resolve it to a name.
		/// </summary>
		private const string CgiA = "460-00-9340-11111";

		[SetUp]
		public void SetUp()
		{
			// Deletes the recording tables and the cdd tables, so no row or id left by an earlier
			// test can appear in a grid.
			TestSupport.ClearData();
		}

		[TearDown]
		public void TearDown()
		{
			// Stops the message-box answering timer and disposes all open forms, so a timer
			// started in one test cannot close boxes in the next.
			TestSupport.CloseAll();
		}

		/// <summary>
		/// Inserts one PMR_FILE row; FILENAME is the task plus the lower-cased type, e.g. "城区测试"
		/// and "MTR" give "城区测试.mtr".
		/// </summary>
		private static int Recording(string type, string task, DateTime time)
		{
			TestSupport.Exec("insert into PMR_FILE (PMR_TYPE, TaskName, Creator, FILENAME, TestTime) values (@type, @task, '李四', @file, @time)",
				"@type", type, "@task", task, "@file", task + "." + type.ToLower(), "@time", time);
			// Reads the id back as the largest PMR_ID, which is the row just inserted as long as
			// ids grow with each insert.
			return Convert.ToInt32(TestSupport.Query("select max(PMR_ID) from PMR_FILE").Rows[0][0]);
		}

		private static int MtrRecording(string task, string mobile, DateTime time)
		{
			int id = Recording("MTR", task, time);
			// The mobile number lives only in MTR_FILE_TRANS, and it is what the grid shows under
			// 手机号 and what the tbMobile filter is checked against.
			TestSupport.Exec("insert into MTR_FILE_TRANS (MTR_ID, mtr_mobile) values (@id, @mobile)", "@id", id, "@mobile", mobile);
			return id;
		}

		private static string Cell(Control grid, int row, string caption)
		{
			// GetSelectedRowCellValue reads the current row, so the row must be selected first;
			// Select also pumps messages briefly, which lets selection handlers run.
			TestSupport.Select(grid, row);
			return ((PELNOTEC.ENoss.UILibrary.GridControl)grid).GetSelectedRowCellValue(caption);
		}

		/// <summary>Waits for the detail panel's property grid and reads its properties by name.</summary>
		private static Func<string, string> Details(Control host)
		{
			PropertyGrid details = TestSupport.Find<PropertyGrid>(host, "propertyGrid1");
			// The detail object is set some time after the row is selected, so this waits for it,
			// failing after the default 20 seconds.
			TestSupport.PumpUntil(() => details.SelectedObject != null);
			object setting = details.SelectedObject;
			// The returned reader looks up a public property by name through reflection; the
			// property must hold a string for the cast to work.
			return name => (string)setting.GetType().GetProperty(name).GetValue(setting, null);
		}

		[Test]
		public void QueryListsTheRecordingsOfACategoryThatMatchTheFilters()
		{
			// Two MTR recordings share the task, and two share the mobile, but only the first
			// shares both, so one row proves that both filters apply together.
			MtrRecording("城区测试", "13800138000", new DateTime(2009, 3, 5, 13, 0, 0));
			MtrRecording("城区测试", "13900139000", new DateTime(2009, 3, 6, 9, 0, 0));
			MtrRecording("郊区测试", "13800138000", new DateTime(2009, 3, 5, 14, 0, 0));
			// A CTR recording with the same task must stay out of the MTR category, and the CER
			// task's quote checks that filter text with an apostrophe still finds its row.
			Recording("CTR", "城区测试", new DateTime(2009, 3, 5, 13, 0, 0));
			Recording("CER", "O'Neil", new DateTime(2009, 3, 5, 13, 0, 0));

			ENossHost.MainForm host = TestSupport.NewHost();
			Control grid = TestSupport.QueryRecordings(host, 0, delegate(frmPMRQuery query)
			{
				TestSupport.Find<TextBox>(query, "txtTaskName").Text = "城区测试";
				TestSupport.Find<TextBox>(query, "tbMobile").Text = "13800138000";
			});
			Assert.AreEqual(1, TestSupport.RowCount(grid));
			Assert.AreEqual("13800138000", Cell(grid, 0, "手机号"));
			Assert.AreEqual("城区测试", Cell(grid, 0, "任务名"));

			grid = TestSupport.QueryRecordings(host, 0, delegate(frmPMRQuery query)
			{
				// The query form keeps its field values between queries, so the text filters from
				// the first query are cleared here.
				TestSupport.Find<TextBox>(query, "txtTaskName").Text = "";
				TestSupport.Find<TextBox>(query, "tbMobile").Text = "";
				DateTimePicker begin = TestSupport.Find<DateTimePicker>(query, "dtpBegin");
				DateTimePicker end = TestSupport.Find<DateTimePicker>(query, "dtpEnd");
				// The 08:00–10:00 window on 6 March covers only the 09:00 recording; setting
				// Checked makes the pickers take part in the filter.
				begin.Value = new DateTime(2009, 3, 6, 8, 0, 0);
				end.Value = new DateTime(2009, 3, 6, 10, 0, 0);
				begin.Checked = true;
				end.Checked = true;
			});
			Assert.AreEqual(1, TestSupport.RowCount(grid));
			Assert.AreEqual("13900139000", Cell(grid, 0, "手机号"));

			grid = TestSupport.QueryRecordings(host, 2, delegate(frmPMRQuery query)
			{
				// The date window from the previous query is still set and would exclude the 5
				// March CER recording, so it is switched off.
				TestSupport.Find<DateTimePicker>(query, "dtpBegin").Checked = false;
				TestSupport.Find<DateTimePicker>(query, "dtpEnd").Checked = false;
				TestSupport.Find<TextBox>(query, "txtTaskName").Text = "O'Neil";
			});
			Assert.AreEqual(1, TestSupport.RowCount(grid));
			Assert.AreEqual("CER", Cell(grid, 0, "PMR_TYPE"));
		}

		[Test]
		public void StartTimeAfterEndTimeIsRefused()
		{
			MtrRecording("城区测试", "13800138000", new DateTime(2009, 3, 5, 13, 0, 0));
			ENossHost.MainForm host = TestSupport.NewHost();
			host.btnQuery.PerformClick();
			frmPMRQuery query = TestSupport.Find<frmPMRQuery>(host, "frmPMRQuery");
			TestSupport.Find<ComboBox>(query, "cbCategory").SelectedIndex = 0;
			DateTimePicker begin = TestSupport.Find<DateTimePicker>(query, "dtpBegin");
			DateTimePicker end = TestSupport.Find<DateTimePicker>(query, "dtpEnd");
			begin.Value = new DateTime(2009, 3, 6);
			// Begin is one day after end, which the query must reject before it runs.
			end.Value = new DateTime(2009, 3, 5);
			begin.Checked = true;
			end.Checked = true;

			// The answering timer must be running before the click, and the 300 ms pump gives its
			// 100 ms ticks time to close the warning box.
			TestSupport.CloseMessageBoxes();
			TestSupport.Find<Button>(query, "btnQuery").PerformClick();
			TestSupport.Pump(300);

			CollectionAssert.AreEqual(new[] { "开始时间不大于结束时间" }, TestSupport.Messages);
			// Passes whether the result grid was never created or exists with no rows.
			Assert.AreEqual(0, query.Controls.Find("gridInit", true).Length == 0 ? 0 :
				TestSupport.RowCount(query.Controls.Find("gridInit", true)[0]));
		}

		[Test]
		public void MtrCleanDeletesTheRecordingOnlyWhenConfirmed()
		{
			int kept = MtrRecording("城区测试", "13800138000", new DateTime(2009, 3, 5, 13, 0, 0));
			int cleaned = MtrRecording("郊区测试", "13900139000", new DateTime(2009, 3, 6, 13, 0, 0));
			// Each recording gets one MTR_DATA row, so the check can show that cleaning removes
			// only the chosen recording's data.
			foreach (int id in new[] { kept, cleaned })
				TestSupport.Exec("insert into MTR_DATA (MTR_ID, RecordType, SequenceNO) values (@id, 2, 1)", "@id", id);

			ENossHost.MainForm host = TestSupport.NewHost();
			Control grid = TestSupport.QueryRecordings(host, 0);
			// The grid order is not assumed; the row holding the id to be cleaned is located
			// first.
			int row = Cell(grid, 0, "PMR_ID") == cleaned.ToString() ? 0 : 1;
			Assert.AreEqual(cleaned.ToString(), Cell(grid, row, "PMR_ID"));

			// Answering the confirmation with Cancel must leave both PMR_FILE rows in place.
			TestSupport.CloseMessageBoxes(DialogResult.Cancel);
			TestSupport.Menu(grid, "MTR数据清理");
			Assert.AreEqual(2, TestSupport.Query("select * from PMR_FILE").Rows.Count);

			// CloseMessageBoxes clears Messages, so only the boxes of this second, confirmed run
			// are compared.
			TestSupport.CloseMessageBoxes(DialogResult.OK);
			TestSupport.Menu(grid, "MTR数据清理");
			CollectionAssert.AreEqual(new[] { "您真的要清理这条MTR数据吗？", "清理MTR数据成功！" }, TestSupport.Messages);
			Assert.AreEqual(1, TestSupport.RowCount(grid));
			Assert.AreEqual(kept.ToString(), Cell(grid, 0, "PMR_ID"));
			// Each of the three tables must lose the cleaned recording's rows and keep the other
			// recording's.
			foreach (string sql in new[] { "select * from PMR_FILE where PMR_ID = @id", "select * from MTR_DATA where MTR_ID = @id",
				"select * from MTR_FILE_TRANS where MTR_ID = @id" })
			{
				Assert.AreEqual(0, TestSupport.Query(sql, "@id", cleaned).Rows.Count, sql);
				Assert.AreEqual(1, TestSupport.Query(sql, "@id", kept).Rows.Count, sql);
			}
		}

		/// <summary>
		/// 40 measurements with DTX off: 1-20 at raw level 5 (-105 dBm), 21-40 at 55; measurement 21 has full
		/// quality 6 (sub 0). Then a handover, an event that is neither, and a drop.
		/// </summary>
		[Test]
		public void ProblemMtrRecordsListTheBadQualityWeakCoverageLevelJumpHandoverAndDropRows()
		{
			int id = MtrRecording("城区测试", "13800138000", new DateTime(2009, 3, 5, 13, 0, 0));
			string insert = "insert into MTR_DATA (MTR_ID, RecordType, SequenceNO, Event, Cause, DTXUp, DTXDown, RXQualfullUp, RXQualsubUp, RXqualfullDown, RXqualsubDown, " +
				"RXlevelfullUp, RXlevelSubUp, RXlevelfullDown, RXlevelsubDown, Time) values (@id, @type, @seq, @event, @cause, 'OFF', 'OFF', @qual, 0, 0, 0, @level, @level, @level, @level, @time)";
			// Times are "130000" plus the two-digit sequence, e.g. measurement 7 gets "13000007";
			// only measurement 21 carries a non-zero quality.
			for (int seq = 1; seq <= 40; seq++)
				TestSupport.Exec(insert, "@id", id, "@type", 2, "@seq", seq, "@event", null, "@cause", null, "@qual", seq == 21 ? 6 : 0,
					"@level", seq <= 20 ? 5 : 55, "@time", "130000" + seq.ToString("00"));
			// Record type 1 rows are events; sequence 42's "[9]" event must not show among the
			// problems.
			TestSupport.Exec(insert, "@id", id, "@type", 1, "@seq", 41, "@event", "[4]切换成功", "@cause", "[0]", "@qual", null, "@level", null, "@time", "13000100");
			TestSupport.Exec(insert, "@id", id, "@type", 1, "@seq", 42, "@event", "[9]", "@cause", "[0]", "@qual", null, "@level", null, "@time", "13000150");
			TestSupport.Exec(insert, "@id", id, "@type", 1, "@seq", 43, "@event", "[15]信道释放", "@cause", "[2]", "@qual", null, "@level", null, "@time", "13000200");
			// This drop belongs to another recording and must appear only in that recording's own
			// problem tab.
			int other = MtrRecording("郊区测试", "13900139000", new DateTime(2009, 3, 6, 13, 0, 0));
			TestSupport.Exec(insert, "@id", other, "@type", 1, "@seq", 1, "@event", "[15]信道释放", "@cause", "[2]", "@qual", null, "@level", null, "@time", "13000300");

			ENossHost.MainForm host = TestSupport.NewHost();
			Control grid = TestSupport.QueryRecordings(host, 0);
			int row = Cell(grid, 0, "PMR_ID") == id.ToString() ? 0 : 1;
			TestSupport.Select(grid, row);
			TestSupport.Menu(grid, "问题MTR文件");

			MTRErrorResult result = TestSupport.Find<MTRErrorResult>(host, "MTRErrorResult");
			Control problems = TestSupport.Find<Control>(result, "gridControl1");
			// Weak coverage UL and DL on each of 1-20, the first window's UL and DL on 20; bad quality on 21;
			// the level jump between the two windows, UL and DL, on 40; the handover and the drop.
			System.Collections.Generic.List<string> expected = new System.Collections.Generic.List<string>();
			for (int seq = 1; seq <= 20; seq++)
				expected.AddRange(new[] { "130000" + seq.ToString("00"), "130000" + seq.ToString("00") });
			expected.AddRange(new[] { "13000020", "13000020", "13000021", "13000040", "13000040", "13000100", "13000200" });
			// Times are read in grid order, so the comparison checks both which rows are listed
			// and their order.
			string[] times = new string[TestSupport.RowCount(problems)];
			for (int i = 0; i < times.Length; i++)
				times[i] = Cell(problems, i, "Time");
			CollectionAssert.AreEqual(expected, times);

			// The other recording gets a tab of its own.
			TestSupport.Select(grid, 1 - row);
			TestSupport.Menu(grid, "问题MTR文件");
			// A second problem view now exists, so the grid is looked up in the selected tab
			// instead of the first match in the host.
			problems = TestSupport.Find<Control>(host.Tabs.SelectedTab, "gridControl1");
			Assert.AreEqual(1, TestSupport.RowCount(problems));
			Assert.AreEqual("13000300", Cell(problems, 0, "Time"));
		}

		[Test]
		public void CtrSummaryCellListAndChartsDescribeTheSelectedRecording()
		{
			int id = Recording("CTR", "城区测试", new DateTime(2009, 3, 5, 13, 0, 0));
			// CGI 460-00-9340-99999 gets no such row, which is why the cell list shows it as
			// Undefined.
			TestSupport.Exec("insert into cdd_RLDEP (CELL, CGI, BSIC, BCCHNO) values ('GZA001A', @cgi, '12', 60)", "@cgi", CgiA);
			// The test expects RecTrigEvent 2, TypeofRec 1 and RecArea 0 to display as Handover,
			// Events and measurement data and Access cell.
			string adm = "insert into CTR_ADM_DATA (PMR_ID, SequenceNo, DataTime, Data, Time, BSC, CellP, RecTrigEvent, TypeofRec, RecArea, TimeWin, DurTime) " +
				"values (@id, @seq, @time, '20090305', @clock, 'BSC01', @cgi, 2, 1, 0, 30, 60)";
			TestSupport.Exec(adm, "@id", id, "@seq", 0, "@time", new DateTime(2009, 3, 5, 13, 0, 0), "@clock", "13:00:00", "@cgi", CgiA);
			TestSupport.Exec(adm, "@id", id, "@seq", 1, "@time", new DateTime(2009, 3, 5, 13, 30, 0), "@clock", "13:30:00", "@cgi", CgiA);
			TestSupport.Exec("insert into CTR_TRANS_DATA (PMR_ID, CellCount) values (@id, 2)", "@id", id);
			TestSupport.Exec("insert into CTR_CELL_TRANS (PMR_ID, CellP, CGI) values (@id, 1, @a), (@id, 2, '460-00-9340-99999')", "@id", id, "@a", CgiA);
			// Quality alternates as seq % 2, giving 1, 0, 1, 0: four measurements with two
			// distinct values for the quality chart.
			for (int seq = 1; seq <= 4; seq++)
				TestSupport.Exec("insert into CTR_MEA_DATA (PMR_ID, ConId, SequenceNo, RecType, RXLevFulU, RXLevSubU, BsPwrLev, RXQFulUp, RXQSubUp, " +
					"ActualTA, MsPowLev, RXLevFulS, RXLevSubS, RXQFulS, RXQSubS, PathLssFu, PathLssSu, CellP1, CellP2) " +
					"values (@id, 7, @seq, 12, 40, 40, 2, @q, @q, 3, 5, 45, 45, 1, 1, 100, 101, @a, null)", "@id", id, "@seq", seq, "@q", seq % 2, "@a", CgiA);
			TestSupport.Exec("insert into CTR_EVENT_DATA (PMR_ID, ConId, SequenceNo, RecType, Time, EventCode, CauseCode) values (@id, 7, 5, 11, @t, 4, 0)",
				"@id", id, "@t", new DateTime(2009, 3, 5, 13, 10, 0));
			// Another recording's rows must not count in the summary of this one.
			int other = Recording("CTR", "郊区测试", new DateTime(2009, 3, 6, 13, 0, 0));
			// The Replace turns RecArea 0 into 2 for this recording only; its measurement and
			// event must not raise the counts of 4 and 1.
			TestSupport.Exec(adm.Replace("1, 0, 30", "1, 2, 30"), "@id", other, "@seq", 0, "@time", new DateTime(2009, 3, 6, 13, 0, 0), "@clock", "13:00:00", "@cgi", CgiA);
			TestSupport.Exec("insert into CTR_MEA_DATA (PMR_ID, ConId, SequenceNo, RecType) values (@id, 9, 1, 12)", "@id", other);
			TestSupport.Exec("insert into CTR_EVENT_DATA (PMR_ID, ConId, SequenceNo, RecType, EventCode, CauseCode) values (@id, 9, 2, 11, 4, 0)", "@id", other);
			// An events-only recording (TypeofRec 0): no measurements for the power-reduction chart, no cell counts.
			int eventsOnly = Recording("CTR", "事件记录", new DateTime(2009, 3, 7, 13, 0, 0));
			// The Replace turns TypeofRec 1 into 0, making this recording events-only.
			TestSupport.Exec(adm.Replace("2, 1, 0", "2, 0, 0"), "@id", eventsOnly, "@seq", 0, "@time", new DateTime(2009, 3, 7, 13, 0, 0), "@clock", "13:00:00", "@cgi", CgiA);
			TestSupport.Exec("insert into CTR_EVENT_DATA (PMR_ID, ConId, SequenceNo, RecType, EventCode, CauseCode) values (@id, 3, 1, 11, 4, 0)", "@id", eventsOnly);

			ENossHost.MainForm host = TestSupport.NewHost();
			Control grid = TestSupport.QueryRecordings(host, 1);
			TestSupport.Select(grid, 0);
			Func<string, string> field = Details(host);
			Assert.IsTrue(TestSupport.Find<PropertyGrid>(host, "propertyGrid1").Visible, "detail panel shown");
			Assert.AreEqual("GZA001A,CGI=" + CgiA, field("AccessCell"));
			Assert.AreEqual("BSC01", field("NetworkElement"));
			Assert.AreEqual("Handover", field("StartCriterion"));
			Assert.AreEqual("Events and measurement data", field("RecordingType"));
			Assert.AreEqual("Access cell", field("RecordingArea"));
			Assert.AreEqual("4", field("NoOfMeasurements"));
			Assert.AreEqual("1", field("NoOfEvents"));

			TabControl tabs = TestSupport.Find<TabControl>(host, "tabControl1");
			// The cell list and the first chart are both asked for before either arrives.
			tabs.SelectedIndex = 1;
			tabs.SelectedIndex = 2;
			Control cells = TestSupport.Find<Control>(host, "gridCellInfo");
			TestSupport.PumpUntil(() => TestSupport.RowCount(cells) == 2);
			Assert.AreEqual("GZA001A", Cell(cells, 0, "name"));
			Assert.AreEqual("Undefined=460-00-9340-99999", Cell(cells, 1, "name"));

			TabControl charts = TestSupport.Find<TabControl>(host, "tabControl2");
			// After each chart page is selected, the test waits until some series on that page has
			// a point, so every page must load data.
			for (int page = 0; page < 6; page++)
			{
				charts.SelectedIndex = page;
				TChart chart = TestSupport.Find<Mitavel.Chart.WellChart>(host, "wellChart" + (page + 1)).TChart;
				TestSupport.PumpUntil(() => System.Linq.Enumerable.Any(chart.Series, s => s.Count > 0));
			}
			TChart quality = TestSupport.Find<Mitavel.Chart.WellChart>(host, "wellChart1").TChart;
			Assert.AreEqual(2, quality.Series[0].Count, "RXQ values 0 and 1");

			// Cell selects the row it reads, so this also makes the events-only recording the
			// selected one, and it relies on that recording being listed third.
			Assert.AreEqual(eventsOnly.ToString(), Cell(grid, 2, "PMR_ID"));
			// Waiting for the end status between steps makes each load finish before the next tab
			// or chart page is asked for; the events-only recording must finish even with no
			// measurements.
			Func<bool> ended = () => frmPMRQuery.statusControl.Panels[1].Text == Application.StatusTextEnd;
			TestSupport.PumpUntil(ended);
			tabs.SelectedIndex = 2;
			TestSupport.PumpUntil(ended);
			charts.SelectedIndex = 5;
			TestSupport.PumpUntil(ended);
			Assert.AreEqual("Events only", Details(host)("RecordingType"));
		}

		[Test]
		public void CerDetailsShowTheSelectedRecording()
		{
			int id = Recording("CER", "信道记录", new DateTime(2009, 3, 5, 13, 0, 0));
			TestSupport.Exec("insert into cdd_RLDEP (CELL, CGI, BSIC, BCCHNO) values ('GZA001A', @cgi, '12', 60)", "@cgi", CgiA);
			TestSupport.Exec("insert into CER_ADMINISTRATIVE (PMR_ID, BscDes, CGI) values (@id, 'BSC02', @cgi)", "@id", id, "@cgi", CgiA);
			// Events are inserted out of time order, so the start and stop checks show the
			// earliest and latest times are used, not the first and last inserted.
			foreach (int minute in new[] { 5, 1, 9 })
				TestSupport.Exec("insert into CER_CHANNEL_ADMINISTRATION_EVENT (PMR_ID, Time, EventCode, CauseCode) values (@id, @t, 1, 0)",
					"@id", id, "@t", new DateTime(2009, 3, 5, 13, minute, 0));

			ENossHost.MainForm host = TestSupport.NewHost();
			Control grid = TestSupport.QueryRecordings(host, 2);
			TestSupport.Select(grid, 0);
			Func<string, string> field = Details(host);
			Assert.IsTrue(TestSupport.Find<PropertyGrid>(host, "propertyGrid1").Visible, "detail panel shown");
			Assert.AreEqual("信道记录", field("RecordingName"));
			Assert.AreEqual("BSC02", field("NetworkElement"));
			Assert.AreEqual("CHANNEL", field("RecordingCategory"));
			Assert.AreEqual(new DateTime(2009, 3, 5, 13, 1, 0), DateTime.Parse(field("Start")));
			Assert.AreEqual(new DateTime(2009, 3, 5, 13, 9, 0), DateTime.Parse(field("Stop")));
		}
	}
}
