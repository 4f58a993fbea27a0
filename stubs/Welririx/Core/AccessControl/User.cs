// Stand-in for the Welririx framework (Core.AccessControl): the signed-in user.
using Welririx.Core.Security;

namespace Welririx.Core.AccessControl
{
	public class User
	{
		public string UserName { get; set; }
		public Employee Employee { get; set; }
	}
}
