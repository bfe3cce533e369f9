using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace Mitavel.Zenderel.PMR.Tests
{
	/// <summary>
	/// CDD 小区数据导入: 导入窗口把 BSC 的 CDD 日志经 cdd2txt 和 bcp 载入 cdd_* 表, 回放由此得到小区名.
	/// </summary>
	[TestFixture, Apartment(ApartmentState.STA)]
	public class CddImportTests
	{
		/// <summary>
		/// The playback test gets its names only from here. RLDEP gives 460-00-9340-12345 the name
		/// GZA001A and 460-00-9340-12346 the name GZA001B. The two RLDEP printouts differ only in
		/// ",EXT".
		/// </summary>
		private const string Log =
			"<RLCFP:CELL=ALL;\r\nCELL CONFIGURATION FREQUENCY DATA\r\n\r\nCELL     CHGR  HSN  HOP  DCHNO\r\n" +
			"GZA001A  0     12   OFF  100\r\nGZA001B  0     12   OFF  104\r\nEND\r\n\r\n" +
			"<RLDEP:CELL=ALL;\r\nCELL DESCRIPTION DATA\r\n\r\nCELL     CGI                BSIC  BCCHNO  AGBLK  MFRMS  IRC  TYPE\r\n" +
			"GZA001A  460-00-9340-12345  45    100     1      6      OFF  INT\r\n" +
			"GZA001B  460-00-9340-12346  46    104     1      6      OFF  INT\r\nEND\r\n\r\n" +
			"<RLDEP:CELL=ALL,EXT;\r\nCELL DESCRIPTION DATA\r\n\r\nCELL     CGI                BSIC  BCCHNO\r\n" +
			"GZB002A  460-00-9341-22345  51    110\r\nEND\r\n\r\n" +
			"<RLNRP:CELL=ALL;\r\nNEIGHBOUR RELATION DATA\r\n\r\nCELL     CELLR    DIR     CAND  CS\r\n" +
			"GZA001A  GZA001B  MUTUAL  BOTH  NO\r\nGZA001A  GZB002A  SINGLE  BOTH  NO\r\nEND\r\n";

		private ENossHost.MainForm host;

		[SetUp]
		public void SetUp()
		{
			TestSupport.ClearData();
			host = TestSupport.NewHost();
		}

		[TearDown]
		public void TearDown()
		{
			TestSupport.CloseAll();
		}

		/// <summary>Imports the log text through the import window's CDD file box and button.</summary>
		private static void ImportCdd(string log)
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, log);
			new PMRImportCmd().Run();
			frmPMRImport form = TestSupport.OpenForm<frmPMRImport>();
			TestSupport.Find<TextBox>(form, "txtCddFile").Text = file;
			// PerformClick raises Click only when the button can be selected. It cannot be
			// selected while its tab page is hidden, so the page is brought forward first.
			Button import = TestSupport.Find<Button>(form, "btnCddImport");
			((TabControl)import.Parent.Parent).SelectedTab = (TabPage)import.Parent;
			// Set up before the click, because the import runs inside PerformClick.
			TestSupport.CloseMessageBoxes();
			import.PerformClick();
			File.Delete(file);
		}

		[Test]
		public void PlaybackNamesTheCellsOfTheImportedCdd()
		{
			DateTime time = new DateTime(2009, 3, 5, 14, 30, 25);
			TestSupport.Exec("insert into PMR_FILE (PMR_TYPE, TaskName, Creator, FILENAME, TestTime) values ('MTR', 'CDD', 'tester', 'cdd.mtr', @time)", "@time", time);
			object id = TestSupport.Query("select max(PMR_ID) from PMR_FILE").Rows[0][0];
			TestSupport.Exec("insert into MTR_FILE_TRANS (MTR_ID, mtr_mobile) values (@id, '13800000000')", "@id", id);
			// The serving, target and first neighbour pointers are the CGIs the log names GZA001A
			// and GZA001B. Nothing else in the test gives them names.
			TestSupport.Exec("insert into MTR_DATA (MTR_ID, Recordtype, SequenceNO, Datetime, Date, Time, Event, Cause, cellpointerServing, cellpointerTarget, CellpointerNCell1)" +
				" values (@id, 1, 1, @time, '090305', '14302512', '[4]', '[0]', '460-00-9340-12345', '460-00-9340-12346', '460-00-9340-12346')", "@id", id, "@time", time);
			ImportCdd(Log);

			Control grid = TestSupport.QueryRecordings(host, 0);
			TestSupport.Select(grid, 0);
			TestSupport.Menu(grid, "MTR回放");

			MtrPlayForm play = TestSupport.OpenForm<MtrPlayForm>();
			// This reads the player's private field dt, so renaming that field breaks this line.
			DataRow row = ((DataTable)typeof(MtrPlayForm).GetField("dt", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(play)).Rows[0];
			string messages = string.Join("\n", TestSupport.Messages);
			Assert.AreEqual("GZA001A", row["ServingCellID"], messages);
			Assert.AreEqual("GZA001B", row["TargetCellID"], messages);
			Assert.AreEqual("GZA001B", row["NCell1Id"], messages);
		}

		[Test]
		public void LogWithoutPrintoutsIsRefused()
		{
			// No line starts with '<', so the log holds no printout.
			ImportCdd("GZBSC01  TIME 090305 1430\r\nCONNECTION CLOSED\r\n");
			// The refusal may come after the click returns, so wait for a message.
			TestSupport.PumpUntil(() => TestSupport.Messages.Count > 0);
			Assert.That(TestSupport.Messages, Has.Some.Contains("cdd2txt没有生成文件"));
		}
	}
}
