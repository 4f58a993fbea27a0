// Stand-in for the Welririx framework (UI.Web.Controls): an edit box; its DataType attribute (Date, Integer, Double) types its value, Required marks it mandatory, Field binds it.
namespace Welririx.UI.Web.Controls
{
	public class EditBox : System.Web.UI.WebControls.TextBox
	{
	}
}
