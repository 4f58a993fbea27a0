// Stand-in for the Welririx framework (UI.Web.Events): a handler the framework calls back, such as
// the one an opener hands to CallChildApplet.
using Welririx.Core;

namespace Welririx.UI.Web.Events
{
	public delegate Result EventDelegate(params object[] p_Args);
}
