// Stand-in for the Welririx framework (UI.Web.Events): sets an attribute ("enabled", "visible" or
// any other) of a control.
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web.Events
{
	public class CmdSetControlAttribute : PageCommand
	{
		private readonly string m_ControlName;
		private readonly string m_Attribute;
		private readonly object m_Value;

		public CmdSetControlAttribute(string p_ControlName, string p_Attribute, object p_Value)
		{
			m_ControlName = p_ControlName;
			m_Attribute = p_Attribute;
			m_Value = p_Value;
		}

		public override Result Execute(Page p_Page)
		{
			return p_Page.SetAttribute(m_ControlName, m_Attribute, m_Value);
		}
	}
}
