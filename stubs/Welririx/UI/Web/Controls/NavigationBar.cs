// Stand-in for the Welririx framework (UI.Web.Controls): a navigation bar holding buttons.
namespace Welririx.UI.Web.Controls
{
	public class NavigationBar : System.Web.UI.WebControls.Panel
	{
	}
}
