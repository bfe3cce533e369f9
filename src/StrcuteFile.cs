using System;

using System.Runtime.InteropServices;

namespace Mitavel.Zenderel.PMR
{
    #region 频率切换消息类
    /// <summary>
    /// 频率切换消息类 
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FrequenceHop
    {
        /// <summary>
        /// Ten header bytes followed by the 54-byte array give a 64-byte record. SizeConst must
        /// stay 54 for the following record boundary to line up.
        /// </summary>
        public byte recordType;						//channel information
        public byte year;           //年            (低字节)
        public byte month;          //                (高字节)
        public byte day;            //日
        public byte hour;           //时
        public byte minute;         //分
        public byte second;         //秒
        public byte decisecond;     //十分之一秒
        /// <summary>
        /// The date and time fields are each a single raw byte and are stored without conversion.
        /// </summary>
        public byte Type_of_frequency_information;   //频率信息类型（0x30 0x00）
        public byte spare;                  //备用

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 54)]
        public byte[] Frequency_information;        //length 444-390+1
    }

    #endregion
    #region PMR    PRecord

    /// <summary>
    /// Pack = 1 keeps the record at exactly 64 bytes: 62 single bytes followed by the Int16 at
    /// offset 62. Without it the Int16 could be padded to a 2-byte boundary. Every field here is a
    /// byte, so reordering, adding or removing a field shifts all later offsets.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MesurementRecord
    {
        public byte recordType;       //记录类型
        public byte tnandct;
        //L1 header
        public byte genCounterLP;     //General counter       6-7
        public byte genCounterHP;

        public byte number1;          //number of CCH scan  8

        public byte InfostatusLine;//GSM-FDD Status Information (DSP+RF)/SCH   9
        public byte RxLFULine;       //Rx level(FULL)    10
        public byte line7;
        public byte BsPlevline;    //BS_PA_LEVEL(PRG5)   12
        public byte line9;

        public byte TA;//Timing Advance    14
        public byte MsPLine;//MS_TXPWR_MAX(PRG5)    15
        public byte line12;
        public byte line13;
        public byte line14;
        public byte line15;

        /// <summary>
        /// Combine as LP | (HP &lt;&lt; 8), the same way as the general counter.
        /// </summary>
        public byte LocValueLP;    //Measured power LEV-Val(low)   20
        public byte LocValueHP;    //Measured power LEV-Val(high)   21
        public byte regulationStateLP;    //Regulation state(low)   22
        public byte regulationStateHP;    //Regulation state(high)   23
        public byte PassLossRXLEVFULL;//24路径损耗
        public byte PassLossRXLEVSUB; //25路径损耗

        public byte measuredCcellsLP; //Number of measured cells(low) 26
        public byte measuredCcellsHP; //Number of measured cells(high) 27

        //L2 header
        public byte line24; //Length of L2 header; 28
        public byte line25; //protocol
        public byte line26; //channel type20
        public byte line27; //sapi
        /// <summary>
        /// Each ranking value is followed by one neighbour block of five bytes, so the ranking
        /// values sit at offsets 28, 34, 40, 46, 52 and 58.
        /// </summary>
        public byte Ranking_value1; //RANK_VALUE  开始


        //Neigbor 1 
        public byte line29;
        public byte line30;
        public byte line31; //bsic1
        public byte line32;
        public byte line33; //BA_index

        public byte Ranking_value2; //RANK_VALUE	

        //Neigbor 2 
        public byte line35;
        public byte line36;
        public byte line37; //bsic2
        public byte line38;
        public byte line39; //BA_index

        public byte Ranking_value3; //RANK_VALUE	

        //Neigbor 3 
        public byte line41;
        public byte line42;
        public byte line43;
        public byte line44;
        public byte line45;

        public byte Ranking_value4; //RANK_VALUE	

        //Neigbor 4
        public byte line47;
        public byte line48;
        public byte line49;
        public byte line50;
        public byte line51;

        public byte Ranking_value5; //RANK_VALUE	

        //Neigbor 5 
        public byte line53;
        public byte line54;
        public byte line55; //ba_index
        public byte line56; //state
        public byte line57; //filler

        public byte Ranking_value6; //RANK_VALUE	

        public byte line59; //filler
        //end RANK_VALUE

        public byte CellPointStaus; //Serving cell Status
        public byte notuse;
        /// <summary>
        /// Marshalled in machine byte order, which is little-endian on the x86 platforms that run
        /// .NET Framework.
        /// </summary>
        public Int16 Filer;
    }

    #endregion

    #region 小区切换消息
    /// <summary>
    /// 小区切换
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TransRecord
    {
        public byte recordType;
        public byte Filer;
        public byte cellcounterlow;//new cell counter
        public byte cellcounterhigh;
        public byte B4;//current cell type
        public byte B5;//current cell ba index

        /// <summary>
        /// SizeConst must be 10, or every later field and the record length shift.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] CGIcell1;

        public byte B16;//neighbour cell type 1
        public byte B17;//neighbour cell ba index 1

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] CGIcell2;

        public byte B28; //neighbour cell type 2
        public byte B29;//neighbour cell ba index 2

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] CGIcell3;

        /// <summary>
        /// Type and BA index for neighbour cell 3, the same layout as B16/B17.
        /// </summary>
        public byte B40;
        public byte B41;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] CGIcell4;

        public byte B52; //neighbour cell type 5
        public byte B53;//neighbour cell ba index 5

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] CGIcell5;

    }
    #endregion
}
