// Stand-in for the Welririx framework (UI.Web.Controls): a place a view (.ascx) is swapped into.
namespace Welririx.UI.Web.Controls
{
	public class UserControlContainer : System.Web.UI.WebControls.Panel
	{
	}
}
