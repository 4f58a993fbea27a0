using System;
using System.Collections;

using Welririx.Core;
using Welririx.Core.BatchProcessing;
using Welririx.Core.Data.Paging;
using Welririx.Core.Security;

namespace Welririx.Billing
{
	/// <summary>
	/// A reconcile run: the account range, group and subgroup it covers, who started it and when,
	/// its progress, and the batch schedule that runs it.
	/// </summary>
	public interface IReconcileRun
	{
		int ReconcileRunKey { get; set; }
		IAccountGroup AccountGroup { get; }
		ISubGroup AccountSubGroup { get; }
		Employee InitiatedBy { get; }
		DateTime InitiatedDateTime { get; set; }
		DateTime CompletedDateTime { get; }
		int TotalNumberOfAccounts { get; }
		int AccountsReconciled { get; }
		BatchSchedule Schedule { get; }

		Result LoadByKey();
		Result Clear();
		Result CreateReconcileRun(Hashtable p_htScheduledTaskInfo, ref string p_strRunId, ref bool p_bSuccess);
		Result GetBillingBatchManagerConfigInfo(string p_strNodeName, ref Hashtable p_htConfigInfo);
		Result GetTotalTimeElapsed(ref DateTime p_dtEndTime, ref double p_dblDuration);
		FreeFormPager LoadSystemExceptions();
		FreeFormPager LoadBatchManagerLog();
	}
}
