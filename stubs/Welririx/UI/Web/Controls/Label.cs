// Stand-in for the Welririx framework (UI.Web.Controls): a label; Field binds it one way, from the component.
namespace Welririx.UI.Web.Controls
{
	public class Label : System.Web.UI.WebControls.Label
	{
	}
}
