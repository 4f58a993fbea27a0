// Stand-in for the Welririx framework (UI.Web): an applet whose view sits inside another screen,
// such as the batch calendar's task panel.
using Welririx.Core;

namespace Welririx.UI.Web
{
	public abstract class ContainedVisualApplet : VisualApplet
	{
		/// <summary>Opens the applet for the record p_Key: a calendar task applet gets p_Config as its TaskConfig, then its view loads.</summary>
		public Result InitViewEx(object p_Key, string p_ID, string p_Config, int p_TaskKey, object p_Container)
		{
			ICalendarBasedTaskApplet task = this as ICalendarBasedTaskApplet;
			if (task != null)
			{
				task.TaskConfig = p_Config ?? NullDefault.StringDefault;
			}
			return SetViewPage(PageUrl);
		}

		/// <summary>Called when the screen holding the applet is saved.</summary>
		public virtual Result OnValidate()
		{
			return Result.Success;
		}
	}
}
