// Stand-in for the Welririx framework (UI.Web.Controls): a button.
namespace Welririx.UI.Web.Controls
{
	public class Button : System.Web.UI.WebControls.Button
	{
	}
}
