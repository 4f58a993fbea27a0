/*
 * Opens ReconcileAccountApplet through a host script and checks what the host prints for its first
 * page, the processing method switch and the clear button. HostScript.Steps gives one entry per
 * script line, counted from zero, so the index in each assertion names the line whose output is
 * checked.
 */
using Xunit;

namespace Welririx.Billing.Tests
{
	/// <summary>
	/// The create screen (ReconcileAccountApplet) opening and reacting to its controls.
	/// </summary>
	public class CreateScreenTests
	{
		/// <summary>
		/// The open line alone, so its output is steps[0] and any line a test appends starts at
		/// steps[1].
		/// </summary>
		private const string Open = "open Welririx.Billing.ReconcileAccountApplet\n";

		[Fact]
		public void OpenShowsTheCreatePageWithTheSchedulePanel()
		{
			string[] steps = HostScript.Steps(Open);

			Assert.Contains("result: Success", steps[0]);
			Assert.Contains("view ~/ReconcileAccount.aspx", steps[0]);
			// The schedule container is printed with the run schedule view on the next line,
			// indented under it.
			Assert.Contains("uccReconcileSchedule\n    ReconcileAccountRunSchedule", steps[0]);
			Assert.Contains("ebReconcileRunStartDateTime = \"\" (disabled)", steps[0]);
		}

		[Fact]
		public void ProcessingMethodSwitchEnablesTheStartDateOnlyForMethodOne()
		{
			// After open come set to 1 (steps[1]), its change event (steps[2]), set to 0
			// (steps[3]) and the change event again (steps[4]).
			string[] steps = HostScript.Steps(Open
				+ "set rbProcessingMethod 1\nOnProcessingMethodChange @rbProcessingMethod\n"
				+ "set rbProcessingMethod 0\nOnProcessingMethodChange @rbProcessingMethod\n");

			// A newline right after the empty value means no (disabled) mark, so with method 1 the
			// start date box is enabled.
			Assert.Contains("ebReconcileRunStartDateTime = \"\"\n", steps[2]);
			Assert.Contains("ebReconcileRunStartDateTime = \"\" (disabled)", steps[4]);
		}

		[Fact]
		public void ClearEmptiesTheRunAndItsBoxes()
		{
			string[] steps = HostScript.Steps(Open
				+ "set ebFromAccountNumber A001\nset ebGroup G1\nDefaultClearRule @btnClear\n");

			// steps[2] is the set ebGroup line, and the account number typed one line before still
			// shows there; the clear at steps[3] empties both boxes.
			Assert.Contains("ebFromAccountNumber = \"A001\"", steps[2]);
			Assert.Contains("ebFromAccountNumber = \"\"", steps[3]);
			Assert.Contains("ebGroup = \"\"", steps[3]);
		}
	}
}
