using Welririx.Core;

namespace Welririx.Billing
{
	/// <summary>
	/// An account (cycle) group, loaded by its code.
	/// </summary>
	public interface IAccountGroup
	{
		string Code { get; set; }

		Result LoadByKey();
	}
}
