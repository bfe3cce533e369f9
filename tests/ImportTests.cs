using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using PELNOTEC.ENoss.UILibrary;

namespace Mitavel.Zenderel.PMR.Tests
{
	/// <summary>
	/// PMR数据导入: recording files laid out as in MTRParser's header comment go in through the import window
	/// (file, 任务名, 测试人员, 导入) and are then listed by the PMR数据查询 query.
	/// </summary>
	[TestFixture, Apartment(ApartmentState.STA)]
	public class ImportTests
	{
		private string file;

		[SetUp]
		public void SetUp()
		{
			TestSupport.ClearData();
			TestSupport.NewHost();
			file = Path.Combine(Path.GetTempPath(), "A601.pmr");
		}

		[TearDown]
		public void TearDown()
		{
			TestSupport.CloseAll();
			File.Delete(file);
		}

		#region 文件
		/// <summary>A 64-byte record of the given type; the pairs are byte offset, value.</summary>
		private static byte[] Rec(int type, params int[] offsetValue)
		{
			byte[] r = new byte[64];
			r[0] = (byte)type;
			for (int i = 0; i + 1 < offsetValue.Length; i += 2)
				r[offsetValue[i]] = (byte)offsetValue[i + 1];
			return r;
		}

		/// <summary>2009-03-05 14:30:25.1 from offset at (year .. decisecond).</summary>
		private static int[] Time(int at, int second)
		{
			return new int[] { at, 9, at + 1, 3, at + 2, 5, at + 3, 14, at + 4, 30, at + 5, second, at + 6, 1 };
		}

		/// <summary>
		/// Cell translation: pointer 1 is 460-00-9340-12345 with BA index 5, the other four entries empty.
		/// </summary>
		private static byte[] Trans(int type)
		{
			return Rec(type, 2, 1, 5, 5, 6, 0xCC, 7, 0x01, 10, 0x7C, 11, 0x24, 12, 0x39, 13, 0x30,
				18, 0xFF, 19, 0xFF, 30, 0xFF, 31, 0xFF, 42, 0xFF, 43, 0xFF, 54, 0xFF, 55, 0xFF);
		}

		/// <summary>
		/// Event 4 (handover) cause 0 on connection 7 at second 26, serving cell pointer 1, serving
		/// channel valid: timeslot 2, subchannel 1, TSC 5, ARFCN 100.
		/// </summary>
		private static byte[] Event(int type)
		{
			return Rec(type, Time(1, 26).Concat(new int[] { 8, 4, 12, 1, 13, 7, 15, 0x0A, 16, 0x50, 17, 100, 28, 1 }).ToArray());
		}

		/// <summary>
		/// Measurement on connection 7: RXLEV UL 40, DL 38, RXQUAL DL 3 with DTX, TA 2, serving pointer 1;
		/// one measured neighbour: neighbour 1 at level 30 with NCC 3, BCC 7, BCCH 45 and BA index 9, which
		/// no translation names. The other neighbour blocks are absent.
		/// </summary>
		private static byte[] Measurement(int type)
		{
			return Rec(type, 6, 40, 10, 2, 12, 38, 14, 0x43, 22, 1, 29, 30, 30, 0x1F, 31, 45, 32, 9, 60, 1, 62, 7);
		}

		private void Write(params byte[][] records)
		{
			File.WriteAllBytes(file, records.SelectMany(r => r).ToArray());
		}
		#endregion

		/// <summary>Fills the import window and clicks 导入; returns the window.</summary>
		private frmPMRImport Import(string taskName)
		{
			new PMRImportCmd().Run();
			frmPMRImport form = TestSupport.OpenForm<frmPMRImport>();
			TestSupport.Find<TextBox>(form, "txtFile").Text = file;
			TestSupport.Find<TextBox>(form, "txtTaskName").Text = taskName;
			TestSupport.Find<TextBox>(form, "txtCreator").Text = "张三";
			TestSupport.Find<Button>(form, "btnImport").PerformClick();
			return form;
		}

		/// <summary>Runs the PMR数据查询 query for one file type and task; returns the result grid.</summary>
		private static GridControl List<T>(int category, string taskName) where T : Form
		{
			new PMRQueryCmd().Run();
			frmPMRQuery query = TestSupport.OpenForm<frmPMRQuery>();
			TestSupport.Find<ComboBox>(query, "cbCategory").SelectedIndex = category;
			TestSupport.Find<TextBox>(query, "txtTaskName").Text = taskName;
			TestSupport.Find<Button>(query, "btnQuery").PerformClick();
			GridControl grid = TestSupport.Find<GridControl>(TestSupport.OpenForm<T>(), "gridInit");
			TestSupport.PumpUntil(() => grid.Controls.OfType<DataGridView>().Any(v => v.Rows.Count > 0));
			TestSupport.Select(grid, 0);
			return grid;
		}

		[Test]
		public void MtrFileIsImportedAndListed()
		{
			// MTR header: mobile 13800138000 as BCD, low nibble first, 0xF filler.
			byte[] header = Rec(0, Time(2, 25).Concat(new int[] { 35, 6, 36, 0x31, 37, 0x08, 38, 0x10, 39, 0x83, 40, 0x00, 41, 0xF0 }).ToArray());
			Write(header, Trans(3), Event(1), Measurement(2));

			frmPMRImport form = Import("城区测试");
			StringAssert.Contains("导入完成", TestSupport.Find<Label>(form, "lblProgress").Text);

			GridControl grid = List<frmMTRQuery>(0, "城区测试");
			Assert.AreEqual("13800138000", grid.GetSelectedRowCellValue("手机号"));
			Assert.AreEqual("A601.pmr", grid.GetSelectedRowCellValue("文件名"));
			DataTable rows = TestSupport.Query("select RecordType, SequenceNO, ConnID, Date, Time, Event, Cause, cellpointerServing, ARFCNServing, HoppingServing," +
				" RXlevelfullUp, RXqualfullDown, DTXDown, TA, CellpointerNCell1, CellpointerNCell2 from MTR_DATA where MTR_ID = @id order by SequenceNO",
				"@id", grid.GetSelectedRowCellValue("PMR_ID"));
			Assert.AreEqual(2, rows.Rows.Count);
			Assert.AreEqual(new object[] { 1, 1, 7, "090305", "14302610", "[4]切换成功", "[0]", "460-00-9340-12345", 100, "OFF",
				DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value }, rows.Rows[0].ItemArray);
			Assert.AreEqual(new object[] { 2, 2, 7, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, "460-00-9340-12345", DBNull.Value, DBNull.Value,
				40, 3, "ON", 2, "UNDEFINED 3 7 45", DBNull.Value }, rows.Rows[1].ItemArray);
		}

		[Test]
		public void CtrFileIsImportedAndListed()
		{
			// CTR start header: BSC "BSC1", recorded cell pointer 1, triggered by handover (2), then a stop header.
			byte[] start = Rec(10, Time(2, 25).Concat(new int[] { 9, 'B', 10, 'S', 11, 'C', 12, '1', 32, 2, 44, 1 }).ToArray());
			Write(start, Trans(13), Event(11), Measurement(12), Rec(10, Time(2, 40)));

			Import("CTR测试");

			GridControl grid = List<frmCTRQuery>(1, "CTR测试");
			string id = grid.GetSelectedRowCellValue("PMR_ID");
			Assert.AreEqual("CTR", grid.GetSelectedRowCellValue("PMR_TYPE"));
			Assert.AreEqual(new object[] { 0, "BSC1", "460-00-9340-12345", 2 },
				TestSupport.Query("select SequenceNo, BSC, CellP, RecTrigEvent from CTR_ADM_DATA where PMR_ID = @id order by SequenceNo", "@id", id).Rows[0].ItemArray);
			Assert.AreEqual(new object[] { "460-00-9340-12345", "BSC1" },
				TestSupport.Query("select CGI, BSC from T_WY_CTR_TRANS_ALL where PMR_ID = @id", "@id", id).Rows[0].ItemArray);
			Assert.AreEqual(new object[] { 7, 1, 4, 0, 0, "460-00-9340-12345", 2, 0, 100 },
				TestSupport.Query("select ConId, SequenceNo, EventCode, CauseCode, ChanDesS, CellPS, SlotS, HOPS, ArfcnHsnS from CTR_EVENT_DATA where PMR_ID = @id", "@id", id).Rows[0].ItemArray);
			// Neighbour 2 is absent and neighbour 6 has no level: NULL, which the call playback reads as no neighbour.
			Assert.AreEqual(new object[] { 7, 2, 12, 40, 38, 3, 1, "UNDEFINED 3 7 45", 45, DBNull.Value, DBNull.Value },
				TestSupport.Query("select ConId, SequenceNo, RecType, RXLevFulU, RXLevFulS, RXQFulS, DLDTX, CellP1, BCCH1, CellP2, BCCH6 from CTR_MEA_DATA where PMR_ID = @id", "@id", id).Rows[0].ItemArray);
		}

		[Test]
		public void CerFileIsImportedAndListed()
		{
			byte[] header = Rec(20, Time(2, 25).Concat(new int[] { 9, 'B', 10, 'S', 11, 'C', 12, '1', 44, 1 }).ToArray());
			Write(header, Trans(23), Event(21));

			Import("CER测试");

			GridControl grid = List<frmCERQuery>(2, "CER测试");
			string id = grid.GetSelectedRowCellValue("PMR_ID");
			Assert.AreEqual(new object[] { "BSC1", "460-00-9340-12345" },
				TestSupport.Query("select BscDes, CGI from CER_ADMINISTRATIVE where PMR_ID = @id", "@id", id).Rows[0].ItemArray);
			Assert.AreEqual(new object[] { new DateTime(2009, 3, 5, 14, 30, 26, 100), 4, 0 },
				TestSupport.Query("select Time, EventCode, CauseCode from CER_CHANNEL_ADMINISTRATION_EVENT where PMR_ID = @id", "@id", id).Rows[0].ItemArray);
		}

		/// <summary>
		/// A file whose last record is cut short is refused with a message before anything is written.
		/// </summary>
		[Test]
		public void FileCutShortIsRefusedAndNothingStored()
		{
			Write(Rec(10, Time(2, 25)), Event(11).Take(40).ToArray());

			TestSupport.CloseMessageBoxes();
			Import("截断");

			Assert.AreEqual(1, TestSupport.Messages.Count);
			StringAssert.Contains("文件长度", TestSupport.Messages[0]);
			Assert.AreEqual(0, TestSupport.Query("select * from PMR_FILE").Rows.Count);
		}

		/// <summary>
		/// When bcp cannot run, the PMR_FILE row already written and the rows of that file are taken back.
		/// </summary>
		[Test]
		public void BcpFailureTakesBackTheFile()
		{
			Write(Rec(10, Time(2, 25)), Trans(13), Event(11));
			string bcp = BcpCommand.BcpExecutePath;
			BcpCommand.BcpExecutePath = "no-such-bcp.exe";
			try
			{
				TestSupport.CloseMessageBoxes();
				Import("bcp失败");
			}
			finally
			{
				BcpCommand.BcpExecutePath = bcp;
			}

			Assert.AreEqual(1, TestSupport.Messages.Count);
			StringAssert.Contains("启动 bcp 发生错误", TestSupport.Messages[0]);
			Assert.AreEqual(0, TestSupport.Query("select * from PMR_FILE").Rows.Count);
		}
	}
}
