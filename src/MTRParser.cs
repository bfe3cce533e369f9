/*
 * Turns a PMR recording into in-memory DataTables, one per target table of its file type. Parse
 * reads the whole file, checks its length, loads event and cause names, and picks the file type
 * and tables from the first byte. It then makes two passes over the records. The first checks
 * every record type and collects all cell translations, so that a cell pointer anywhere in the
 * file can be written as a CGI. The second builds one or more rows per record, carrying the
 * current time, connection id, sequence number and header count from record to record. Parse adds
 * to the instance's tables and lookups without clearing them.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;

namespace Mitavel.Zenderel.PMR
{
	/// <summary>
	/// PMR录音文件(MTR/CTR/CER)解析类：把文件中的64字节记录读成结构体，给出各入库表的数据行。
	/// </summary>
	/// <remarks>
	/// 文件格式:
	/// - 文件由64字节的记录组成，每条记录是 RecordType.cs / StrcuteFile.cs 中 Pack=1 的结构体之一；
	///   第0字节是记录类型，多字节数低字节在前。文件长度不是64的倍数、第一条不是文件头、
	///   或出现该类文件没有的记录类型时抛出 MtrParserException，整个文件都不入库。
	/// - 文件类型由第一条记录决定:
	///     MTR: 0 AdminType2Record 文件头, 1 EventRecord 事件, 2 MesurementRecord 测量, 3 TransRecord 小区翻译
	///     CTR: 10 AdminType1Record 文件头(第一条为开始，以后的为结束), 11 事件, 12 测量, 13 小区翻译
	///     CER: 20 AdminType1Record 文件头, 21 EventRecord 信道管理事件, 23 小区翻译
	/// - 时间: 年(2000年起的年数)、月、日、时、分、秒、0.1秒各一个字节。MTR的Date为yyMMdd，
	///   Time为HHmmss加两位(0.1秒×10)；CTR、CER的时间列为datetime。
	/// - 文件头: MTR头的时间是PMR_FILE.TestTime，MobileID的前MobileIDLen个字节是BCD码(低半字节在前，
	///   0xF为填充)，即手机号mtr_mobile。CTR/CER第一个头的时间是TestTime，BSC_designation是BSC，
	///   reference是所录小区的小区指针；每个CTR头是一行CTR_ADM_DATA(SequenceNo 第一个为0，以后1、2…)，
	///   filer1[0..4]依次是RecTrigEvent、TypeofRec、RecArea、TimeWin、DurTime。
	/// - 小区翻译: cellcounter是5个条目中第一个的小区指针，条目i的指针为cellcounter+i，每个条目是
	///   (类型, BA索引)两字节加10字节CGI: MCC(0-1)、MNC(2-3)、LAC(4-5)、CI(6-7)。MCC为0xFFFF的条目为空。
	///   CGI文本为"MCC-MNC-LAC-CI"，MNC两位。小区指针写成它的CGI，没有翻译的指针写原数字。
	///   CTR_TRANS_DATA.CellCount是该记录的非空条目数。
	/// - 事件: 8-9事件码，10-11原因码；12/20服务/目标信道描述有效(1)；13-14连接号；
	///   15/23 bit0-2时隙、bit3-7子信道；16/24 bit7跳频、bit4-6 TSC、bit0-3 ARFCN高位(跳频时为MAIO)；
	///   17/25 ARFCN低字节(跳频时为HSN)；18-19/26-27多时隙分配(16位的位串，高位在前)；21信道类型；
	///   22目标语音版本；28-29/30-31服务/目标小区指针；32 MS版本；33 MS能力。
	///   MTR的Event/Cause为"[码]名称"，名称取自CTR_EVENT_CAUSE_DATA(Relation=事件码*1000+原因码)。
	///   跳频在MTR中写ON/OFF，在CTR中写1/0。
	/// - 测量: 6/7上行全/子集电平，8 BS功率，9 bit0-2上行全集质量、bit3-5子集质量、bit6上行DTX，
	///   10 TA，11 MS功率，12/13下行全/子集电平，14 下行质量和DTX(同9)，15 SQI，16-17 locating，
	///   20/21 全/子集路损，22-23测到的邻区数n(0-6)；邻区k(1..6)的排队值在28+6(k-1)，其后4字节(k=1..5):
	///   电平；BSIC(bit3-5 NCC, bit0-2 BCC)；BCCH低字节；bit0-5 BA索引、bit6-7 BCCH高位。60服务小区指针，
	///   62-63连接号。前n个邻区以后的邻区不存在，各列(MTR含排队值)写NULL。
	///   邻区小区是BA索引相同的翻译条目，没有则写"UNDEFINED ncc bcc bcch"。
	///   DTX在MTR中写ON/OFF，在CTR中写1/0。
	/// - 文件没有给出的值: MTR写NULL，CTR测量列写-1；不存在的邻区和CTR的第6个邻区(只有排队值)写NULL，回放把NULL当作没有该邻区。
	/// 入库的表: MTR为MTR_DATA(RecordType 1事件、2测量；连接号变化时SequenceNO从1重新计数；Datetime是
	/// 记录的时间，测量记录取之前最近的文件头或事件的时间；信道描述无效时该侧信道列为NULL)；CTR为
	/// CTR_ADM_DATA、CTR_TRANS_DATA、CTR_CELL_TRANS(每个非空翻译条目一行)、CTR_MEA_DATA(RecType 12)、
	/// CTR_EVENT_DATA(RecType 11；ChanDesS/ChanDesT按事件报告的读法0为有效、1为无效，无效时该侧信道列为NULL)，
	/// SequenceNo是事件和测量共同的顺序号；CER为CER_ADMINISTRATIVE(每个文件头
	/// 一行)和CER_CHANNEL_ADMINISTRATION_EVENT。
	/// </remarks>
	public partial class MTRParser
	{
		/// <summary>
		/// Every record type is read from exactly this many bytes, and the file length must be a
		/// multiple of it.
		/// </summary>
		private const int RecordLength = 64;

		/// <summary>
		/// 各表的列，顺序与 Resources\BcpFormat\表名.xml 中的字段相同；第一列是文件号。
		/// </summary>
		private static readonly string[] MtrDataColumns = {
			"MTR_ID", "RecordType", "SequenceNO", "ConnID", "Datetime", "Date", "Time", "Event", "Cause",
			"SubChannelNoServing", "TimeslotServing", "HoppingServing", "TSCServing", "ARFCNServing", "MAIOServing", "HSNServing", "MultislotAllocationServing",
			"SpeechversionTarget", "SubChannelNoTarget", "TimeslotTarget", "HoppingTarget", "TSCTarget", "ARFCNTarget", "MAIOTarget", "HSNTarget", "MultislotAllocationtargetcell",
			"cellpointerServing", "cellpointerTarget", "MSrevisionlevel", "MScapability", "ChannelType", "TimeSlotNumber",
			"RXlevelfullUp", "RXlevelSubUp", "RXlevelfullDown", "RXlevelsubDown", "RXQualfullUp", "RXQualsubUp", "RXqualfullDown", "RXqualsubDown",
			"DTXUp", "DTXDown", "TA", "BSpowerlevel", "MSpowerlevel", "SQI", "locating", "PathLossRXLEVFULL", "PathLossRXLEVsub",
			"CellpointerNCell1", "BCCHNCell1", "NCCNCell1", "BCCNCell1", "RXlevelNCell1", "RankingvalueNCell1",
			"CellpointerNCell2", "BCCHNCell2", "NCCNCell2", "BCCNCell2", "RXlevelNCell2", "RankingvalueNCell2",
			"CellpointerNCell3", "BCCHNCell3", "NCCNCell3", "BCCNCell3", "RXlevelNCell3", "RankingvalueNCell3",
			"CellpointerNCell4", "BCCHNCell4", "NCCNCell4", "BCCNCell4", "RXlevelNCell4", "RankingvalueNCell4",
			"CellpointerNCell5", "BCCHNCell5", "NCCNCell5", "BCCNCell5", "RXlevelNCell5", "RankingvalueNCell5",
			"CellpointerNCell6", "BCCHNCell6", "NCCNCell6", "BCCNCell6", "RXlevelNCell6", "RankingvalueNCell6" };
		private static readonly string[] CtrAdmColumns = {
			"PMR_ID", "SequenceNo", "DataTime", "Data", "Time", "BSC", "CellP", "RecTrigEvent", "TypeofRec", "RecArea", "TimeWin", "DurTime" };
		private static readonly string[] CtrTransColumns = { "PMR_ID", "CellCount" };
		private static readonly string[] CtrCellTransColumns = { "PMR_ID", "CellP", "CGI" };
		private static readonly string[] CtrMeaColumns = {
			"PMR_ID", "ConId", "SequenceNo", "RecType", "RXLevFulU", "RXLevSubU", "BsPwrLev", "RXQFulUp", "RXQSubUp", "DtxUsed", "ActualTA", "MsPowLev",
			"RXLevFulS", "RXLevSubS", "RXQFulS", "RXQSubS", "DLDTX", "SpeechQIndex", "PathLssFu", "PathLssSu",
			"CellP1", "RxLevN1", "BCCH1", "bcc1", "ncc1", "CellP2", "RxLevN2", "BCCH2", "bcc2", "ncc2", "CellP3", "RxLevN3", "BCCH3", "bcc3", "ncc3",
			"CellP4", "RxLevN4", "BCCH4", "bcc4", "ncc4", "CellP5", "RxLevN5", "BCCH5", "bcc5", "ncc5", "CellP6", "RxLevN6", "BCCH6", "bcc6", "ncc6" };
		private static readonly string[] CtrEventColumns = {
			"PMR_ID", "ConId", "SequenceNo", "RecType", "Time", "EventCode", "CauseCode", "ConnRef",
			"ChanDesS", "CellPS", "SlotS", "SubChanNoS", "HOPS", "TSCS", "ArfcnHsnS", "MAIOS",
			"ChanDesT", "CellPT", "SlotT", "ChannTypeS", "ChannTypeT", "SpeechVer", "HOPT", "TSCT", "ArfcnHsnT", "MsLevel", "MsFreq", "MulAllocT" };
		private static readonly string[] CerAdmColumns = { "PMR_ID", "BscDes", "CGI" };
		private static readonly string[] CerEventColumns = { "PMR_ID", "Time", "EventCode", "CauseCode" };

		private string fileType;
		private DateTime testTime;
		private string mobile;
		/// <summary>
		/// Tables in the order they were created. NewRow finds a table by name here, and Tables
		/// returns them in this order.
		/// </summary>
		private ArrayList tables = new ArrayList();

		/// <summary>
		/// 小区指针 → CGI，BA索引 → CGI(文件中第一个该BA索引的条目)，Relation → 事件/原因名称。
		/// </summary>
		private Hashtable cellByPointer = new Hashtable();
		/// <summary>
		/// Only the first entry seen for a BA index is kept (see ReadTrans), so later entries with
		/// the same index never replace it.
		/// </summary>
		private Hashtable cellByBAIndex = new Hashtable();
		/// <summary>
		/// Keyed by Relation = eventCode*1000 + causeCode. For example, event 5 with cause 12 is
		/// key 5012.
		/// </summary>
		private Hashtable eventNames = new Hashtable();
		private Hashtable causeNames = new Hashtable();

		public MTRParser()
		{
		}

		/// <summary>
		/// 文件类型: "MTR"、"CTR"或"CER"。
		/// </summary>
		public string FileType
		{
			get { return fileType; }
		}

		/// <summary>
		/// 第一个文件头的时间。
		/// </summary>
		public DateTime TestTime
		{
			get { return testTime; }
		}

		/// <summary>
		/// MTR文件所跟踪的手机号。
		/// </summary>
		public string Mobile
		{
			get { return mobile; }
		}

		/// <summary>
		/// 该类文件的各入库表，TableName是表名，列名与顺序同表。第一列是文件号(PMR_ID或MTR_ID)，留空由入库时填写。
		/// </summary>
		public DataTable[] Tables
		{
			// Each call builds a new array, but the DataTable objects in it are the same ones the
			// parser fills.
			get { return (DataTable[])tables.ToArray(typeof(DataTable)); }
		}

		/// <summary>
		/// 解析文件，出错时抛出MtrParserException。
		/// </summary>
		/// <param name="fileName">录音文件</param>
		/// <param name="eventCause">CTR_EVENT_CAUSE_DATA的Relation、EventCodeBackup、CauseCodeBackup</param>
		public void Parse(string fileName, DataTable eventCause)
		{
			byte[] data = File.ReadAllBytes(fileName);
			// An empty file is rejected as well. A 130-byte file fails because 130 % 64 = 2.
			if (data.Length == 0 || data.Length % RecordLength != 0)
				throw new MtrParserException(string.Format("文件长度{0}不是{1}字节的整数倍。", data.Length, RecordLength));
			int count = data.Length / RecordLength;

			// A later row with the same Relation overwrites an earlier one. A DBNull Relation
			// makes Convert.ToInt32 throw InvalidCastException, not MtrParserException.
			foreach (DataRow row in eventCause.Rows)
			{
				eventNames[Convert.ToInt32(row["Relation"])] = row["EventCodeBackup"];
				causeNames[Convert.ToInt32(row["Relation"])] = row["CauseCodeBackup"];
			}

			// All later record types are read relative to this base. In a CTR file (base 10), byte
			// 12 gives 12 - 10 = 2, a measurement.
			int baseType = data[0];
			switch (baseType)
			{
				case 0:
					fileType = "MTR";
					NewTable("MTR_DATA", MtrDataColumns);
					break;
				case 10:
					fileType = "CTR";
					NewTable("CTR_ADM_DATA", CtrAdmColumns);
					NewTable("CTR_TRANS_DATA", CtrTransColumns);
					NewTable("CTR_CELL_TRANS", CtrCellTransColumns);
					NewTable("CTR_MEA_DATA", CtrMeaColumns);
					NewTable("CTR_EVENT_DATA", CtrEventColumns);
					break;
				case 20:
					fileType = "CER";
					NewTable("CER_ADMINISTRATIVE", CerAdmColumns);
					NewTable("CER_CHANNEL_ADMINISTRATION_EVENT", CerEventColumns);
					break;
				default:
					throw new MtrParserException(string.Format("第一条记录的类型{0}不是文件头。", baseType));
			}

			// 先读出全部小区翻译记录，文件中任何位置的小区指针都能写成CGI。
			for (int n = 0; n < count; n++)
			{
				int type = data[n * RecordLength] - baseType;
				// Any offset outside 0–3 is rejected, and so is offset 2 in a CER file, which has
				// no measurement records. For example, byte 11 in an MTR file gives 11 > 3 and
				// throws.
				if (type < 0 || type > 3 || (type == 2 && fileType == "CER"))
					throw new MtrParserException(string.Format("第{0}条记录的类型{1}不属于{2}文件。", n + 1, data[n * RecordLength], fileType));
				if (type == 3)
					ReadTrans((TransRecord)ReadRecord(data, n, typeof(TransRecord)));
			}

			// Record 0 is always a header, so this is replaced before any record reads it.
			DateTime time = DateTime.MinValue;
			// Connection ids are read from 16 bits and are never negative, so the first MTR row
			// always starts a new connection.
			int connId = -1;
			// Shared counter. For MTR, NextRow restarts it per connection. For CTR, every event
			// and measurement increments it, so both tables share one numbering starting at 1.
			int sequence = 0;
			// Counts headers seen so far. CtrHeader receives it before the increment, so the first
			// CTR_ADM_DATA row gets SequenceNo 0.
			int headers = 0;
			for (int n = 0; n < count; n++)
			{
				int type = data[n * RecordLength] - baseType;
				if (type == 0)
				{
					if (fileType == "MTR")
					{
						AdminType2Record h = (AdminType2Record)ReadRecord(data, n, typeof(AdminType2Record));
						time = ToTime(n, h.year, h.month, h.day, h.hour, h.minute, h.second, h.decisecond);
						// Only the first header supplies the mobile number; later MTR headers only
						// update the time.
						if (n == 0)
							mobile = Digits(h.MobileID, h.MobileIDLen);
					}
					else
					{
						AdminType1Record h = (AdminType1Record)ReadRecord(data, n, typeof(AdminType1Record));
						time = ToTime(n, h.year, h.month, h.day, h.hour, h.minute, h.second, h.decisecond);
						if (fileType == "CTR")
							CtrHeader(h, time, headers);
						else
						{
							DataRow row = NewRow("CER_ADMINISTRATIVE");
							row["BscDes"] = h.BSC_designation;
							row["CGI"] = Cell(h.reference);
						}
					}
					if (n == 0)
						testTime = time;
					headers++;
				}
				else if (type == 1)
				{
					EventRecord e = (EventRecord)ReadRecord(data, n, typeof(EventRecord));
					time = ToTime(n, e.year, e.month, e.day, e.hour, e.minute, e.second, e.decisecond);
					if (fileType == "MTR")
						MtrEvent(e, time, NextRow(e.Filler[0] | (e.Filler[1] << 8), time, ref connId, ref sequence));
					else if (fileType == "CTR")
						CtrEvent(e, time, ++sequence);
					else
					{
						DataRow row = NewRow("CER_CHANNEL_ADMINISTRATION_EVENT");
						row["Time"] = time;
						row["EventCode"] = e.EvCdlow | (e.EvCdhigh << 8);
						row["CauseCode"] = e.CseCdlow | (e.CseCdhigh << 8);
					}
				}
				else if (type == 2)
				{
					MesurementRecord m = (MesurementRecord)ReadRecord(data, n, typeof(MesurementRecord));
					if (fileType == "MTR")
						MtrMeasurement(m, NextRow((ushort)m.Filer, time, ref connId, ref sequence));
					else
						CtrMeasurement(m, ++sequence);
				}
			}
		}

		#region 记录读取
		/// <summary>
		/// 把第n条记录复制到64字节的缓冲区，固定后按结构体读出。
		/// </summary>
		private static object ReadRecord(byte[] data, int n, Type type)
		{
			// The record is copied to offset 0 of its own buffer, so the structure is read from
			// the buffer's start. The handle is freed in finally even if marshaling throws.
			byte[] buffer = new byte[RecordLength];
			Array.Copy(data, n * RecordLength, buffer, 0, RecordLength);
			GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
			try
			{
				return Marshal.PtrToStructure(handle.AddrOfPinnedObject(), type);
			}
			finally
			{
				handle.Free();
			}
		}

		private static DateTime ToTime(int n, byte year, byte month, byte day, byte hour, byte minute, byte second, byte decisecond)
		{
			try
			{
				// A decisecond of 7 gives 700 ms. A month or day of 0, or a decisecond above 9
				// (1000 ms or more), makes DateTime throw, which is reported as an invalid time
				// for record n+1.
				return new DateTime(2000 + year, month, day, hour, minute, second, decisecond * 100);
			}
			catch (ArgumentOutOfRangeException)
			{
				throw new MtrParserException(string.Format("第{0}条记录的时间无效。", n + 1));
			}
		}

		/// <summary>
		/// BCD码，低半字节在前，0xF为填充。
		/// </summary>
		private static string Digits(byte[] bcd, int length)
		{
			// Bytes 0x31, 0xF2 with length 2 give "1", "3", "2", so "132". A nibble from 0xA to
			// 0xE is appended as its decimal value, for example "10".
			string digits = "";
			for (int i = 0; i < length && i < bcd.Length; i++)
			{
				if ((bcd[i] & 0x0F) != 0x0F)
					digits += (bcd[i] & 0x0F).ToString();
				if ((bcd[i] >> 4) != 0x0F)
					digits += (bcd[i] >> 4).ToString();
			}
			return digits;
		}

		/// <summary>
		/// 两个字节组成的16位位串，高位在前。
		/// </summary>
		private static string BitString(byte first, byte second)
		{
			// Bytes 0x05 and 0x80 give "0000010110000000".
			return Convert.ToString(first, 2).PadLeft(8, '0') + Convert.ToString(second, 2).PadLeft(8, '0');
		}

		private void ReadTrans(TransRecord rec)
		{
			// Entry i always gets pointer+i by slot position, even when earlier slots are empty.
			// With cellcounter 40, the five slots are pointers 40 to 44.
			int pointer = rec.cellcounterlow | (rec.cellcounterhigh << 8);
			byte[] ba = new byte[] { rec.B5, rec.B17, rec.B29, rec.B41, rec.B53 };
			byte[][] cgis = new byte[][] { rec.CGIcell1, rec.CGIcell2, rec.CGIcell3, rec.CGIcell4, rec.CGIcell5 };
			int cells = 0;
			for (int i = 0; i < 5; i++)
			{
				byte[] c = cgis[i];
				int mcc = c[0] | (c[1] << 8);
				if (mcc == 0xFFFF)
					continue;
				// MCC 460, MNC 1, LAC 4097, CI 12345 give "460-01-4097-12345". MNC is padded to
				// two digits.
				string cgi = string.Format("{0}-{1:00}-{2}-{3}", mcc, c[2] | (c[3] << 8), c[4] | (c[5] << 8), c[6] | (c[7] << 8));
				// Keys are boxed ints and Hashtable matches keys by type as well as value. Both
				// the writes here and the lookups in Cell and NeighbourCell therefore use int. A
				// later translation of the same pointer overwrites this one.
				cellByPointer[pointer + i] = cgi;
				if (!cellByBAIndex.Contains((int)ba[i]))
					cellByBAIndex[(int)ba[i]] = cgi;
				cells++;
				if (fileType == "CTR")
				{
					DataRow cell = NewRow("CTR_CELL_TRANS");
					cell["CellP"] = pointer + i;
					cell["CGI"] = cgi;
				}
			}
			if (fileType == "CTR")
				NewRow("CTR_TRANS_DATA")["CellCount"] = cells;
		}

		/// <summary>
		/// 小区指针写成它的CGI，没有翻译的写原数字。
		/// </summary>
		private string Cell(int pointer)
		{
			object cgi = cellByPointer[pointer];
			// A pointer without a translation is written as its number, for example "17".
			return cgi != null ? (string)cgi : pointer.ToString();
		}

		/// <summary>
		/// 测量记录中的5个邻区块: 排队值、电平、BSIC、BCCH低字节、BA索引和BCCH高位。
		/// </summary>
		private static byte[][] Neighbours(MesurementRecord m)
		{
			// Each block holds [0] ranking value, [1] level, [2] BSIC, [3] BCCH low byte, [4] BA
			// index plus BCCH high bits.
			return new byte[][] {
				new byte[] { m.Ranking_value1, m.line29, m.line30, m.line31, m.line32 },
				new byte[] { m.Ranking_value2, m.line35, m.line36, m.line37, m.line38 },
				new byte[] { m.Ranking_value3, m.line41, m.line42, m.line43, m.line44 },
				new byte[] { m.Ranking_value4, m.line47, m.line48, m.line49, m.line50 },
				new byte[] { m.Ranking_value5, m.line53, m.line54, m.line55, m.line56 } };
		}

		/// <summary>
		/// 测到的邻区数n，前n个邻区存在。
		/// </summary>
		private static int Measured(MesurementRecord m)
		{
			// Counts above 5 are possible. Callers cap the loop at five blocks and use the value
			// again only to decide on the sixth ranking value.
			return m.measuredCcellsLP | (m.measuredCcellsHP << 8);
		}

		/// <summary>
		/// 邻区小区: BA索引相同的翻译条目，没有则为"UNDEFINED ncc bcc bcch"。
		/// </summary>
		private string NeighbourCell(byte[] block)
		{
			// The BA index is the low 6 bits of block[4].
			object cgi = cellByBAIndex[block[4] & 0x3F];
			if (cgi != null)
				return (string)cgi;
			// BSIC byte 0x1F gives NCC 3 and BCC 7. Block[4] 0x81 with block[3] 0x10 gives BA
			// index 1 and BCCH 528, so the result is "UNDEFINED 3 7 528".
			return string.Format("UNDEFINED {0} {1} {2}", (block[2] >> 3) & 7, block[2] & 7, Bcch(block));
		}

		private static int Bcch(byte[] block)
		{
			// The top two bits of block[4] are bits 8–9, so the result ranges from 0 to 1023. For
			// 0x81 and 0x10: (2 << 8) | 16 = 528.
			return ((block[4] >> 6) << 8) | block[3];
		}

		private static string Name(Hashtable names, int relation, int code)
		{
			object name = names[relation];
			// A missing or DBNull name becomes the bracketed code alone, for example "[5]".
			return name != null && name != DBNull.Value ? name.ToString() : "[" + code + "]";
		}
		#endregion

		#region MTR
		/// <summary>
		/// MTR_DATA的新行。连接号变化时开始新的通话，SequenceNO从1重新计数；
		/// Datetime是该记录的时间，测量记录取在它之前最近的文件头或事件的时间。
		/// </summary>
		private DataRow NextRow(int conn, DateTime time, ref int connId, ref int sequence)
		{
			// Connection ids 7, 7, 9, 7 get SequenceNO 1, 2, 1, 1. Only a change from the previous
			// record restarts the count.
			if (conn != connId)
			{
				connId = conn;
				sequence = 0;
			}
			DataRow row = NewRow("MTR_DATA");
			row["SequenceNO"] = ++sequence;
			row["ConnID"] = conn;
			row["Datetime"] = time;
			return row;
		}

		private void MtrEvent(EventRecord e, DateTime time, DataRow row)
		{
			int eventCode = e.EvCdlow | (e.EvCdhigh << 8);
			int causeCode = e.CseCdlow | (e.CseCdhigh << 8);
			row["RecordType"] = 1;
			row["Date"] = time.ToString("yyMMdd");
			// Decisecond 4 appends "40" to HHmmss.
			row["Time"] = time.ToString("HHmmss") + (e.decisecond * 10).ToString("00");
			// Both names are looked up by the same Relation key, in separate tables.
			row["Event"] = Name(eventNames, eventCode * 1000 + causeCode, eventCode);
			row["Cause"] = Name(causeNames, eventCode * 1000 + causeCode, causeCode);
			row["cellpointerServing"] = Cell(e.B28 | (e.B29 << 8));
			row["cellpointerTarget"] = Cell(e.B30 | (e.B31 << 8));
			// 信道描述无效时该侧的信道列为NULL。
			if (e.ChDValSC == 1)
			{
				MtrChannel(row, "Serving", e.TNSubChNOSC, e.B16, e.B17);
				row["MultislotAllocationServing"] = BitString(e.UniMultiSlotAllocS, e.BiMultiSlotAllocS);
			}
			if (e.ChDValTC == 1)
			{
				MtrChannel(row, "Target", e.TNSubChNOTC, e.B24, e.B25);
				row["MultislotAllocationtargetcell"] = BitString(e.UniMultiSlotAllocT, e.BiMultiSlotAllocT);
				row["SpeechversionTarget"] = e.Speech_version;
			}
			// The channel type is written whether or not either channel description is valid.
			row["ChannelType"] = e.Filter1;
			row["MSrevisionlevel"] = e.RevLevelMs;
			row["MScapability"] = e.FreqCapabilityMs;
		}

		private static void MtrChannel(DataRow row, string side, byte tnSubCh, byte b16, byte b17)
		{
			// b16 0x93 gives hopping on, TSC 1, MAIO 3, with b17 as the HSN. b16 0x13 with b17
			// 0x20 gives no hopping, TSC 1, and ARFCN (3 << 8) | 32 = 800.
			bool hopping = (b16 & 0x80) != 0;
			row["Timeslot" + side] = tnSubCh & 7;
			row["SubChannelNo" + side] = tnSubCh >> 3;
			row["Hopping" + side] = hopping ? "ON" : "OFF";
			row["TSC" + side] = (b16 >> 4) & 7;
			if (hopping)
			{
				row["MAIO" + side] = b16 & 0x0F;
				row["HSN" + side] = b17;
			}
			else
				row["ARFCN" + side] = ((b16 & 0x0F) << 8) | b17;
		}

		private void MtrMeasurement(MesurementRecord m, DataRow row)
		{
			row["RecordType"] = 2;
			row["RXlevelfullUp"] = m.RxLFULine;
			row["RXlevelSubUp"] = m.line7;
			row["BSpowerlevel"] = m.BsPlevline;
			row["RXQualfullUp"] = m.line9 & 7;
			row["RXQualsubUp"] = (m.line9 >> 3) & 7;
			row["DTXUp"] = (m.line9 & 0x40) != 0 ? "ON" : "OFF";
			row["TA"] = m.TA;
			row["MSpowerlevel"] = m.MsPLine;
			row["RXlevelfullDown"] = m.line12;
			row["RXlevelsubDown"] = m.line13;
			row["RXqualfullDown"] = m.line14 & 7;
			row["RXqualsubDown"] = (m.line14 >> 3) & 7;
			row["DTXDown"] = (m.line14 & 0x40) != 0 ? "ON" : "OFF";
			row["SQI"] = m.line15;
			row["locating"] = m.LocValueLP | (m.LocValueHP << 8);
			row["PathLossRXLEVFULL"] = m.PassLossRXLEVFULL;
			row["PathLossRXLEVsub"] = m.PassLossRXLEVSUB;
			row["cellpointerServing"] = Cell(m.CellPointStaus);
			byte[][] blocks = Neighbours(m);
			// With 3 measured neighbours, only blocks 1 to 3 are written. Columns for neighbours 4
			// to 6 keep their NULL.
			for (int k = 1; k <= 5 && k <= Measured(m); k++)
			{
				byte[] b = blocks[k - 1];
				row["RankingvalueNCell" + k] = b[0];
				row["RXlevelNCell" + k] = b[1];
				row["NCCNCell" + k] = (b[2] >> 3) & 7;
				row["BCCNCell" + k] = b[2] & 7;
				row["BCCHNCell" + k] = Bcch(b);
				row["CellpointerNCell" + k] = NeighbourCell(b);
			}
			// The sixth neighbour has only a ranking value, written when at least six were
			// measured.
			if (Measured(m) >= 6)
				row["RankingvalueNCell6"] = m.Ranking_value6;
		}
		#endregion

		#region CTR
		/// <summary>
		/// sequence is the number of headers already read, so the first header is 0.
		/// </summary>
		private void CtrHeader(AdminType1Record h, DateTime time, int sequence)
		{
			DataRow row = NewRow("CTR_ADM_DATA");
			row["SequenceNo"] = sequence;
			row["DataTime"] = time;
			row["Data"] = time.ToString("yyyy-MM-dd");
			row["Time"] = time.ToString("HH:mm:ss");
			row["BSC"] = h.BSC_designation;
			row["CellP"] = Cell(h.reference);
			row["RecTrigEvent"] = h.filer1[0];
			row["TypeofRec"] = h.filer1[1];
			row["RecArea"] = h.filer1[2];
			row["TimeWin"] = h.filer1[3];
			row["DurTime"] = h.filer1[4];
		}

		/// <summary>
		/// CTR的SequenceNo是事件和测量记录共同的顺序号，从1开始。
		/// </summary>
		private void CtrEvent(EventRecord e, DateTime time, int sequence)
		{
			DataRow row = NewRow("CTR_EVENT_DATA");
			row["ConId"] = e.Filler[0] | (e.Filler[1] << 8);
			// ConnRef holds the same value as ConId.
			row["ConnRef"] = row["ConId"];
			row["SequenceNo"] = sequence;
			row["RecType"] = 11;
			row["Time"] = time;
			row["EventCode"] = e.EvCdlow | (e.EvCdhigh << 8);
			row["CauseCode"] = e.CseCdlow | (e.CseCdhigh << 8);
			// ChanDesS/ChanDesT按事件报告的读法：0为信道描述有效，1为无效；无效时该侧的信道列为NULL。
			row["ChanDesS"] = e.ChDValSC == 1 ? 0 : 1;
			row["CellPS"] = Cell(e.B28 | (e.B29 << 8));
			if (e.ChDValSC == 1)
			{
				row["SlotS"] = e.TNSubChNOSC & 7;
				row["SubChanNoS"] = e.TNSubChNOSC >> 3;
				// Shifting the byte right by 7 leaves 1 for hopping and 0 otherwise.
				row["HOPS"] = e.B16 >> 7;
				row["TSCS"] = (e.B16 >> 4) & 7;
				if ((e.B16 & 0x80) != 0)
				{
					row["MAIOS"] = e.B16 & 0x0F;
					row["ArfcnHsnS"] = e.B17;
				}
				else
					row["ArfcnHsnS"] = ((e.B16 & 0x0F) << 8) | e.B17;
			}
			row["ChanDesT"] = e.ChDValTC == 1 ? 0 : 1;
			row["CellPT"] = Cell(e.B30 | (e.B31 << 8));
			row["ChannTypeS"] = e.Filter1;
			if (e.ChDValTC == 1)
			{
				row["SlotT"] = e.TNSubChNOTC & 7;
				// The target channel type reuses the one channel-type byte, and is set only when
				// the target description is valid.
				row["ChannTypeT"] = e.Filter1;
				row["SpeechVer"] = e.Speech_version;
				row["HOPT"] = e.B24 >> 7;
				row["TSCT"] = (e.B24 >> 4) & 7;
				// Same rule as the serving side: with hopping the column holds the HSN, otherwise
				// the 10-bit ARFCN. There is no MAIO column for the target.
				row["ArfcnHsnT"] = (e.B24 & 0x80) != 0 ? e.B25 : ((e.B24 & 0x0F) << 8) | e.B25;
				row["MulAllocT"] = BitString(e.UniMultiSlotAllocT, e.BiMultiSlotAllocT);
			}
			row["MsLevel"] = e.RevLevelMs;
			row["MsFreq"] = e.FreqCapabilityMs;
		}

		private void CtrMeasurement(MesurementRecord m, int sequence)
		{
			DataRow row = NewRow("CTR_MEA_DATA");
			row["ConId"] = (ushort)m.Filer;
			row["SequenceNo"] = sequence;
			row["RecType"] = 12;
			row["RXLevFulU"] = m.RxLFULine;
			row["RXLevSubU"] = m.line7;
			row["BsPwrLev"] = m.BsPlevline;
			row["RXQFulUp"] = m.line9 & 7;
			row["RXQSubUp"] = (m.line9 >> 3) & 7;
			// Bit 6 gives 1 or 0 for DTX, where MTR writes ON or OFF.
			row["DtxUsed"] = (m.line9 >> 6) & 1;
			row["ActualTA"] = m.TA;
			row["MsPowLev"] = m.MsPLine;
			row["RXLevFulS"] = m.line12;
			row["RXLevSubS"] = m.line13;
			row["RXQFulS"] = m.line14 & 7;
			row["RXQSubS"] = (m.line14 >> 3) & 7;
			row["DLDTX"] = (m.line14 >> 6) & 1;
			row["SpeechQIndex"] = m.line15;
			row["PathLssFu"] = m.PassLossRXLEVFULL;
			row["PathLssSu"] = m.PassLossRXLEVSUB;
			byte[][] blocks = Neighbours(m);
			// Neighbours beyond the measured count, and neighbour 6 always, keep NULL in every
			// column.
			for (int k = 1; k <= 5 && k <= Measured(m); k++)
			{
				byte[] b = blocks[k - 1];
				row["CellP" + k] = NeighbourCell(b);
				row["RxLevN" + k] = b[1];
				row["ncc" + k] = (b[2] >> 3) & 7;
				row["bcc" + k] = b[2] & 7;
				row["BCCH" + k] = Bcch(b);
			}
			// 第6个邻区只有排队值，CTR_MEA_DATA没有该列；其余各列为NULL，回放把NULL当作没有该邻区。
		}
		#endregion

		#region 数据表
		private void NewTable(string tableName, string[] columns)
		{
			DataTable table = new DataTable(tableName);
			foreach (string column in columns)
				table.Columns.Add(column, typeof(object));
			tables.Add(table);
		}

		private DataRow NewRow(string tableName)
		{
			foreach (DataTable table in tables)
				if (table.TableName == tableName)
				{
					// The row is added before it is returned, so callers fill a row that is
					// already in the table.
					DataRow row = table.NewRow();
					table.Rows.Add(row);
					return row;
				}
			// Returns null for a table this file type did not create. Callers guard table names by
			// fileType so this is not reached.
			return null;
		}
		#endregion
	}
}
