using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data.Paging;

namespace Welririx.Billing
{
	/// <summary>
	/// Accounts as a collection: the ones a reconcile run reconciled.
	/// </summary>
	public class AccountCollection : BusinessComponent, IAccountCollection
	{
		/// <summary>
		/// Points p_objPager at the accounts reconciled by the run p_iReconcileRunKey.
		/// </summary>
		public Result LoadReconciledAccounts(int p_iReconcileRunKey, ref FreeFormPager p_objPager)
		{
			Result objResult = Result.Success;

			p_objPager.Sql = "SELECT AccountNumber, ReconciledDateTime, Balance FROM ReconciledAccount WHERE ReconcileRunKey = @p0";
			p_objPager.Values = new object[] { p_iReconcileRunKey };

			return objResult;
		}
	}
}
