-- Schema of report1.mdb, the program's database.
CREATE TABLE dtUserInfo (UserID TEXT, UserName TEXT, UserSex TEXT, UserAge INTEGER, UserAddress TEXT, UserTelephone TEXT,
    DateIntervalFrom DATETIME, DateIntervalTo DATETIME, StartDate DATETIME, NumberofDays INTEGER, Unit TEXT,
    TargetUnder DOUBLE, TargetPremealMin DOUBLE, TargetPremealMax DOUBLE, TargetPostmealMin DOUBLE, TargetPostmealMax DOUBLE,
    ClockPrebr INTEGER, ClockPostbr INTEGER, ClockPrelu INTEGER, ClockPostlu INTEGER, ClockPredi INTEGER, ClockPostdi INTEGER,
    ClockBedti INTEGER, Active TEXT, DirtyValue INTEGER, PortNumber INTEGER);
CREATE TABLE dtRawData (uUnique TEXT, uId TEXT, uMeterType INTEGER, uRealDate DATETIME, uRealDateTime DATETIME, uUserid TEXT,
    cId INTEGER, cIsUsed BIT, cDate TEXT, cWD TEXT, cTime TEXT, cTrack TEXT, cType TEXT, cValue DOUBLE, cMmolValue DOUBLE,
    cEvent TEXT, cOther TEXT);
CREATE TABLE dtPie (uUserid TEXT, Type TEXT, TypeName TEXT, TypeValue INTEGER, TypeColor TEXT);
CREATE TABLE dtAverage (uUserid TEXT, Type TEXT, TypeName TEXT, TypeValue DOUBLE, TypeColor TEXT, TypeInterval INTEGER, TypeUnit TEXT);
CREATE TABLE dtSumAverage (uUserid TEXT, Type TEXT, TypeName TEXT, TypeValue DOUBLE, TypeColor TEXT, TypeInterval INTEGER, TypeUnit TEXT);
CREATE TABLE dtHourly (uUserid TEXT, TypeTime DATETIME, TypeValue DOUBLE, TypeMin DOUBLE, TypeMax DOUBLE, TypeUnit TEXT);
CREATE TABLE dtTestFreq (uUserid TEXT, TypeName TEXT, TypeValue INTEGER, TypeColor TEXT, TypeInterval INTEGER);
CREATE TABLE dtDistribution (uUserid TEXT, TypeIndex INTEGER, TypeName TEXT, TypeValue INTEGER, TypeColor TEXT, TypeUnit TEXT);
CREATE TABLE dtSumStatistics (uUserid TEXT, TypeStat TEXT, TypePrebr DOUBLE, TypePostbr DOUBLE, TypePrelu DOUBLE, TypePostlu DOUBLE,
    TypePredi DOUBLE, TypePostdi DOUBLE, TypeBedti DOUBLE, TypeDays TEXT);
CREATE TABLE dtSumRaw (uUserid TEXT, uRealDateTime DATETIME, TypeDate TEXT, TypePrebr DOUBLE, TypePostbr DOUBLE, TypePrelu DOUBLE,
    TypePostlu DOUBLE, TypePredi DOUBLE, TypePostdi DOUBLE, TypeBedti DOUBLE);
