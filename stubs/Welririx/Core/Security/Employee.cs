// Stand-in for the Welririx framework (Core.Security): the employee behind a user.
namespace Welririx.Core.Security
{
	public class Employee
	{
		public string EmployeeID { get; set; }
		public string Name { get; set; }
	}
}
