/*
 * Keeps one reconcile run in memory and moves it to and from the ReconcileRun table and its linked
 * BatchSchedule row. The constructor calls Clear so that the group, subgroup, employee and
 * schedule objects exist before LoadByKey or CreateReconcileRun write into them.
 * CreateReconcileRun counts the accounts the range, group and subgroup cover, and stores nothing
 * when there are none. Otherwise it inserts the schedule and then the run in one transaction,
 * linking them through the new schedule row ID. LoadSystemExceptions pages by the run key and
 * LoadBatchManagerLog by the schedule key, so each needs a run that was loaded or created first.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Xml.Linq;

using Welririx.Core;
using Welririx.Core.BatchProcessing;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Security;
using Welririx.Billing.BillingCommon;

namespace Welririx.Billing
{
	/// <summary>
	/// A reconcile run of the ReconcileRun table: the account range, group and subgroup it covers,
	/// who started it and when, its progress, and the BatchSchedule row that runs it.
	/// </summary>
	public class ReconcileRun : BusinessComponent, IReconcileRun
	{
		/// <summary>
		/// Clear names each fresh schedule with this; CreateReconcileRun replaces it when the task
		/// info has a TaskName entry.
		/// </summary>
		private const string m_TASKNAME = "ReconcileRun";

		private int m_iReconcileRunKey;
		private string m_strFromAccountNumber;
		private string m_strToAccountNumber;
		private AccountGroup m_objAccountGroup;
		private SubGroup m_objAccountSubGroup;
		private Employee m_objInitiatedBy;
		private DateTime m_dtInitiatedDateTime;
		private DateTime m_dtCompletedDateTime;
		private int m_iTotalNumberOfAccounts;
		private int m_iAccountsReconciled;
		private BatchSchedule m_objSchedule;

		/// <summary>
		/// Constructor: the run starts cleared.
		/// </summary>
		public ReconcileRun()
		{
			// Without this, LoadByKey would throw on m_objAccountGroup.Code and
			// m_objSchedule.Task, which only Clear creates.
			Clear();
		}

		public int ReconcileRunKey
		{
			get { return m_iReconcileRunKey; }
			set { m_iReconcileRunKey = value; }
		}

		public string FromAccountNumber
		{
			get { return m_strFromAccountNumber; }
			set { m_strFromAccountNumber = value; }
		}

		public string ToAccountNumber
		{
			get { return m_strToAccountNumber; }
			set { m_strToAccountNumber = value; }
		}

		/// <summary>
		/// The group; it works for the same User as the run.
		/// </summary>
		public IAccountGroup AccountGroup
		{
			get
			{
				// Clear creates the group with new, so it has no User of its own; it gets the
				// run's User on each read.
				m_objAccountGroup.User = User;
				return m_objAccountGroup;
			}
		}

		/// <summary>
		/// The subgroup; it works for the same User as the run.
		/// </summary>
		public ISubGroup AccountSubGroup
		{
			get
			{
				m_objAccountSubGroup.User = User;
				return m_objAccountSubGroup;
			}
		}

		public Employee InitiatedBy
		{
			get { return m_objInitiatedBy; }
		}

		public DateTime InitiatedDateTime
		{
			get { return m_dtInitiatedDateTime; }
			set { m_dtInitiatedDateTime = value; }
		}

		public DateTime CompletedDateTime
		{
			get { return m_dtCompletedDateTime; }
		}

		public int TotalNumberOfAccounts
		{
			get { return m_iTotalNumberOfAccounts; }
		}

		public int AccountsReconciled
		{
			get { return m_iAccountsReconciled; }
		}

		public BatchSchedule Schedule
		{
			get { return m_objSchedule; }
		}

		/// <summary>
		/// Loads the run ReconcileRunKey and its schedule; no such run gives Result.NoDataFound.
		/// </summary>
		public Result LoadByKey()
		{
			Result objResult = Result.Success;

			// The LEFT JOIN lets a run load even when no BatchSchedule row matches; its schedule
			// columns then come back null.
			DataTable l_dtRun = ProductDatabase.Query(
				"SELECT r.FromAccountNumber, r.ToAccountNumber, r.GroupCode, r.SubGroupCode, r.InitiatedBy, r.InitiatedByName, " +
				"r.InitiatedDateTime, r.CompletedDateTime, r.TotalNumberOfAccounts, r.AccountsReconciled, r.ScheduleKey, s.TaskName, " +
				"s.ScheduleStatus, s.TaskStatus, s.LastInvocationStatus, s.StartingDate " +
				"FROM ReconcileRun r LEFT JOIN BatchSchedule s ON s.ScheduleKey = r.ScheduleKey WHERE r.ReconcileRunKey = @p0",
				m_iReconcileRunKey);

			if (l_dtRun.Rows.Count > 0)
			{
				DataRow l_drRun = l_dtRun.Rows[0];
				m_strFromAccountNumber = Converter.CastToString(l_drRun["FromAccountNumber"]);
				m_strToAccountNumber = Converter.CastToString(l_drRun["ToAccountNumber"]);
				// Only the codes are set here; a caller reads the descriptions through
				// AccountGroup.LoadByKey and AccountSubGroup.LoadByKey.
				m_objAccountGroup.Code = Converter.CastToString(l_drRun["GroupCode"]);
				m_objAccountSubGroup.Code = Converter.CastToString(l_drRun["SubGroupCode"]);
				m_objInitiatedBy = new Employee { EmployeeID = Converter.CastToString(l_drRun["InitiatedBy"]), Name = Converter.CastToString(l_drRun["InitiatedByName"]) };
				m_dtInitiatedDateTime = Converter.CastToDateTime(l_drRun["InitiatedDateTime"]);
				m_dtCompletedDateTime = Converter.CastToDateTime(l_drRun["CompletedDateTime"]);
				m_iTotalNumberOfAccounts = Converter.CastToInt(l_drRun["TotalNumberOfAccounts"]);
				m_iAccountsReconciled = Converter.CastToInt(l_drRun["AccountsReconciled"]);
				// These overwrite the schedule Clear built, including its default task name.
				m_objSchedule.ScheduleKey = Converter.CastToInt(l_drRun["ScheduleKey"]);
				m_objSchedule.Task.TaskName = Converter.CastToString(l_drRun["TaskName"]);
				m_objSchedule.ScheduleStatus = Converter.CastToString(l_drRun["ScheduleStatus"]);
				m_objSchedule.TaskStatus = Converter.CastToString(l_drRun["TaskStatus"]);
				m_objSchedule.LastInvocationStatus = Converter.CastToString(l_drRun["LastInvocationStatus"]);
				m_objSchedule.TimeSchedule.StartingDate = Converter.CastToDateTime(l_drRun["StartingDate"]);
			}
			else
			{
				// Fields are not reset here, so they keep whatever values they held before the
				// call.
				objResult += Result.NoDataFound;
			}

			return objResult;
		}

		/// <summary>
		/// Puts every field back to its default, with a fresh schedule for the ReconcileRun task.
		/// </summary>
		public Result Clear()
		{
			Result objResult = Result.Success;

			m_iReconcileRunKey = NullDefault.IntDefault;
			m_strFromAccountNumber = NullDefault.StringDefault;
			m_strToAccountNumber = NullDefault.StringDefault;
			m_objAccountGroup = new AccountGroup();
			m_objAccountSubGroup = new SubGroup();
			m_objInitiatedBy = new Employee { EmployeeID = NullDefault.StringDefault, Name = NullDefault.StringDefault };
			m_dtInitiatedDateTime = NullDefault.DateTimeDefault;
			m_dtCompletedDateTime = NullDefault.DateTimeDefault;
			m_iTotalNumberOfAccounts = NullDefault.IntDefault;
			m_iAccountsReconciled = NullDefault.IntDefault;
			// A new BatchSchedule starts disabled, so CreateReconcileRun treats the run as
			// scheduled only when a caller has set Schedule.ScheduleStatus to enabled.
			m_objSchedule = new BatchSchedule();
			m_objSchedule.Task.TaskName = m_TASKNAME;

			return objResult;
		}

		/// <summary>
		/// Stores the run and its schedule when it covers any account. p_bSuccess tells a stored run
		/// (p_strRunId "SuccessfullyScheduled" for a run through the schedule, else its key) from
		/// one that covers no account (p_strRunId "NOAccountsFound", nothing stored).
		/// </summary>
		public Result CreateReconcileRun(Hashtable p_htScheduledTaskInfo, ref string p_strRunId, ref bool p_bSuccess)
		{
			Result objResult = Result.Success;

			// Read once so that the count and the insert use the same codes.
			string l_strGroupCode = m_objAccountGroup.Code;
			string l_strSubGroupCode = m_objAccountSubGroup.Code;
			// An empty limit leaves that side of the range, the group or the subgroup open.
			int l_iAccounts = Converter.CastToInt(ProductDatabase.Query(
				"SELECT COUNT(*) FROM Account WHERE (COALESCE(@p0, '') = '' OR Number >= @p0) AND (COALESCE(@p1, '') = '' OR Number <= @p1) " +
				"AND (COALESCE(@p2, '') = '' OR GroupCode = @p2) AND (COALESCE(@p3, '') = '' OR SubGroupCode = @p3)",
				m_strFromAccountNumber, m_strToAccountNumber, l_strGroupCode, l_strSubGroupCode).Rows[0][0]);

			// This still returns Success, so callers must test p_bSuccess to tell that nothing was
			// stored.
			if (l_iAccounts == 0)
			{
				p_bSuccess = false;
				p_strRunId = "NOAccountsFound";
				return objResult;
			}

			bool l_bScheduled = m_objSchedule.ScheduleStatus == BatchScheduleStatus.c_SCHEDULE_ENABLED;
			if (l_bScheduled)
			{
				DateTime l_dtNow = DateTime.Now;
				// This truncates to whole seconds: 12:00:05.734 loses its 7,340,000 leftover ticks
				// and becomes 12:00:05. An unscheduled run keeps the InitiatedDateTime the caller
				// set.
				m_dtInitiatedDateTime = l_dtNow.AddTicks(-(l_dtNow.Ticks % TimeSpan.TicksPerSecond));
			}
			if (p_htScheduledTaskInfo.ContainsKey("TaskName"))
			{
				m_objSchedule.Task.TaskName = Converter.CastToString(p_htScheduledTaskInfo["TaskName"]);
			}
			// This needs User and its Employee to be set, as ComponentFactory does; the stored
			// initiator is the acting user, not the old InitiatedBy.
			Employee l_objInitiatedBy = new Employee { EmployeeID = User.Employee.EmployeeID, Name = User.Employee.Name };

			// If either insert throws, the transaction is disposed without Commit, and the fields
			// below stay unchanged.
			using (IDbConnection l_objConnection = ProductDatabase.Open())
			using (IDbTransaction l_objTransaction = l_objConnection.BeginTransaction())
			{
				ProductDatabase.Execute(l_objConnection,
					"INSERT INTO BatchSchedule (TaskName, ScheduleStatus, TaskStatus, LastInvocationStatus, StartingDate) VALUES (@p0, @p1, @p2, @p3, @p4)",
					m_objSchedule.Task.TaskName, m_objSchedule.ScheduleStatus, BatchTaskStatus.c_PENDING, NullDefault.StringDefault, m_dtInitiatedDateTime);
				// last_insert_rowid is per connection, so it must run on this connection right
				// after the BatchSchedule insert; its value links the run row to its schedule.
				int l_iScheduleKey = Converter.CastToInt(LastInsertRowID(l_objConnection));
				ProductDatabase.Execute(l_objConnection,
					"INSERT INTO ReconcileRun (FromAccountNumber, ToAccountNumber, GroupCode, SubGroupCode, InitiatedBy, InitiatedByName, " +
					"InitiatedDateTime, TotalNumberOfAccounts, AccountsReconciled, ScheduleKey) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
					m_strFromAccountNumber, m_strToAccountNumber, l_strGroupCode, l_strSubGroupCode, l_objInitiatedBy.EmployeeID, l_objInitiatedBy.Name,
					m_dtInitiatedDateTime, l_iAccounts, 0, l_iScheduleKey);
				// The second read, after the ReconcileRun insert, gives the run's own key.
				m_iReconcileRunKey = Converter.CastToInt(LastInsertRowID(l_objConnection));
				l_objTransaction.Commit();

				// The key is copied only once Commit has succeeded, so a failed insert never
				// leaves a key for a row that does not exist.
				m_objSchedule.ScheduleKey = l_iScheduleKey;
			}

			m_objSchedule.TaskStatus = BatchTaskStatus.c_PENDING;
			m_objSchedule.TimeSchedule.StartingDate = m_dtInitiatedDateTime;
			m_objInitiatedBy = l_objInitiatedBy;
			m_iTotalNumberOfAccounts = l_iAccounts;

			p_bSuccess = true;
			// For an unscheduled run with key 42 this gives "42"; a scheduled run gives the
			// marker, and its key is still available in ReconcileRunKey.
			p_strRunId = l_bScheduled ? "SuccessfullyScheduled" : Converter.CastToString(m_iReconcileRunKey);

			return objResult;
		}

		/// <summary>
		/// Adds to p_htConfigInfo each child of the node p_strNodeName of the batch settings file,
		/// by name.
		/// </summary>
		public Result GetBillingBatchManagerConfigInfo(string p_strNodeName, ref Hashtable p_htConfigInfo)
		{
			Result objResult = Result.Success;

			// The file is reloaded on every call. Its path comes from the BatchSettings app
			// setting, and the first element with this name is used, whatever its depth.
			XElement l_objNode = XDocument.Load(ProductDatabase.SitePath(ConfigurationManager.AppSettings["BatchSettings"]))
				.Root.Descendants(p_strNodeName).FirstOrDefault();
			if (l_objNode != null)
			{
				foreach (XElement l_objSetting in l_objNode.Elements())
				{
					// The indexer overwrites existing keys, so when two children share a name the
					// last one wins; values are stored as text.
					p_htConfigInfo[l_objSetting.Name.LocalName] = l_objSetting.Value;
				}
			}
			else
			{
				// When the node is missing, p_htConfigInfo is left untouched and the Result
				// carries the error.
				objResult += new Result(this, 0, ResultSeverity.Error,
					"Node " + p_strNodeName + " not found in the batch settings file in GetBillingBatchManagerConfigInfo().");
			}

			return objResult;
		}

		/// <summary>
		/// The run's completion time, and the minutes from its initiation to its completion.
		/// </summary>
		public Result GetTotalTimeElapsed(ref DateTime p_dtEndTime, ref double p_dblDuration)
		{
			Result objResult = Result.Success;

			p_dtEndTime = m_dtCompletedDateTime;
			// This reads no database and uses the fields as loaded: an initiation at 10:00:00 and
			// a completion at 10:45:30 give 45.5.
			p_dblDuration = (m_dtCompletedDateTime - m_dtInitiatedDateTime).TotalMinutes;

			return objResult;
		}

		public FreeFormPager LoadSystemExceptions()
		{
			// The enum's ToString gives the ProcessType text "RECONCILE" that the query matches.
			return ProcessLog.GetSystemExceptions(m_iReconcileRunKey, UserExceptionProcessType.RECONCILE);
		}

		/// <summary>
		/// The batch log of the run's schedule, a page at a time.
		/// </summary>
		public FreeFormPager LoadBatchManagerLog()
		{
			FreeFormPager objPager = new FreeFormPager();
			objPager.Sql = "SELECT LogDateTime, Message FROM BatchLog WHERE ScheduleKey = @p0";
			// The key is taken when this is called, and it is 0 on a cleared run, so load or
			// create the run first.
			objPager.Values = new object[] { m_objSchedule.ScheduleKey };
			return objPager;
		}

		/// <summary>
		/// This uses SQLite's last_insert_rowid and must run on the connection that did the insert.
		/// </summary>
		private static object LastInsertRowID(IDbConnection p_objConnection)
		{
			using (IDbCommand l_objCommand = ProductDatabase.CreateCommand(p_objConnection, "SELECT last_insert_rowid()"))
			{
				return l_objCommand.ExecuteScalar();
			}
		}
	}
}
