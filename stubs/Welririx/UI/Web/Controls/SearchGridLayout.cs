// Stand-in for the Welririx framework (UI.Web.Controls): the criteria area of a search view; its boxes answer to SearchEdit_<ID>.
namespace Welririx.UI.Web.Controls
{
	public class SearchGridLayout : System.Web.UI.WebControls.Panel
	{
	}
}
