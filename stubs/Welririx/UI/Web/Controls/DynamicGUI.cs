// Stand-in for the Welririx framework (UI.Web.Controls): adds group areas, text templates and labels
// at run time under the control it is pointed at.
using System.Linq;
using System.Web.UI;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	public class DynamicGUI
	{
		public enum ControlAlignment
		{
			Left,
			Center,
			Right
		}

		private readonly Control m_DefaultParent;
		private Control m_Parent;

		public DynamicGUI(Control p_DefaultParent)
		{
			m_DefaultParent = p_DefaultParent;
			m_Parent = p_DefaultParent;
		}

		public void SetToDefaultParent()
		{
			m_Parent = m_DefaultParent;
		}

		/// <summary>Adds from now on under the control p_ID added before.</summary>
		public void SetParent(string p_ID)
		{
			m_Parent = Find(m_DefaultParent, p_ID) ?? m_Parent;
		}

		public Result AddGroupArea(GroupArea p_GroupArea)
		{
			return Add(p_GroupArea);
		}

		public Result AddTextTemplate(string p_ID, string p_Template, int p_Width, bool p_NewLine)
		{
			return Add(new TextTemplate { ID = p_ID, Template = p_Template, Width = p_Width });
		}

		public Result AddLabel(string p_ID, string p_Text, string p_CssClass, bool p_Bold, ControlAlignment p_Alignment, bool p_Wrap, int p_Width, string p_ToolTip, bool p_Visible)
		{
			Label label = new Label { ID = p_ID, Text = p_Text, CssClass = p_CssClass, ToolTip = p_ToolTip, Visible = p_Visible };
			label.Font.Bold = p_Bold;
			return Add(label);
		}

		private Result Add(Control p_Control)
		{
			if (Find(m_DefaultParent, p_Control.ID) != null)
			{
				return new Result(this, 0, ResultSeverity.Error, "A control " + p_Control.ID + " is there already.");
			}
			m_Parent.Controls.Add(p_Control);
			return Result.Success;
		}

		private static Control Find(Control p_Root, string p_ID)
		{
			return p_Root.Controls.Cast<Control>().Select(c => c.ID == p_ID ? c : Find(c, p_ID)).FirstOrDefault(c => c != null);
		}
	}
}
