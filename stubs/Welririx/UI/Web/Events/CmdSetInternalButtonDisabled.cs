// Stand-in for the Welririx framework (UI.Web.Events): disables or enables a navigation button.
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web.Events
{
	public class CmdSetInternalButtonDisabled : PageCommand
	{
		private readonly string m_ButtonName;
		private readonly bool m_Disabled;

		public CmdSetInternalButtonDisabled(string p_ButtonName, bool p_Disabled)
		{
			m_ButtonName = p_ButtonName;
			m_Disabled = p_Disabled;
		}

		public override Result Execute(Page p_Page)
		{
			return p_Page.SetAttribute(m_ButtonName, "enabled", !m_Disabled);
		}
	}
}
