-- The tool's database: drive models and the status and alarm bit names.
CREATE TABLE DriveModels_CANopen (
	CompanyFlag_CD TEXT, ModelNo_ID INTEGER, SubModelNo_ID INTEGER, Current_NR REAL,
	InputCount_NR INTEGER, InputIndexArray_CD TEXT, EDSFileName_TX TEXT, EDSFileNameNew_TX TEXT,
	OutputCount_NR INTEGER, IsQDrive_YN BOOLEAN, QSegmentCount_NR INTEGER, OutputIndexArray_CD TEXT,
	PartNumber_TX TEXT, InputBit0IsIndex_YN BOOLEAN, Series_TX TEXT, StatusCodeType_CD TEXT,
	AlarmCodeType_CD TEXT, SupportHardStop_YN BOOLEAN, StepDrive_YN BOOLEAN);

INSERT INTO DriveModels_CANopen VALUES
	('E', 1, NULL, 2.2, 4, '1,2,3,4', 'DL86T.eds', '', 2, 0, 0, '1,2', 'DL86T-C', 0, 'DL86T', 'ST', 'AL86', 0, 1),
	('E', 2, 1, 6.0, 4, '0,1,2,3', 'DL110H.eds', 'DL110H_2.eds', 3, 1, 100, '1,2,3', 'DL110H-C', 1, 'DL110H', 'ST', 'AL110', 1, 0),
	('E', 3, 2, 6.0, 4, '1,2,3,4', 'DL110S.eds', '', 3, 1, 100, '1,2,3', 'DL110S-C', 0, 'DL110S', 'ST', 'AL110', 1, 0),
	('E', 4, NULL, 5.0, 4, '1,2,3,4', 'CPD.eds', '', 2, 0, 0, '1,2', 'CPD-Q5', 0, 'CPD', 'ST', 'ALCPD', 0, 0),
	('E', 5, 3, 2.2, 4, '1,2', 'DL86T.eds', '', 2, 0, 0, '1,2', 'DL86T-C2', 0, 'DL86T', 'ST', 'AL86', 0, 1);

CREATE TABLE StatusAndAlarmCode (
	Type_CD TEXT, Bit_NR INTEGER, Name_TX TEXT, IsFault_YN BOOLEAN, SupportCANopen_YN BOOLEAN,
	IsAlarm_YN BOOLEAN, IsStatus_YN BOOLEAN);

INSERT INTO StatusAndAlarmCode VALUES
	('ST', 0, 'Enabled', 0, 1, 0, 1), ('ST', 1, 'Sampling', 0, 1, 0, 1),
	('ST', 2, 'Fault', 1, 1, 0, 1), ('ST', 3, 'In position', 0, 1, 0, 1),
	('ST', 4, 'Moving', 0, 1, 0, 1), ('ST', 5, 'Jogging', 0, 1, 0, 1),
	('ST', 6, 'Stopping', 0, 1, 0, 1), ('ST', 7, 'Waiting', 0, 1, 0, 1),
	('ST', 8, 'Saving', 0, 1, 0, 1), ('ST', 9, 'Alarm', 1, 1, 0, 1),
	('ST', 10, 'Homing', 0, 1, 0, 1), ('ST', 11, 'Delay', 0, 1, 0, 1),
	('ST', 12, 'Wizard', 0, 1, 0, 1), ('ST', 13, 'Encoder check', 0, 1, 0, 1),
	('ST', 14, 'Program', 0, 1, 0, 1), ('ST', 15, 'Starting', 0, 1, 0, 1),
	('ST', 16, 'Serial only', 0, 0, 0, 1),
	('AL86', 0, 'Position limit', 1, 1, 1, 0), ('AL86', 1, 'CCW limit', 0, 1, 1, 0),
	('AL86', 2, 'CW limit', 0, 1, 1, 0), ('AL86', 3, 'Over temperature', 1, 1, 1, 0),
	('AL86', 4, 'Internal voltage', 1, 1, 1, 0), ('AL86', 5, 'Over voltage', 1, 1, 1, 0),
	('AL86', 6, 'Under voltage', 1, 1, 1, 0), ('AL86', 7, 'Over current', 1, 1, 1, 0),
	('AL86', 8, 'Encoder fault', 1, 1, 1, 0), ('AL86', 9, 'Motor disconnected', 1, 1, 1, 0),
	('AL86', 10, 'Communication error', 0, 1, 1, 0), ('AL86', 11, 'Flash error', 1, 1, 1, 0),
	('AL86', 12, 'No move', 0, 1, 1, 0), ('AL86', 13, 'Current foldback', 0, 1, 1, 0),
	('AL86', 14, 'Empty segment', 0, 1, 1, 0), ('AL86', 15, 'Safe torque off', 1, 1, 1, 0),
	('AL86', 16, 'Serial only', 0, 0, 1, 0);
INSERT INTO StatusAndAlarmCode SELECT 'AL110', Bit_NR, Name_TX, IsFault_YN, SupportCANopen_YN, IsAlarm_YN, IsStatus_YN
	FROM StatusAndAlarmCode WHERE Type_CD = 'AL86';
INSERT INTO StatusAndAlarmCode SELECT 'ALCPD', Bit_NR, Name_TX, IsFault_YN, SupportCANopen_YN, IsAlarm_YN, IsStatus_YN
	FROM StatusAndAlarmCode WHERE Type_CD = 'AL86';

CREATE VIEW V_StatusAndAlarmCode AS SELECT * FROM StatusAndAlarmCode;
