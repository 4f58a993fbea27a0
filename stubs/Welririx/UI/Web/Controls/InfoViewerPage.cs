// Stand-in for the Welririx framework (UI.Web.Controls): the window page of an info viewer.
namespace Welririx.UI.Web.Controls
{
	public class InfoViewerPage : Page
	{
	}
}
