-- The rate database huawei.mdb beside the plug-in: made from this script when the file is missing. One row
-- per call type (TypeID 1 local, 2 national, 3 international); FirstTime and UnitTime in seconds.
CREATE TABLE T_PhoneRate (TypeID INTEGER PRIMARY KEY, FirstTime INTEGER, FirstRate DOUBLE, UnitTime INTEGER, UnitRate DOUBLE);
INSERT INTO T_PhoneRate VALUES (1, 0, 0, 0, 0);
INSERT INTO T_PhoneRate VALUES (2, 0, 0, 0, 0);
INSERT INTO T_PhoneRate VALUES (3, 0, 0, 0, 0);
