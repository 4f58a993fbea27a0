namespace Welririx.Billing.BillingCommon
{
	/// <summary>
	/// The Billing process a system exception was raised in.
	/// </summary>
	public enum UserExceptionProcessType
	{
		RECONCILE
	}
}
