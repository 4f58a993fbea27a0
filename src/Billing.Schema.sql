-- Billing database (SQLite) for the Reconcile Account Run screens. Dates are 'yyyy-MM-dd HH:mm:ss'.
CREATE TABLE AccountGroup (Code TEXT PRIMARY KEY, Description TEXT);
CREATE TABLE SubGroup (Code TEXT PRIMARY KEY, Description TEXT);
CREATE TABLE Account (
    AccountKey INTEGER PRIMARY KEY,
    Number TEXT NOT NULL UNIQUE,
    Name TEXT,
    GroupCode TEXT REFERENCES AccountGroup (Code),
    SubGroupCode TEXT REFERENCES SubGroup (Code));
CREATE TABLE BatchSchedule (
    ScheduleKey INTEGER PRIMARY KEY AUTOINCREMENT,
    TaskName TEXT,
    ScheduleStatus TEXT,
    TaskStatus TEXT,
    LastInvocationStatus TEXT,
    StartingDate TEXT);
CREATE TABLE BatchLog (
    BatchLogKey INTEGER PRIMARY KEY AUTOINCREMENT,
    ScheduleKey INTEGER REFERENCES BatchSchedule (ScheduleKey),
    LogDateTime TEXT,
    Message TEXT);
CREATE TABLE ReconcileRun (
    ReconcileRunKey INTEGER PRIMARY KEY AUTOINCREMENT,
    FromAccountNumber TEXT,
    ToAccountNumber TEXT,
    GroupCode TEXT,
    SubGroupCode TEXT,
    InitiatedBy TEXT,
    InitiatedByName TEXT,
    InitiatedDateTime TEXT,
    CompletedDateTime TEXT,
    TotalNumberOfAccounts INTEGER NOT NULL DEFAULT 0,
    AccountsReconciled INTEGER NOT NULL DEFAULT 0,
    ScheduleKey INTEGER REFERENCES BatchSchedule (ScheduleKey));
CREATE TABLE ReconciledAccount (
    ReconcileRunKey INTEGER REFERENCES ReconcileRun (ReconcileRunKey),
    AccountNumber TEXT,
    ReconciledDateTime TEXT,
    Balance REAL);
CREATE TABLE SystemException (
    SystemExceptionKey INTEGER PRIMARY KEY AUTOINCREMENT,
    ProcessType TEXT,
    ProcessKey INTEGER,
    ExceptionDateTime TEXT,
    AccountNumber TEXT,
    Message TEXT);
-- Run key 1 is reserved (task conditions use it): created runs start at 2.
INSERT INTO ReconcileRun (ReconcileRunKey) VALUES (1);
