// Stand-in for the Welririx framework (UI.Web.Events): shows a message box.
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web.Events
{
	public class CmdShowMessageBox : PageCommand
	{
		public enum MessageBoxType
		{
			c_Information,
			c_Warning,
			c_Error
		}

		private readonly string m_Text;
		private readonly MessageBoxType m_Type;
		private readonly string m_Title;

		public CmdShowMessageBox(string p_Text, MessageBoxType p_Type, string p_Title)
		{
			m_Text = p_Text;
			m_Type = p_Type;
			m_Title = p_Title;
		}

		public override Result Execute(Page p_Page)
		{
			p_Page.Messages.Add("message box " + m_Type.ToString().Substring(2) + (string.IsNullOrEmpty(m_Title) ? "" : " [" + m_Title + "]") + ": " + m_Text);
			return Result.Success;
		}
	}
}
