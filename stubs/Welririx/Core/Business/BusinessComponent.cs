// Stand-in for the Welririx framework (Core.Business): base of the product's business components.
using Welririx.Core.AccessControl;

namespace Welririx.Core.Business
{
	public abstract class BusinessComponent
	{
		/// <summary>The user the component works for; set when the component is created.</summary>
		public User User { get; set; }
	}
}
