/*
 * Drives the reconcile run lookup and its popups through HostScript scripts and checks the text of
 * each resulting step. Every test builds on the same seeded accounts and runs. Each assertion
 * picks a step by its zero-based script line, so the two sql lines are steps 0 and 1 and open is
 * step 2.
 */
using Xunit;

namespace Welririx.Billing.Tests
{
	/// <summary>
	/// The lookup, the run key popup and the account number popup.
	/// </summary>
	public class SearchTests
	{
		/// <summary>
		/// Seeds two accounts and three runs in successive months: the first with both account ends
		/// in G1, the second with only a From end in G2, and the third with neither end in G1.
		/// </summary>
		private const string Data =
			"sql \"INSERT INTO Account (Number, Name) VALUES ('A001', 'Alpha'), ('A002', 'Beta')\"\n" +
			"sql \"INSERT INTO ReconcileRun (FromAccountNumber, ToAccountNumber, GroupCode, InitiatedDateTime) VALUES " +
			"('A001', 'A002', 'G1', '2026-03-01 10:00:00'), ('A001', '', 'G2', '2026-04-01 10:00:00'), ('', '', 'G1', '2026-05-01 10:00:00')\"\n";

		private const string Lookup = Data + "open Welririx.Billing.ReconcileAccountLookupApplet\n";

		[Fact]
		public void LookupOpensWithItsTitleAndNoSelect()
		{
			string[] steps = HostScript.Steps(Lookup);

			Assert.Contains("view ~/ReconcileAccountLookup.ascx \"Lookup Reconcile Run\"", steps[2]);
			Assert.Contains("SearchSelectButton [Select] (hidden)", steps[2]);
		}

		[Fact]
		public void LookupSearchKeepsToTheRangeAndGroup()
		{
			// Only the first run is both in G1 and inside the range. The second is in G2 and the
			// third falls after the range ends, which is why rows 3 and 4 must be absent.
			string[] steps = HostScript.Steps(Lookup + "set srInitiatedDate 2026-01-01..2026-04-30\nset ebGroupCycle G1\nsearch\n");

			Assert.Contains("| 2 | 2026-03-01 10:00:00 | A001 | A002 | G1 |  |", steps[5]);
			Assert.DoesNotContain("| 3 |", steps[5]);
			Assert.DoesNotContain("| 4 |", steps[5]);
		}

		[Fact]
		public void RunKeyPopupOpensWithTheTypedKeyAndHandsBackThePick()
		{
			// Opening the popup carries the typed key 3 in and filters to that run. After the key
			// is cleared, search lists rows from 2 onward, and pick 3 hands back key 4, so pick
			// counts listed rows rather than keys.
			string[] steps = HostScript.Steps(Lookup
				+ "set ebReconcileRunKey 3\nOnClickReconcileRunCustomPopup @ebReconcileRunKey\n"
				+ "set ebReconcileRunKey \"\"\nsearch\npick 3\n");

			Assert.Contains("ebReconcileRunKey = \"3\"", steps[4]);
			Assert.Contains("| 3 | 2026-04-01 10:00:00 |", steps[4]);
			Assert.DoesNotContain("| 2 |", steps[4]);
			Assert.Contains("| 2 | 2026-03-01", steps[6]);
			Assert.DoesNotContain("| 1 |", steps[6]);
			Assert.Contains("view ~/ReconcileAccountLookup.ascx", steps[7]);
			Assert.Contains("ebReconcileRunKey = \"4\"", steps[7]);
		}

		[Fact]
		public void AccountPopupFromTheCreateScreenFillsTheBoxThatOpenedIt()
		{
			// The popup is opened from the To box on the create applet, so the pick lands there
			// and the From box stays empty.
			string[] steps = HostScript.Steps(Data + "open Welririx.Billing.ReconcileAccountApplet\n"
				+ "OnClickAccountNumberCustomPopup @ebToAccountNumber\npick 2\n");

			Assert.Contains("| A002 | Beta |", steps[3]);
			Assert.Contains("ebFromAccountNumber = \"\"", steps[4]);
			Assert.Contains("ebToAccountNumber = \"A002\"", steps[4]);
		}

		[Fact]
		public void AccountPopupFromTheLookupFillsTheBoxThatOpenedIt()
		{
			// The From box's A001 is carried into the popup's ebAccountNumber filter, which hides
			// A002, and the pick returns only to From.
			string[] steps = HostScript.Steps(Lookup + "set ebFromAccountNumber A001\nOnClickAccountNumberCustomPopup @ebFromAccountNumber\npick 1\n");

			Assert.Contains("ebAccountNumber = \"A001\"", steps[4]);
			Assert.DoesNotContain("| A002 |", steps[4]);
			Assert.Contains("ebFromAccountNumber = \"A001\"", steps[5]);
			Assert.Contains("ebToAccountNumber = \"\"", steps[5]);
		}

		[Fact]
		public void NoChoiceLeavesTheBoxAsItWas()
		{
			// A999 matches no account, so pick 1 finds no row yet still reports Success without
			// touching the box; closing a second popup likewise leaves A999.
			string[] steps = HostScript.Steps(Lookup
				+ "set ebFromAccountNumber A999\nOnClickAccountNumberCustomPopup @ebFromAccountNumber\npick 1\n"
				+ "OnClickAccountNumberCustomPopup @ebFromAccountNumber\nclose\n");

			Assert.Contains("result: Success", steps[5]);
			Assert.Contains("ebFromAccountNumber = \"A999\"", steps[5]);
			Assert.Contains("AccountNumberPopupApplet", steps[6]);
			Assert.Contains("ebFromAccountNumber = \"A999\"", steps[7]);
		}
	}
}
