-- The client database (bin/client.mdb): made from this script when the file is missing. Plain SQL
-- statements, each ending with ';'.
CREATE TABLE T_PhoneBill (ID TEXT(19) PRIMARY KEY, CallDateTime TEXT, CallTimeSpan INT, CallNumber TEXT, CalledNumber TEXT, Money DOUBLE, CallTypeName TEXT, Data TEXT, IsSended BOOLEAN DEFAULT false);
CREATE TABLE T_PhoneBill_History (ID TEXT(19) PRIMARY KEY, CallDateTime TEXT, CallTimeSpan INT, CallNumber TEXT, CalledNumber TEXT, Money DOUBLE, CallTypeName TEXT, Data TEXT, IsSended BOOLEAN DEFAULT false);
CREATE TABLE T_FreePhone (ID INTEGER PRIMARY KEY AUTOINCREMENT, PhoneNo TEXT, Note TEXT);
CREATE TABLE T_Department (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, BaseFee DOUBLE);
CREATE TABLE T_PhoneNo (ID INTEGER PRIMARY KEY AUTOINCREMENT, PhoneNo TEXT, ShortNo TEXT, LongNo TEXT, PbxNo TEXT, DepartmentID INTEGER DEFAULT -1);
CREATE VIEW T_DepartmentPhone AS SELECT ID, PhoneNo, ShortNo, LongNo, PbxNo, DepartmentID FROM T_PhoneNo;
CREATE TABLE T_PhoneRate (ID INTEGER PRIMARY KEY AUTOINCREMENT, Header TEXT, TypeName TEXT, FirstTime INTEGER, FirstRate DOUBLE, UnitTime INTEGER, UnitRate DOUBLE, Discount DOUBLE, Surcharge DOUBLE);
CREATE TABLE T_VodBill (ID TEXT(19) PRIMARY KEY, RoomNo TEXT, StartDateTime TEXT, TimeSpan INTEGER, Money DOUBLE, Note TEXT, IsSended BOOLEAN DEFAULT false);
CREATE TABLE T_Room (ID INTEGER PRIMARY KEY AUTOINCREMENT, PmsRoomNo TEXT, RoomCode TEXT, BuildingCode TEXT, FloorCode TEXT);
