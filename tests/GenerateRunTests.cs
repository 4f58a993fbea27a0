/*
 * Runs create screen scripts on a database seeded with two groups, one subgroup and four accounts.
 * They check field validation, the three ways Generate can go (scheduled, today, later), bad or
 * empty input, and Refresh following a run to its summary. Data fills steps[0] to steps[3], with
 * the open as steps[3], so the first line a test adds is steps[4]. A new run reads back as key 2
 * and an untouched ReconcileRun counts 1 row, so each database starts with one run of its own.
 */
using System;
using Xunit;

namespace Welririx.Billing.Tests
{
	/// <summary>
	/// The create screen checking its input, generating a run and following it, on the Billing
	/// components and database; the batch server's part is played by writing the run's rows.
	/// </summary>
	public class GenerateRunTests
	{
		/// <summary>
		/// Only A001 and A002 sit in both G1 and S1; A003 has no subgroup and A004 is in G2, which
		/// the run totals below rely on.
		/// </summary>
		public const string Data =
			"sql \"INSERT INTO AccountGroup (Code) VALUES ('G1'), ('G2')\"\n" +
			"sql \"INSERT INTO SubGroup (Code) VALUES ('S1')\"\n" +
			"sql \"INSERT INTO Account (Number, GroupCode, SubGroupCode) VALUES ('A001', 'G1', 'S1'), ('A002', 'G1', 'S1'), ('A003', 'G1', NULL), ('A004', 'G2', 'S1')\"\n" +
			"open Welririx.Billing.ReconcileAccountApplet\n";

		/// <summary>
		/// Adds five lines, steps[4] to steps[8], with Generate at steps[8] and the processing
		/// method left as the screen opened it.
		/// </summary>
		private const string Scheduled = Data + "set ebFromAccountNumber A001\nset ebToAccountNumber A003\nset ebGroup G1\nset ebSubgroup S1\nOnClickGenerate @btnGenerate\n";

		/// <summary>
		/// Switches to processing method 1 and types p_Date as yyyy-MM-dd HH:mm, so Generate is
		/// steps[7] and the first line a caller appends is steps[8].
		/// </summary>
		private static string AtDate(DateTime p_Date)
		{
			return Data + "set rbProcessingMethod 1\nOnProcessingMethodChange @rbProcessingMethod\n"
				+ "set ebReconcileRunStartDateTime \"" + p_Date.ToString("yyyy-MM-dd HH:mm") + "\"\nOnClickGenerate @btnGenerate\n";
		}

		/// <summary>
		/// A999 is in no Account row and is marked at its change event, steps[5]; A002 exists, so
		/// the event at steps[7] prints no validation.
		/// </summary>
		[Fact]
		public void AccountNumberCheckMarksOnlyAnUnknownNumber()
		{
			string[] steps = HostScript.Steps(Data
				+ "set ebToAccountNumber A999\nOnChangeAccountNumber @ebToAccountNumber\n"
				+ "set ebToAccountNumber A002\nOnChangeAccountNumber @ebToAccountNumber\n");

			Assert.Contains("validation ebToAccountNumber: The account number is not valid.", steps[5]);
			Assert.DoesNotContain("validation", steps[7]);
		}

		/// <summary>
		/// GX and SX match no seeded code and are marked at steps[5] and steps[9]; G1 and S1 exist
		/// and pass at steps[7] and steps[11].
		/// </summary>
		[Fact]
		public void GroupAndSubgroupChecksReadTheRunComponent()
		{
			string[] steps = HostScript.Steps(Data
				+ "set ebGroup GX\nOnChangeGroup @ebGroup\nset ebGroup G1\nOnChangeGroup @ebGroup\n"
				+ "set ebSubgroup SX\nOnChangeSubGroup @ebSubgroup\nset ebSubgroup S1\nOnChangeSubGroup @ebSubgroup\n");

			Assert.Contains("validation ebGroup: The group is not valid.", steps[5]);
			Assert.DoesNotContain("validation", steps[7]);
			Assert.Contains("validation ebSubgroup: The subgroup is not valid.", steps[9]);
			Assert.DoesNotContain("validation", steps[11]);
		}

		/// <summary>
		/// The run row reads key 2, range A001 to A003, G1, S1 and a total of 2, since only A001
		/// and A002 match all four filters. Its last column, InitiatedDateTime = StartingDate, is
		/// an SQLite comparison that prints 1 when the run's start equals its schedule's. One
		/// BatchLog row follows the generate.
		/// </summary>
		[Fact]
		public void GenerateThroughTheScheduleStoresTheRunAndShowsItsProgress()
		{
			string[] steps = HostScript.Steps(Scheduled
				+ "sql \"SELECT r.ReconcileRunKey, FromAccountNumber, ToAccountNumber, GroupCode, SubGroupCode, InitiatedBy, TotalNumberOfAccounts, TaskStatus, InitiatedDateTime = StartingDate FROM ReconcileRun r JOIN BatchSchedule s ON s.ScheduleKey = r.ScheduleKey\"\n"
				+ "sql \"SELECT COUNT(*) FROM BatchLog\"\n");

			Assert.Contains("message box Warning: Reconcile run successfully scheduled to start at " + DateTime.Now.ToShortDateString(), steps[8]);
			Assert.Contains("lblPercentProgress", steps[8]);
			Assert.Contains("ebFromAccountNumber = \"A001\" (disabled)", steps[8]);
			Assert.Contains("btnGenerate [Generate] (disabled)", steps[8]);
			Assert.Contains("| 2 | A001 | A003 | G1 | S1 | E1001 | 2 | PENDING | 1 |", steps[9]);
			Assert.Contains("| 1 |", steps[10]);
		}

		/// <summary>
		/// A start of 23:59 today counts as today: no message box, the progress label shows and the
		/// start box keeps its value but is disabled. With no filters all four accounts count, so
		/// the row reads total 4.
		/// </summary>
		[Fact]
		public void GenerateAtTodaysDateShowsTheProgress()
		{
			string[] steps = HostScript.Steps(AtDate(DateTime.Today.AddHours(23).AddMinutes(59))
				+ "sql \"SELECT ReconcileRunKey, TotalNumberOfAccounts, InitiatedDateTime FROM ReconcileRun WHERE ReconcileRunKey > 1\"\n");

			Assert.DoesNotContain("message box", steps[7]);
			Assert.Contains("lblPercentProgress", steps[7]);
			Assert.Contains("ebReconcileRunStartDateTime = \"" + DateTime.Today.ToString("yyyy-MM-dd") + " 23:59\" (disabled)", steps[7]);
			Assert.Contains("| 2 | 4 | " + DateTime.Today.ToString("yyyy-MM-dd") + " 23:59:00 |", steps[8]);
		}

		/// <summary>
		/// Two days ahead no progress is shown and the from box is empty and enabled, yet Generate
		/// is disabled.
		/// </summary>
		[Fact]
		public void GenerateAtALaterDateOnlyDisablesGenerate()
		{
			string[] steps = HostScript.Steps(AtDate(DateTime.Today.AddDays(2)));

			Assert.DoesNotContain("lblPercentProgress", steps[7]);
			Assert.Contains("ebFromAccountNumber = \"\"\n", steps[7]);
			Assert.Contains("btnGenerate [Generate] (disabled)", steps[7]);
		}

		/// <summary>
		/// Month 13 and day 45 make 2026-13-45 no date, so steps[7] marks the box and leaves
		/// Generate enabled, and the count at steps[8] stays at the one run the database starts
		/// with.
		/// </summary>
		[Fact]
		public void GenerateWithABadStartDateStoresNothing()
		{
			string[] steps = HostScript.Steps(Data + "set rbProcessingMethod 1\nOnProcessingMethodChange @rbProcessingMethod\n"
				+ "set ebReconcileRunStartDateTime 2026-13-45\nOnClickGenerate @btnGenerate\nsql \"SELECT COUNT(*) FROM ReconcileRun\"\n");

			Assert.Contains("validation ebReconcileRunStartDateTime: Not a valid date.", steps[7]);
			Assert.Contains("btnGenerate [Generate]\n", steps[7]);
			Assert.Contains("| 1 |", steps[8]);
		}

		/// <summary>
		/// G2 with S2 matches no account: A004 is G2 but S1, and S2 was never inserted. The message
		/// shows at steps[6], ReconcileRun stays at 1 row and BatchLog at 0.
		/// </summary>
		[Fact]
		public void GenerateForNoAccountsShowsTheMessageAndStoresAndQueuesNothing()
		{
			string[] steps = HostScript.Steps(Data + "set ebGroup G2\nset ebSubgroup S2\nOnClickGenerate @btnGenerate\nsql \"SELECT COUNT(*) FROM ReconcileRun\"\n"
				+ "sql \"SELECT COUNT(*) FROM BatchLog\"\n");

			Assert.Contains("message box Warning: 3 No accounts", steps[6]);
			Assert.Contains("| 1 |", steps[7]);
			Assert.Contains("| 0 |", steps[8]);
		}

		/// <summary>
		/// After Scheduled come a refresh at steps[9], the batch server's part as sql at steps[10],
		/// steps[11], steps[13] and steps[14], refreshes at steps[12] and steps[15], and add
		/// another at steps[16]. 37 of 120 accounts is 30.8 percent, expected as 31 %; the run from
		/// 10:00:00 to 12:15:12 lasts 2 h 15 min 12 s, expected as 2 Hours and 16 Minutes.
		/// </summary>
		[Fact]
		public void RefreshFollowsTheRunFromScheduledToSummary()
		{
			string[] steps = HostScript.Steps(Scheduled
				+ "OnClickRefresh @btnRefresh\n"
				+ "sql \"UPDATE BatchSchedule SET TaskStatus = 'RUNNING'\"\n"
				+ "sql \"UPDATE ReconcileRun SET AccountsReconciled = 37, TotalNumberOfAccounts = 120\"\n"
				+ "OnClickRefresh @btnRefresh\n"
				+ "sql \"UPDATE BatchSchedule SET LastInvocationStatus = 'SUCCESSFUL'\"\n"
				+ "sql \"UPDATE ReconcileRun SET InitiatedDateTime = '2026-01-05 10:00:00', CompletedDateTime = '2026-01-05 12:15:12'\"\n"
				+ "OnClickRefresh @btnRefresh\n"
				+ "OnClickAddAnotherReconcileRun @Button1\n");

			Assert.Contains("lblPercentProgress = \" ...Scheduled.\"", steps[9]);
			Assert.Contains("btnGenerate [Generate]\n", steps[9]);
			Assert.Contains("lblReconciledAccount = \"37\"", steps[12]);
			Assert.Contains("lblTotalAccountToReconcile = \"120\"", steps[12]);
			Assert.Contains("lblPercentProgress = \"31 %\"", steps[12]);
			Assert.Contains("view ~/ReconcileAccountRunSummary.aspx", steps[15]);
			Assert.Contains("lblReconcileRunKey = \"2\"", steps[15]);
			Assert.Contains("lblCompletedTime = \"12:15 PM\"", steps[15]);
			Assert.Contains("lblElapsedTime = \"2 Hours and 16 Minutes\"", steps[15]);
			Assert.Contains("view ~/ReconcileAccount.aspx", steps[16]);
			Assert.Contains("ebFromAccountNumber = \"\"\n", steps[16]);
		}

		/// <summary>
		/// An ERROR invocation status turns the refresh at steps[10] into an error result with
		/// number 6.
		/// </summary>
		[Fact]
		public void RefreshOfAFailedRunGivesTheErrorResult()
		{
			string[] steps = HostScript.Steps(Scheduled
				+ "sql \"UPDATE BatchSchedule SET LastInvocationStatus = 'ERROR'\"\nOnClickRefresh @btnRefresh\n");

			Assert.Contains("result: Error 6 (ReconcileAccountApplet): Error occurred in Reconcile Run process.", steps[10]);
		}
	}
}
