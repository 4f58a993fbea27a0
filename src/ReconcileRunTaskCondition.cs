using System;

namespace Welririx.Billing
{
	/// <summary>
	/// The condition of a reconcile run calendar task, stored as XML: renaming a member breaks
	/// stored task configs.
	/// </summary>
	[Serializable]
	public class ReconcileRunTaskCondition
	{
		public string AccountFrom;
		public string AccountTo;
		public string Group;
		public string SubGroup;
		public string RunBy;
		public int CommitInterval;
		public int ReconcileRunKey;
	}
}
