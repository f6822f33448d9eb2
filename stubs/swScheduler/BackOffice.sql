-- Stand-in for the task-scheduler host program's back-office database: the tables and
-- columns that DatabaseManager's queries read and write. swScheduler runs this when the file is missing.
CREATE TABLE TaskListTable (TaskID INTEGER PRIMARY KEY, TaskFileID INTEGER NOT NULL, Status INTEGER, ComputerName TEXT, ActStartTime TEXT, FinishTime TEXT);
CREATE TABLE TaskLogTable (TaskID INTEGER, TaskLogNumber INTEGER, TaskLogTypeID INTEGER, TaskLog TEXT);
CREATE TABLE TaskResultTable (TaskID INTEGER, FileID INTEGER, ConfigurationName TEXT, DrawingSheetName TEXT, FeatureCount INTEGER, FailedFeatureList TEXT, MassProperty1 REAL, MassProperty2 REAL, MassProperty3 REAL, MassProperty4 REAL, MassProperty5 REAL, MassProperty6 REAL, MassProperty7 REAL, MassProperty8 REAL, MassProperty9 REAL, MassProperty10 REAL, MassProperty11 REAL, MassProperty12 REAL, EdgeCount INTEGER, DrwSheetBMPPathName TEXT);
CREATE TABLE RegistryTable (RegistryId INTEGER PRIMARY KEY, WorkingDir TEXT, StartupMode INTEGER);
INSERT INTO RegistryTable (RegistryId) VALUES (1);
