// Stand-in for the Welririx framework (UI.Web): an applet that shows one record in a window of tabs,
// with next and previous to move to another record.
using System.Linq;
using System.Reflection;
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	public abstract class InfoViewerApplet : VisualApplet
	{
		private string m_ComponentID;

		/// <summary>Set by an applet once its controls need the components' values again.</summary>
		public bool PerformToWindow { get; set; }

		/// <summary>Names the component (in CompList) that holds the record shown.</summary>
		protected Result InitInfoViewer(int p_Key, string p_ComponentID)
		{
			m_ComponentID = p_ComponentID;
			return Result.Success;
		}

		protected Result OpenWindow(string p_Url, int p_Width, int p_Height)
		{
			IsWindow = true;
			return SetViewPage(p_Url);
		}

		public virtual Result InfoNextButtonClicked(object p_Key, bool p_WindowClosed)
		{
			return LoadRecord(p_Key);
		}

		public virtual Result InfoPreviousButtonClicked(object p_Key, bool p_WindowClosed)
		{
			return LoadRecord(p_Key);
		}

		/// <summary>Loads the record p_Key: sets the component's key (its first int property named ...Key) and calls its LoadByKey.</summary>
		private Result LoadRecord(object p_Key)
		{
			object component = CompList.GetByID(m_ComponentID);
			PropertyInfo key = component == null ? null : component.GetType().GetProperties().FirstOrDefault(p => p.PropertyType == typeof(int) && p.Name.EndsWith("Key"));
			if (key == null)
			{
				return new Result(this, 0, ResultSeverity.Error, "No record component " + m_ComponentID + ".");
			}
			key.SetValue(component, Converter.CastToInt(p_Key), null);
			return Invoke(component, "LoadByKey", new object[0]);
		}

		/// <summary>Loads the view p_Url into the tab page p_TabPageID of the tab pane p_TabPaneName.</summary>
		protected Result FillTab(string p_TabPaneName, string p_TabPageID, string p_Url)
		{
			TabPane pane = FindControl(p_TabPaneName) as TabPane;
			TabPage tab = pane == null ? null : pane.Controls.OfType<TabPage>().FirstOrDefault(t => t.ID == p_TabPageID);
			if (tab == null)
			{
				return new Result(this, 0, ResultSeverity.Error, "No tab " + p_TabPageID + " in " + p_TabPaneName + ".");
			}
			pane.SelectedTab = p_TabPageID;
			foreach (TabPage other in pane.Controls.OfType<TabPage>())
			{
				other.Controls.Clear();
			}
			tab.Controls.Add(LoadUserControl(Page, p_Url));
			return Result.Success;
		}
	}
}
