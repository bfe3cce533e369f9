-- PMR database: tables the import fills and the queries read, the derived views, and the
-- event/cause reference rows. T-SQL, batches separated by GO.
-- Cell pointers in the CTR tables (CTR_ADM_DATA.CellP, CTR_MEA_DATA.CellP1-6, CTR_EVENT_DATA.CellPS/CellPT)
-- hold the pointer as the import writes it: its CGI text when a translation record names it, else the
-- bare number. Datetimes are datetime columns.

CREATE TABLE PMR_FILE (
	PMR_ID int IDENTITY(1,1) PRIMARY KEY,
	PMR_TYPE varchar(3) NOT NULL,
	TaskName nvarchar(255) NULL,
	Creator nvarchar(255) NULL,
	FILENAME nvarchar(255) NULL,
	TestTime datetime NULL
)
GO

CREATE TABLE MTR_FILE_TRANS (
	MTR_ID int NOT NULL,
	mtr_mobile varchar(20) NULL
)
GO

CREATE TABLE MTR_DATA (
	MTR_ID int NOT NULL,
	RecordType int NULL,
	SequenceNO int NULL,
	ConnID int NULL,
	Datetime datetime NULL,
	Date varchar(6) NULL,
	Time varchar(8) NULL,
	Event nvarchar(60) NULL,
	Cause nvarchar(60) NULL,
	SubChannelNoServing int NULL,
	TimeslotServing int NULL,
	HoppingServing varchar(3) NULL,
	TSCServing int NULL,
	ARFCNServing int NULL,
	MAIOServing int NULL,
	HSNServing int NULL,
	MultislotAllocationServing varchar(16) NULL,
	SpeechversionTarget int NULL,
	SubChannelNoTarget int NULL,
	TimeslotTarget int NULL,
	HoppingTarget varchar(3) NULL,
	TSCTarget int NULL,
	ARFCNTarget int NULL,
	MAIOTarget int NULL,
	HSNTarget int NULL,
	MultislotAllocationtargetcell varchar(16) NULL,
	cellpointerServing varchar(50) NULL,
	cellpointerTarget varchar(50) NULL,
	MSrevisionlevel int NULL,
	MScapability int NULL,
	ChannelType int NULL,
	TimeSlotNumber int NULL,
	RXlevelfullUp int NULL,
	RXlevelSubUp int NULL,
	RXlevelfullDown int NULL,
	RXlevelsubDown int NULL,
	RXQualfullUp int NULL,
	RXQualsubUp int NULL,
	RXqualfullDown int NULL,
	RXqualsubDown int NULL,
	DTXUp varchar(3) NULL,
	DTXDown varchar(3) NULL,
	TA int NULL,
	BSpowerlevel int NULL,
	MSpowerlevel int NULL,
	SQI float NULL,
	locating int NULL,
	PathLossRXLEVFULL int NULL,
	PathLossRXLEVsub int NULL,
	CellpointerNCell1 varchar(50) NULL, BCCHNCell1 int NULL, NCCNCell1 int NULL, BCCNCell1 int NULL, RXlevelNCell1 int NULL, RankingvalueNCell1 int NULL,
	CellpointerNCell2 varchar(50) NULL, BCCHNCell2 int NULL, NCCNCell2 int NULL, BCCNCell2 int NULL, RXlevelNCell2 int NULL, RankingvalueNCell2 int NULL,
	CellpointerNCell3 varchar(50) NULL, BCCHNCell3 int NULL, NCCNCell3 int NULL, BCCNCell3 int NULL, RXlevelNCell3 int NULL, RankingvalueNCell3 int NULL,
	CellpointerNCell4 varchar(50) NULL, BCCHNCell4 int NULL, NCCNCell4 int NULL, BCCNCell4 int NULL, RXlevelNCell4 int NULL, RankingvalueNCell4 int NULL,
	CellpointerNCell5 varchar(50) NULL, BCCHNCell5 int NULL, NCCNCell5 int NULL, BCCNCell5 int NULL, RXlevelNCell5 int NULL, RankingvalueNCell5 int NULL,
	CellpointerNCell6 varchar(50) NULL, BCCHNCell6 int NULL, NCCNCell6 int NULL, BCCNCell6 int NULL, RXlevelNCell6 int NULL, RankingvalueNCell6 int NULL
)
GO
CREATE INDEX IX_MTR_DATA ON MTR_DATA (MTR_ID)
GO

-- CTR header records: SequenceNo 0 = the first (start), 1.. the later ones (stop); BSC from BSC_designation.
CREATE TABLE CTR_ADM_DATA (
	PMR_ID int NOT NULL,
	SequenceNo int NOT NULL,
	DataTime datetime NULL,
	Data varchar(10) NULL,
	Time varchar(12) NULL,
	BSC nvarchar(23) NULL,
	CellP varchar(50) NULL,
	RecTrigEvent int NULL,
	TypeofRec int NULL,
	RecArea int NULL,
	TimeWin int NULL,
	DurTime int NULL
)
GO

-- one row per cell translation record
CREATE TABLE CTR_TRANS_DATA (
	PMR_ID int NOT NULL,
	CellCount int NULL
)
GO

-- one row per non-empty entry of a cell translation record: the cell pointer number and its CGI (MCC-MNC-LAC-CI)
CREATE TABLE CTR_CELL_TRANS (
	PMR_ID int NOT NULL,
	CellP int NOT NULL,
	CGI varchar(30) NOT NULL
)
GO
CREATE INDEX IX_CTR_CELL_TRANS ON CTR_CELL_TRANS (PMR_ID, CGI)
GO

-- measurement records; -1 = absent
CREATE TABLE CTR_MEA_DATA (
	PMR_ID int NOT NULL,
	ConId int NULL,
	SequenceNo int NULL,
	RecType int NULL,
	RXLevFulU int NULL,
	RXLevSubU int NULL,
	BsPwrLev int NULL,
	RXQFulUp int NULL,
	RXQSubUp int NULL,
	DtxUsed int NULL,
	ActualTA int NULL,
	MsPowLev int NULL,
	RXLevFulS int NULL,
	RXLevSubS int NULL,
	RXQFulS int NULL,
	RXQSubS int NULL,
	DLDTX int NULL,
	SpeechQIndex float NULL,
	PathLssFu int NULL,
	PathLssSu int NULL,
	CellP1 varchar(50) NULL, RxLevN1 int NULL, BCCH1 int NULL, bcc1 int NULL, ncc1 int NULL,
	CellP2 varchar(50) NULL, RxLevN2 int NULL, BCCH2 int NULL, bcc2 int NULL, ncc2 int NULL,
	CellP3 varchar(50) NULL, RxLevN3 int NULL, BCCH3 int NULL, bcc3 int NULL, ncc3 int NULL,
	CellP4 varchar(50) NULL, RxLevN4 int NULL, BCCH4 int NULL, bcc4 int NULL, ncc4 int NULL,
	CellP5 varchar(50) NULL, RxLevN5 int NULL, BCCH5 int NULL, bcc5 int NULL, ncc5 int NULL,
	CellP6 varchar(50) NULL, RxLevN6 int NULL, BCCH6 int NULL, bcc6 int NULL, ncc6 int NULL
)
GO
CREATE INDEX IX_CTR_MEA_DATA ON CTR_MEA_DATA (PMR_ID, SequenceNo)
GO

-- event records: S = serving, T = target channel; HOPS/HOPT 1/0
CREATE TABLE CTR_EVENT_DATA (
	PMR_ID int NOT NULL,
	ConId int NULL,
	SequenceNo int NULL,
	RecType int NULL,
	Time datetime NULL,
	EventCode int NULL,
	CauseCode int NULL,
	ConnRef int NULL,
	ChanDesS int NULL,
	CellPS varchar(50) NULL,
	SlotS int NULL,
	SubChanNoS int NULL,
	HOPS int NULL,
	TSCS int NULL,
	ArfcnHsnS int NULL,
	MAIOS int NULL,
	ChanDesT int NULL,
	CellPT varchar(50) NULL,
	SlotT int NULL,
	ChannTypeS int NULL,
	ChannTypeT int NULL,
	SpeechVer int NULL,
	HOPT int NULL,
	TSCT int NULL,
	ArfcnHsnT int NULL,
	MsLevel int NULL,
	MsFreq int NULL,
	MulAllocT varchar(16) NULL
)
GO
CREATE INDEX IX_CTR_EVENT_DATA ON CTR_EVENT_DATA (PMR_ID, SequenceNo)
GO

CREATE TABLE CER_ADMINISTRATIVE (
	PMR_ID int NOT NULL,
	BscDes nvarchar(23) NULL,
	CGI varchar(30) NULL
)
GO

CREATE TABLE CER_CHANNEL_ADMINISTRATION_EVENT (
	PMR_ID int NOT NULL,
	Time datetime NULL,
	EventCode int NULL,
	CauseCode int NULL
)
GO

-- event and cause texts: Relation = EventCode*1000 + CauseCode
CREATE TABLE CTR_EVENT_CAUSE_DATA (
	Relation int NOT NULL PRIMARY KEY,
	EventCodeBackup nvarchar(60) NULL,
	CauseCodeBackup nvarchar(60) NULL
)
GO

-- CDD printouts loaded by bcp; the columns in the order of the format files (RLDEPfmt.xml etc.)
CREATE TABLE cdd_RLCFP (
	CELL varchar(20) NULL,
	CHGR int NULL,
	HSN int NULL,
	HOP varchar(10) NULL,
	DCHNO int NULL
)
GO

CREATE TABLE cdd_RLDEP (
	CELL varchar(20) NULL,
	CGI varchar(30) NULL,
	BSIC int NULL,
	BCCHNO int NULL,
	TYPE varchar(10) NULL
)
GO
CREATE INDEX IX_cdd_RLDEP ON cdd_RLDEP (CGI)
GO

CREATE TABLE cdd_RLNRP (
	CELL varchar(20) NULL,
	CELLR varchar(20) NULL,
	DIR varchar(10) NULL,
	CAND varchar(10) NULL,
	CS varchar(10) NULL
)
GO

CREATE TABLE cdd_RLDEP_EXT (
	CELL varchar(20) NULL,
	CGI varchar(30) NULL,
	BSIC int NULL,
	BCCHNO int NULL
)
GO

-- cell name, BCCH and BSIC by CGI; a CDD log imported again adds the same rows again, DISTINCT keeps one
CREATE VIEW T_WY_CELL_BCCH_BSIC AS
SELECT DISTINCT CELL AS Cell, CGI, BCCHNO, BSIC FROM cdd_RLDEP
GO

CREATE VIEW App_CELL_INFO_RES AS
SELECT DISTINCT CGI, CELL AS name FROM cdd_RLDEP
GO

-- per CTR recording: each translated cell pointer (as the CTR tables store it: its CGI), its name and the BSC
CREATE VIEW T_WY_CTR_TRANS_ALL AS
SELECT DISTINCT t.PMR_ID, t.CGI AS CellP, c.name, t.CGI, h.BSC
FROM CTR_CELL_TRANS t
LEFT JOIN App_CELL_INFO_RES c ON c.CGI = t.CGI
LEFT JOIN CTR_ADM_DATA h ON h.PMR_ID = t.PMR_ID AND h.SequenceNo = 0
GO

CREATE VIEW T_WY_CTR_TRANS AS
SELECT DISTINCT CellP, name FROM T_WY_CTR_TRANS_ALL
GO

-- CTR events with serving (P) and target (T) cell: name (else the CGI), CGI and the stored pointer
CREATE VIEW T_WY_CTR_CELL_TRANS AS
SELECT e.PMR_ID, e.ConId, e.SequenceNo AS SequenceNO, e.Time, e.RecType, e.EventCode, e.CauseCode,
	coalesce(s.name, s.CGI) AS CellP, coalesce(t.name, t.CGI) AS CellT, s.CGI AS CGIP, t.CGI AS CGIT, e.CellPS, e.CellPT, e.ConnRef,
	e.ChanDesS, e.SlotS, e.SubChanNoS, e.ChannTypeS, e.HOPS, e.TSCS, e.ArfcnHsnS, e.MAIOS,
	e.ChanDesT, e.SlotT, e.ChannTypeT, e.SpeechVer, e.HOPT, e.TSCT, e.ArfcnHsnT,
	e.MsFreq, e.MsLevel, e.MulAllocT
FROM CTR_EVENT_DATA e
LEFT JOIN T_WY_CTR_TRANS_ALL s ON s.PMR_ID = e.PMR_ID AND s.CellP = e.CellPS
LEFT JOIN T_WY_CTR_TRANS_ALL t ON t.PMR_ID = e.PMR_ID AND t.CellP = e.CellPT
GO

-- every handover (events 4, 8, 44, 48) to a named target cell, with the measurement just before and
-- just after it in the same recording, as the detail query of frmHandOverStastics shows them:
-- UL full level and quality, DL sub level and quality, '-' where the measurement has none (-1)
CREATE VIEW T_WY_CTR_SEARCH AS
SELECT V.PMR_ID, V.TargetCell, U.ConId AS ConID, V.time,
	case Convert(varchar, U.RXLevFulU - 110.5) when '-111.5' then '-' else Convert(varchar, U.RXLevFulU - 110.5) end as BeforeRxlvl,
	case Convert(varchar, Z.RXLevFulU - 110.5) when '-111.5' then '-' else Convert(varchar, Z.RXLevFulU - 110.5) end as AfterRxlvl,
	case Convert(varchar, U.RXQFulUp) when '-1' then '-' else Convert(varchar, U.RXQFulUp) end as BeforeRxqvl,
	case Convert(varchar, Z.RXQFulUp) when '-1' then '-' else Convert(varchar, Z.RXQFulUp) end as AfterRxqvl,
	case Convert(varchar, U.RXLevSubS - 110.5) when '-111.5' then '-' else Convert(varchar, U.RXLevSubS - 110.5) end as BeforeRxlDl,
	case Convert(varchar, Z.RXLevSubS - 110.5) when '-111.5' then '-' else Convert(varchar, Z.RXLevSubS - 110.5) end as AfterRxlDl,
	case Convert(varchar, U.RXQSubS) when '-1' then '-' else Convert(varchar, U.RXQSubS) end as BeforeRxqDl,
	case Convert(varchar, Z.RXQSubS) when '-1' then '-' else Convert(varchar, Z.RXQSubS) end as AfterRxqDl
FROM (SELECT a.PMR_ID, b.name AS TargetCell, a.Time AS time,
		(SELECT MAX(m.SequenceNo) FROM CTR_MEA_DATA m WHERE m.PMR_ID = a.PMR_ID AND m.SequenceNo < a.SequenceNo) AS BeforeSeq,
		(SELECT MIN(m.SequenceNo) FROM CTR_MEA_DATA m WHERE m.PMR_ID = a.PMR_ID AND m.SequenceNo > a.SequenceNo) AS AfterSeq
	FROM CTR_EVENT_DATA a
	INNER JOIN T_WY_CTR_TRANS_ALL b ON b.PMR_ID = a.PMR_ID AND b.CellP = a.CellPT
	WHERE a.EventCode IN (4, 8, 44, 48) AND b.name IS NOT NULL) V
INNER JOIN CTR_MEA_DATA U ON U.PMR_ID = V.PMR_ID AND U.SequenceNo = V.BeforeSeq
INNER JOIN CTR_MEA_DATA Z ON Z.PMR_ID = V.PMR_ID AND Z.SequenceNo = V.AfterSeq
GO

-- reference rows: every event and cause code 0-99; the event names are those of IsDropCall/IsHandoverEvent
WITH n (v) AS (SELECT 0 UNION ALL SELECT v + 1 FROM n WHERE v < 99)
INSERT INTO CTR_EVENT_CAUSE_DATA (Relation, EventCodeBackup, CauseCodeBackup)
SELECT e.v * 1000 + c.v,
	'[' + CONVERT(varchar(10), e.v) + ']' + CASE e.v
		WHEN 4 THEN N'切换成功'
		WHEN 8 THEN N'基站要求切换'
		WHEN 12 THEN N'鉴权失败'
		WHEN 13 THEN N'用户密钥失败'
		WHEN 14 THEN N'业务发起'
		WHEN 15 THEN N'信道释放'
		WHEN 16 THEN N'MS Capability'
		WHEN 17 THEN N'主叫挂机'
		WHEN 18 THEN N'被叫挂机'
		WHEN 20 THEN N'移动台发起清除'
		WHEN 21 THEN N'请求管理事务'
		WHEN 22 THEN N'资源不可用'
		WHEN 24 THEN N'基站发起清除'
		WHEN 44 THEN N'切换到基站允许的时隙'
		WHEN 48 THEN N'切换到协议栈允许的信道/时隙'
		ELSE '' END,
	'[' + CONVERT(varchar(10), c.v) + ']'
FROM n e CROSS JOIN n c
GO
