// Stand-in for the Welririx framework (UI.Web.Events): marks a control with a validation message.
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web.Events
{
	public class CmdSetValidationMsg : PageCommand
	{
		private readonly string m_ControlName;
		private readonly string m_Message;

		public CmdSetValidationMsg(string p_ControlName, string p_Message)
		{
			m_ControlName = p_ControlName;
			m_Message = p_Message;
		}

		public override Result Execute(Page p_Page)
		{
			System.Web.UI.Control control = p_Page.FindByName(m_ControlName);
			p_Page.Messages.Add("validation " + (control != null ? control.ID : m_ControlName) + ": " + m_Message);
			return Result.Success;
		}
	}
}
