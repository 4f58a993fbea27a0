using Welririx.Core;
using Welririx.Core.Data.Paging;

namespace Welririx.Billing
{
	/// <summary>
	/// Accounts as a collection: the ones a reconcile run reconciled.
	/// </summary>
	public interface IAccountCollection
	{
		Result LoadReconciledAccounts(int p_iReconcileRunKey, ref FreeFormPager p_objPager);
	}
}
