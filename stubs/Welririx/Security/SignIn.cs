// Stand-in for the Welririx framework's sign-in service (Security.Authentication): not rebuilt; the
// signed-in user and employee are taken from the "UserName", "EmployeeID" and "EmployeeName"
// settings of Web.config.
using System.Configuration;
using Welririx.Core.AccessControl;
using Welririx.Core.Security;

namespace Welririx.Security.Authentication
{
	public static class SignIn
	{
		public static User CurrentUser
		{
			get
			{
				return new User
				{
					UserName = ConfigurationManager.AppSettings["UserName"],
					Employee = new Employee { EmployeeID = ConfigurationManager.AppSettings["EmployeeID"] ?? "", Name = ConfigurationManager.AppSettings["EmployeeName"] ?? "" }
				};
			}
		}
	}
}
