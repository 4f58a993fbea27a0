// Stand-in for the Welririx framework (UI.Web.Controls): a from-to date range of a search; its value
// is written "FROM..TO" (either side may be empty).
namespace Welririx.UI.Web.Controls
{
	public class SearchRange : System.Web.UI.WebControls.WebControl
	{
		public string From { get; set; }
		public string To { get; set; }
	}
}
