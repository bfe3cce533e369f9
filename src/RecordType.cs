/*
 * Fixed binary layouts for PMR records: two administrative header records, an event record and an
 * event add-on record. Each struct is sequential with Pack=1, so marshalling places fields back to
 * back with no padding. Strings and arrays are stored inline at the sizes given by SizeConst. Each
 * of the four layouts comes to exactly 64 bytes, so one 64-byte block can be marshalled onto any
 * of them.
 */
using System.Data.OleDb;
using System.Data.SqlClient;
using Mitavel.Utils;
using System.Runtime.InteropServices;

namespace Mitavel.Zenderel.PMR
{
	/// <summary>
	/// The nine single-byte fields sit at offsets 0-8, BSC_designation at 9-31, filer1 at 32-39,
	/// the five bytes inforL to reference at 40-44 and filer3 at 45-63, 64 bytes in all.
	/// </summary>
	[StructLayout( LayoutKind.Sequential, Pack=1)]
	public struct AdminType1Record
	{
		public byte recordType;                  //记录类型
		public byte File_format_revision_number; //文件格式版本号
		public byte year;  	                     //年
		public byte month;                       //月
		public byte day;                         //日
		public byte hour;                        //小时
		public byte minute;                      //分
		public byte second;                      //秒
		public byte decisecond;                  //分秒，以0.1S为精度
		/// <summary>
		/// ByValTStr with SizeConst=23 keeps the string inline in 23 bytes under the default Ansi
		/// character set. Reading stops at the first null, and writing truncates to 22 characters
		/// plus the terminator.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=23)]
		public string BSC_designation;          //BSCID，
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=8)]
		public byte[] filer1;               //保留
		/// <summary>
		/// For example, inforL = 0x13 gives 3 from bits 0-3 (0x13 &amp; 0x0F) and has bit 4 set.
		/// </summary>
		public byte inforL;                      //信息提示类型，其中Bit0～3表示关联的CTR记录数，Bit4：表示研究的MS是zero rate或者full rate
		public byte inforH;                      //保留
		public byte filer2;                      //保留
		public byte type;                        //BIT0-3表示MSC id
		public byte reference;                   //参考值
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=19)]
		public byte[] filer3;               	 //保留
	};

	/// <summary>
	/// The first 32 bytes (type, revision, time and BSC_designation) match AdminType1Record. After
	/// that the fields differ: inforL is at 32, MobileID at 36-43, Tracereference at 46-47,
	/// TransactionID at 48-49 and filler2 at 50-63.
	/// </summary>
	[StructLayout( LayoutKind.Sequential, Pack=1)]
	public struct AdminType2Record
	{
		public byte recordType;                  //记录类型
		public byte File_format_revision_number;//文件格式版本号
		public byte year;  	                    //年
		public byte month;                      //月
		public byte day;                        //日
		public byte hour;                       //小时
		public byte minute;                     //分
		public byte second;                     //秒
		public byte decisecond;                 //分秒，以0.1S为精度
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=23)]
		public string BSC_designation;              //BSCID，
		public byte inforL;                    //信息提示类型，其中Bit0～3表示关联的CTR记录数，Bit4：表示研究的MS是zero rate或者full rate
		public byte inforH;                    //保留
		public byte Messindicator;              //0H表示上行的User数据，1H表示下行的User数据
		public byte MobileIDLen;                 //Mobile ID的长度
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=8)]
		public byte[] MobileID;               	//MS身份识别码IMSI码，共8byte
		public byte TraceType;         			//Trace类型，
		public byte filler1;                //保留
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
		public byte[] Tracereference;       //Trace Reference
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
		public byte[] TransactionID;        //transaction 标志
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=14)]
		public byte[] filler2;              //留扩展

	};

	/// <summary>
	/// Each Bn field sits at byte offset n: recordType is at 0, Filer at 1 and B2 through B29 at
	/// 2-29. The seven HoCell pairs follow at 30-43, HighHORate at 44 and Filler at 45-63.
	/// </summary>
	[StructLayout( LayoutKind.Sequential, Pack=1)]
	public struct EventAddRecord
	{
		public byte recordType;                  //记录类型
		public byte Filer;                      //保留
		public byte B2;                         //bit0-29共30位用于描述事件
		public byte B3;
		public byte B4;
		public byte B5;
		public byte B6;
		public byte B7;
		public byte B8;
		public byte B9;
		public byte B10;
		public byte B11;
		public byte B12;
		public byte B13;
		public byte B14;
		public byte B15;
		public byte B16;
		public byte B17;
		public byte B18;
		public byte B19;
		public byte B20;
		public byte B21;
		public byte B22;
		public byte B23;
		public byte B24;
		public byte B25;
		public byte B26;
		public byte B27;
		public byte B28;
		public byte B29;

		public byte HoCell1CseL;               //BIT00～BIT11：上一切换小区id
		public byte HoCell1CseH;               //BIT00～BIT11：上一切换小区id
		public byte HoCell2CseL;
		public byte HoCell2CseH;
		public byte HoCell3CseL;
		public byte HoCell3CseH;
		public byte HoCell4CseL;
		public byte HoCell4CseH;
		public byte HoCell5CseL;
		public byte HoCell5CseH;
		public byte HoCell6CseL;
		public byte HoCell6CseH;
		public byte HoCell7CseL;
		public byte HoCell7CseH;
		public byte HighHORate;
		/// <summary>
		/// 保留，用于扩展
		/// </summary> 
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=19)]
		public byte[] Filler; 

	};

	/// <summary>
	/// There is no revision byte here, so the time fields sit at offsets 1-7, one earlier than in
	/// the admin records. Each Bn name again matches its offset (B16 at 16, B24 at 24, B28-B31 at
	/// 28-31), and Eventaddindicator is the last byte at 63.
	/// </summary>
	[StructLayout( LayoutKind.Sequential, Pack=1)]	
	public struct EventRecord
	{
		public byte recordType;                  //记录类型
		public byte year;  	                    //年
		public byte month;                      //月
		public byte day;                         //日
		public byte hour;                       //小时
		public byte minute;                      //分
		public byte  second; 					//秒
		public byte decisecond;				//分秒，以0.1S为精度
		public byte	EvCdlow;
		public byte	EvCdhigh;
		public byte	CseCdlow;
		public byte	CseCdhigh;
		public byte 	ChDValSC;
		/// <summary>
		/// Filler takes offsets 13-14, which puts TNSubChNOSC at 15, just before B16.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
		public byte[] Filler;
		public byte 	TNSubChNOSC;
		public byte 	B16;
		public byte 	B17;
		public byte 	UniMultiSlotAllocS;
		public byte 	BiMultiSlotAllocS;
		public byte 	ChDValTC;
		public byte 	Filter1;
		public byte 	Speech_version;
		public byte 	TNSubChNOTC;
		public byte 	B24;
		public byte 	B25;
		public byte 	UniMultiSlotAllocT;
		public byte 	BiMultiSlotAllocT;
		public byte 	B28;
		public byte 	B29;
		public byte 	B30;
		public byte 	B31;
		public byte 	RevLevelMs;
		public byte 	FreqCapabilityMs;
		/// <summary>
		/// Filer2 covers 34-36, TnDisturbedCh is at 37 and Filer3 covers 38-62.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
		public byte[] Filer2;
		public byte 	TnDisturbedCh;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=25)]
		public byte[] Filer3;
		public byte 	Eventaddindicator;
	};
}
