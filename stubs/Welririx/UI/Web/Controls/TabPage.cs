// Stand-in for the Welririx framework (UI.Web.Controls): one page of a tab pane; its Event attribute names the applet method that fills it.
namespace Welririx.UI.Web.Controls
{
	public class TabPage : System.Web.UI.WebControls.Panel
	{
	}
}
