using Welririx.Core.Data.Paging;

namespace Welririx.Billing.BillingCommon
{
	/// <summary>
	/// The log Billing processes write: their system exceptions.
	/// </summary>
	public static class ProcessLog
	{
		/// <summary>
		/// The system exceptions of one run of a process, a page at a time; the query's column names
		/// are the exception grid's column IDs.
		/// </summary>
		public static FreeFormPager GetSystemExceptions(int p_iProcessKey, UserExceptionProcessType p_ProcessType)
		{
			FreeFormPager objPager = new FreeFormPager();
			objPager.Sql = "SELECT SystemExceptionKey, ExceptionDateTime, AccountNumber, Message FROM SystemException WHERE ProcessType = @p0 AND ProcessKey = @p1";
			objPager.Values = new object[] { p_ProcessType.ToString(), p_iProcessKey };
			return objPager;
		}
	}
}
