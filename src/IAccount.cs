using Welririx.Core;

namespace Welririx.Billing
{
	/// <summary>
	/// An account, loaded by its number.
	/// </summary>
	public interface IAccount
	{
		string Number { get; set; }

		Result LoadByID();
	}
}
