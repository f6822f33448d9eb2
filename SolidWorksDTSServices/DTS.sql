-- The coordinator database (DTS.db). The build makes DTS.db from this file; the coordinator and
-- the coordinator node copy it to DTSSettings.DatabaseLocation when it is missing.

-- Every batch and atom. Id is the task's InternalId, HostId the host's Id (unique per creator),
-- BatchId 0 for a batch or the batch's Id for an atom. Status is a TaskState value. Data holds
-- the task as data-contract XML. Modified is the tick count of the last change (the monitor's
-- cursor). Delivered is 1 once the task's execution or completion report reached its initiator.
CREATE TABLE Tasks (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    BatchId INTEGER NOT NULL DEFAULT 0,
    HostId INTEGER NOT NULL,
    CreatorMachine TEXT COLLATE NOCASE,
    CreatorUser TEXT COLLATE NOCASE,
    Status INTEGER NOT NULL,
    Modified INTEGER NOT NULL DEFAULT 0,
    Delivered INTEGER NOT NULL DEFAULT 0,
    Data TEXT NOT NULL
);
CREATE INDEX TasksBatch ON Tasks(BatchId, Status);
CREATE INDEX TasksHost ON Tasks(HostId);

-- A batch's start time (tick count) and whether it waits for the batches queued before it.
CREATE TABLE TaskBatches (
    TaskId INTEGER PRIMARY KEY,
    Scheduled INTEGER NOT NULL,
    AfterPrevious INTEGER NOT NULL
);

-- The atoms of each batch.
CREATE TABLE TaskAtoms (
    TaskId INTEGER PRIMARY KEY,
    BatchId INTEGER NOT NULL
);

-- An atom's last execution report, as data-contract XML.
CREATE TABLE TaskResults (
    TaskId INTEGER PRIMARY KEY,
    Report TEXT NOT NULL
);

-- Per-task logs and references; RemoveTasks clears them with their tasks.
CREATE TABLE TaskLogs (
    TaskId INTEGER NOT NULL,
    Log TEXT
);
CREATE TABLE TaskReferences (
    TaskId INTEGER NOT NULL,
    Path TEXT
);
