// Stand-in for the Welririx framework (UI.Web.Events): a command an applet adds to its page; it
// takes effect on the page's controls.
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web.Events
{
	public abstract class PageCommand
	{
		public abstract Result Execute(Page p_Page);
	}
}
