using Welririx.Core;

namespace Welririx.Billing
{
	/// <summary>
	/// An account subgroup, loaded by its code.
	/// </summary>
	public interface ISubGroup
	{
		string Code { get; set; }

		Result LoadByKey();
	}
}
