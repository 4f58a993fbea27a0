// Stand-in for the Welririx framework (UI.Web.Controls): a set of tab pages, one of them shown.
namespace Welririx.UI.Web.Controls
{
	public class TabPane : System.Web.UI.WebControls.Panel
	{
		/// <summary>The ID of the tab page last filled.</summary>
		public string SelectedTab { get; set; }
	}
}
