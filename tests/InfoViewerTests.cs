/*
 * Opens the run info viewer on seeded schedules, runs, exceptions, reconciled accounts and log
 * rows, and checks each tab, paging, sorting, moving between runs and refresh. The inserted runs
 * get keys 2, 3 and 4 on schedules 1, 2 and 3. Exceptions and accounts point at run keys while log
 * rows point at schedule keys, so each view should list only its own run's rows. Data takes
 * steps[0] to steps[4], and the open line with its key is steps[5].
 */
using Xunit;

namespace Welririx.Billing.Tests
{
	/// <summary>
	/// The info viewer of a run: opening it, its four tabs, next and previous, refresh.
	/// </summary>
	public class InfoViewerTests
	{
		/// <summary>Run 2 finished with two exceptions and twelve reconciled accounts; run 3 is scheduled for 2099; run 4 runs today.</summary>
		private const string Data =
			"sql \"INSERT INTO BatchSchedule (TaskStatus, LastInvocationStatus, StartingDate) VALUES ('COMPLETE', 'SUCCESSFUL', '2026-01-05 10:00:00'), ('PENDING', '', '2099-01-01 09:00:00'), ('RUNNING', '', datetime('now', 'localtime'))\"\n" +
			"sql \"INSERT INTO ReconcileRun (FromAccountNumber, InitiatedByName, InitiatedDateTime, CompletedDateTime, TotalNumberOfAccounts, AccountsReconciled, ScheduleKey) VALUES " +
			"('A001', 'Ann', '2026-01-05 10:00:00', '2026-01-05 12:05:30', 12, 12, 1), ('A005', 'Bob', '2099-01-01 09:00:00', NULL, 1, 0, 2), ('A007', 'Cy', datetime('now', 'localtime'), NULL, 120, 1, 3)\"\n" +
			"sql \"INSERT INTO SystemException (ProcessType, ProcessKey, AccountNumber, Message) VALUES ('RECONCILE', 2, 'A001', 'Balance differs'), ('RECONCILE', 2, 'A002', 'Account closed'), ('RECONCILE', 3, 'A005', 'Other run')\"\n" +
			"sql \"WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 12) INSERT INTO ReconciledAccount (ReconcileRunKey, AccountNumber, Balance) SELECT 2, printf('A%03d', i), i FROM n\"\n" +
			"sql \"INSERT INTO BatchLog (ScheduleKey, LogDateTime, Message) VALUES (1, '2026-01-05 10:00:00', 'Task queued.'), (2, '2026-01-06 10:00:00', 'Other schedule.')\"\n";

		/// <summary>
		/// Ends with a space and no newline, so each test puts the run key on the same open line,
		/// which makes that line steps[5].
		/// </summary>
		private const string Open = Data + "open Welririx.Billing.ReconcileAccountRunInfoviewerApplet ";

		/// <summary>
		/// The script generates a run for the one account, marks its schedule successful and
		/// refreshes to the summary, whose Button2 opens the viewer as a window at steps[5] on the
		/// new run, key 2. Opening the viewer directly with key 1 fails at steps[6] and leaves no
		/// screen.
		/// </summary>
		[Fact]
		public void OpensFromTheSummaryForItsRunAndRefusesKeyOne()
		{
			string[] steps = HostScript.Steps("sql \"INSERT INTO Account (Number) VALUES ('A001')\"\nopen Welririx.Billing.ReconcileAccountApplet\nOnClickGenerate @btnGenerate\n"
				+ "sql \"UPDATE BatchSchedule SET LastInvocationStatus = 'SUCCESSFUL'\"\nOnClickRefresh @btnRefresh\nOnClickReconcileRunInfoviewer @Button2\n"
				+ "open Welririx.Billing.ReconcileAccountRunInfoviewerApplet 1\n");

			Assert.Contains("ReconcileAccountRunInfoviewerApplet window ~/ReconcileAccountRunInfoviewerPage.aspx", steps[5]);
			Assert.Contains("lblReconcileRunKey = \"2\"", steps[5]);
			Assert.Contains("result: Error 1 (ReconcileAccountRunInfoviewerApplet): Invalid ReconcileRunKey in InitView().", steps[6]);
			Assert.Contains("screen: none", steps[6]);
		}

		/// <summary>
		/// Run 2 ran from 10:00:00 to 12:05:30, so 2 hours 5 minutes 30 seconds. Its COMPLETE and
		/// SUCCESSFUL schedule gives the completion label, 12 of 12 accounts gives both counts, and
		/// the two RECONCILE exceptions with ProcessKey 2 give the exception count.
		/// </summary>
		[Fact]
		public void StatusTabOfAFinishedRun()
		{
			string[] steps = HostScript.Steps(Open + "2\nOnClickStatusTab @tpReconcileRun tabStatus\n");

			Assert.Contains("lblScheduled = \"Started on 01/05/2026 at 10:00 by Ann.&nbsp;", steps[6]);
			Assert.Contains("Elapsed time: 2 hours 5 minutes 30 seconds.\"", steps[6]);
			Assert.Contains("lblCompletionTime = \"Completed on 01/05/2026 at 12:05.\"", steps[6]);
			Assert.Contains("lblAccountReconciled = \"12 accounts were reconciled.\"", steps[6]);
			Assert.Contains("lblAccountEvaluated = \"12 accounts were evaluated.\"", steps[6]);
			Assert.Contains("lblReconcileExceptions = \"2 system exceptions occurred", steps[6]);
			Assert.Contains("ebFromAccountNumber = \"A001\" (disabled)", steps[6]);
		}

		/// <summary>
		/// Run 3, scheduled for 2099 with total 1 and none reconciled, checks the singular and zero
		/// wording, and its one exception is the row with ProcessKey 3. next 4 at steps[7] moves to
		/// the run started now, which shows the progress gauge instead of the count labels.
		/// </summary>
		[Fact]
		public void StatusTabOfAScheduledRunAndOfARunRunningToday()
		{
			string[] steps = HostScript.Steps(Open + "3\nOnClickStatusTab @tpReconcileRun tabStatus\nnext 4\n");

			Assert.Contains("lblScheduled = \"Scheduled to start on 01/01/2099 at 09:00 by Bob.\"", steps[6]);
			Assert.Contains("lblAccountReconciled = \"No accounts were reconciled.\"", steps[6]);
			Assert.Contains("lblAccountEvaluated = \"1 account was evaluated.\"", steps[6]);
			Assert.Contains("lblReconcileExceptions = \"1 system exception occurred", steps[6]);
			Assert.DoesNotContain("lblCompletionTime", steps[6]);
			Assert.Contains("gaBillRunProgress", steps[7]);
			Assert.DoesNotContain("lblAccountReconciled", steps[7]);
		}

		/// <summary>
		/// Only the two exceptions of run 2 are listed; descending by AccountNumber puts A002
		/// first, and ascending brings A001 back to the top.
		/// </summary>
		[Fact]
		public void ExceptionsTabSortsByAColumnBothWays()
		{
			string[] steps = HostScript.Steps(Open + "2\nOnClickExceptionTab @tpReconcileRun tabExceptions\n"
				+ "sort grdSystemExceptions AccountNumber desc\nsort grdSystemExceptions AccountNumber asc\n");

			Assert.Contains("| 1 |  | A001 | Balance differs |\n          | 2 |  | A002 | Account closed |", steps[6]);
			Assert.DoesNotContain("Other run", steps[6]);
			Assert.Contains("| 2 |  | A002 | Account closed |\n          | 1 |  | A001 | Balance differs |", steps[7]);
			Assert.Contains("| 1 |  | A001 | Balance differs |\n          | 2 |  | A002 | Account closed |", steps[8]);
		}

		/// <summary>
		/// Run 2's twelve accounts at ten per page (A010 closes page 1) give two pages, with A011
		/// and A012 on page 2.
		/// </summary>
		[Fact]
		public void AccountsTabPages()
		{
			string[] steps = HostScript.Steps(Open + "2\nOnClickAccountsTab @tpReconcileRun tabAccounts\npage grdReconciledAccounts 2\n");

			Assert.Contains("page 1 of 2, 12 rows", steps[6]);
			Assert.Contains("| A010 |  | 10 |", steps[6]);
			Assert.DoesNotContain("| A011 |", steps[6]);
			Assert.Contains("page 2 of 2, 12 rows", steps[7]);
			Assert.Contains("| A011 |  | 11 |\n          | A012 |  | 12 |\n", steps[7]);
		}

		/// <summary>
		/// Run 2 is on schedule 1, so only schedule 1's log row shows, not schedule 2's.
		/// </summary>
		[Fact]
		public void BatchLogTabShowsTheRunsScheduleLog()
		{
			string[] steps = HostScript.Steps(Open + "2\nOnClickBatchLogTab @tpReconcileRun tabLogs\n");

			Assert.Contains("| 2026-01-05 10:00:00 | Task queued. |", steps[6]);
			Assert.DoesNotContain("Other schedule.", steps[6]);
		}

		/// <summary>
		/// With the log tab chosen last, next 3 at steps[7] redraws it for run 3, whose schedule 2
		/// has the other log row, and previous 2 at steps[8] brings back run 2's row.
		/// </summary>
		[Fact]
		public void NextAndPreviousRedrawTheLastTabForTheOtherRun()
		{
			string[] steps = HostScript.Steps(Open + "2\nOnClickBatchLogTab @tpReconcileRun tabLogs\nnext 3\nprevious 2\n");

			Assert.Contains("lblReconcileRunKey = \"3\"", steps[7]);
			Assert.Contains("| 2026-01-06 10:00:00 | Other schedule. |", steps[7]);
			Assert.Contains("lblReconcileRunKey = \"2\"", steps[8]);
			Assert.Contains("| 2026-01-05 10:00:00 | Task queued. |", steps[8]);
		}

		/// <summary>
		/// Run 4 is on schedule 3, and 37 of 120 reconciled is 30.8 percent, shown as 31 % at
		/// steps[8]. Marking schedule 3 successful makes the refresh at steps[10] redraw the status
		/// as started, and ERROR makes the refresh at steps[12] return error number 3.
		/// </summary>
		[Fact]
		public void RefreshShowsCountsRedrawsAFinishedRunAndReportsAnError()
		{
			string[] steps = HostScript.Steps(Open + "4\nOnClickStatusTab @tpReconcileRun tabStatus\n"
				+ "sql \"UPDATE ReconcileRun SET AccountsReconciled = 37 WHERE ReconcileRunKey = 4\"\nOnClickRefresh @btnRefresh\n"
				+ "sql \"UPDATE BatchSchedule SET LastInvocationStatus = 'SUCCESSFUL' WHERE ScheduleKey = 3\"\nOnClickRefresh @btnRefresh\n"
				+ "sql \"UPDATE BatchSchedule SET LastInvocationStatus = 'ERROR' WHERE ScheduleKey = 3\"\nOnClickRefresh @btnRefresh\n");

			Assert.Contains("lblReconciledAccount = \"37\"", steps[8]);
			Assert.Contains("lblTotalAccountToReconcile = \"120\"", steps[8]);
			Assert.Contains("lblPercentProgress = \"31 %\"", steps[8]);
			Assert.Contains("lblScheduled = \"Started on", steps[10]);
			Assert.Contains("result: Error 3 (ReconcileAccountRunInfoviewerApplet): Error occurred in Reconcile Run process.", steps[12]);
		}
	}
}
