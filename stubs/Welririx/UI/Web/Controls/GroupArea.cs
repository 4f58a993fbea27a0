// Stand-in for the Welririx framework (UI.Web.Controls): a titled area of controls.
namespace Welririx.UI.Web.Controls
{
	public class GroupArea : System.Web.UI.WebControls.Panel
	{
		public enum AutoLayoutStyle
		{
			None,
			Table
		}

		public string Title { get; set; }
		public string IconUrl { get; set; }
		public AutoLayoutStyle LayoutStyle { get; set; }
		public bool IndentAutoLayout { get; set; }
		public bool FollowsBottomEdge { get; set; }
	}
}
