// Stand-in for the Welririx framework (UI.Web.Controls): a line of text whose {0}, {1}... are the
// controls it holds.
namespace Welririx.UI.Web.Controls
{
	public class TextTemplate : System.Web.UI.WebControls.Panel
	{
		public string Template { get; set; }
	}
}
