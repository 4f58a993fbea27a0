/*
 * Plays the calendar's side of a reconcile run task against the task manager applet through
 * HostScript, after seeding one group and two accounts. InitViewEx loads a stored or empty
 * condition into the boxes. OnValidate and TaskConfig write the boxes back as XML, and
 * GetCondition returns the parsed condition along with any notifications. Step indices follow the
 * script lines from zero, so InitViewEx is step 3.
 */
using Xunit;

namespace Welririx.Billing.Tests
{
	/// <summary>
	/// The task manager: a reconcile run calendar task's condition; the calendar's part is played by
	/// the script's InitViewEx, OnValidate, TaskConfig and GetCondition lines.
	/// </summary>
	public class TaskManagerTests
	{
		/// <summary>
		/// Seeds only G1, A001 and A002, so any other group, subgroup or account typed later counts
		/// as unknown.
		/// </summary>
		private const string Open =
			"sql \"INSERT INTO AccountGroup (Code) VALUES ('G1')\"\n" +
			"sql \"INSERT INTO Account (Number) VALUES ('A001'), ('A002')\"\n" +
			"open Welririx.Billing.ReconcileAccountRunTaskManagerApplet\n";

		/// <summary>
		/// Stored condition for task 7 with RunBy E9 and commit interval 50; later steps show E1001
		/// in place of E9.
		/// </summary>
		private const string Stored = Open + "InitViewEx 7 ReconcileRun '<ReconcileRunTaskCondition><AccountFrom>A001</AccountFrom><AccountTo>A002</AccountTo>"
			+ "<Group>G1</Group><SubGroup /><RunBy>E9</RunBy><CommitInterval>50</CommitInterval><ReconcileRunKey>1</ReconcileRunKey></ReconcileRunTaskCondition>' 3\n";

		[Fact]
		public void AStoredConditionFillsTheBoxes()
		{
			string[] steps = HostScript.Steps(Stored);

			Assert.Contains("ebFromAccountNumber = \"A001\"", steps[3]);
			Assert.Contains("ebToAccountNumber = \"A002\"", steps[3]);
			Assert.Contains("ebGroupCycle = \"G1\"", steps[3]);
			Assert.Contains("ebSubgroup = \"\"", steps[3]);
			Assert.Contains("ebCommitInterval = \"50\"", steps[3]);
		}

		[Fact]
		public void ValidateAndSaveTakesTheChangedBoxes()
		{
			// The change of To to A001 is taken, an empty commit interval is written as 0, and
			// RunBy is written as E1001 rather than the stored E9.
			string[] steps = HostScript.Steps(Stored + "set ebToAccountNumber A001\nset ebCommitInterval \"\"\nOnValidate\nTaskConfig\nGetCondition 7\n");

			Assert.Contains("result: Success", steps[6]);
			Assert.Contains("<AccountTo>A001</AccountTo>", steps[7]);
			Assert.Contains("<RunBy>E1001</RunBy>", steps[7]);
			Assert.Contains("<CommitInterval>0</CommitInterval>", steps[7]);
			Assert.Contains("out condition: ReconcileRunTaskCondition { AccountFrom=A001, AccountTo=A001, Group=G1, SubGroup=, RunBy=E1001, CommitInterval=0, ReconcileRunKey=1 }", steps[8]);
		}

		[Fact]
		public void UnknownValuesAreNotTakenAndTheRestIsStillRead()
		{
			// All three failures appear in the one GetCondition step, so reading goes on after a
			// bad box. The rejected From and group keep their stored values, while the valid To
			// A001 is taken.
			string[] steps = HostScript.Steps(Stored + "set ebFromAccountNumber A999\nset ebToAccountNumber A001\nset ebGroupCycle GX\nset ebSubgroup S9\nGetCondition 7\n");

			Assert.Contains("result: Notification 100: The From account number is not valid.", steps[8]);
			Assert.Contains("result: Notification 100: The group is not valid.", steps[8]);
			Assert.Contains("result: Notification 100: The subgroup is not valid.", steps[8]);
			Assert.Contains("AccountFrom=A001, AccountTo=A001, Group=G1, SubGroup=, RunBy=E1001, CommitInterval=50", steps[8]);
		}

		[Fact]
		public void ANewTaskGetsTheDefaultCondition()
		{
			// With an empty condition the boxes get defaults: commit interval 100, blank accounts
			// and groups, and run key 1.
			string[] steps = HostScript.Steps(Open + "InitViewEx 8 ReconcileRun \"\"\nGetCondition 8\n");

			Assert.Contains("ebCommitInterval = \"100\"", steps[3]);
			Assert.Contains("out condition: ReconcileRunTaskCondition { AccountFrom=, AccountTo=, Group=, SubGroup=, RunBy=E1001, CommitInterval=100, ReconcileRunKey=1 }", steps[4]);
			Assert.Contains("result: Success", steps[4]);
		}

		[Fact]
		public void AccountPopupFillsTheBoxThatOpenedIt()
		{
			// The To box's stored A002 becomes the popup's filter, so pick 1 is A002, and From
			// keeps A001.
			string[] steps = HostScript.Steps(Stored + "OnClickAccountNumberCustomPopup @ebToAccountNumber\npick 1\n");

			Assert.Contains("ebAccountNumber = \"A002\"", steps[4]);
			Assert.Contains("ebToAccountNumber = \"A002\"", steps[5]);
			Assert.Contains("ebFromAccountNumber = \"A001\"", steps[5]);
		}
	}
}
