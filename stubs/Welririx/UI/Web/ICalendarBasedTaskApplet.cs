// Stand-in for the Welririx framework (UI.Web): what the batch calendar asks of a task applet.
using Welririx.Core;

namespace Welririx.UI.Web
{
	public interface ICalendarBasedTaskApplet
	{
		string TaskConfig { get; set; }
		string TaskConfigPageName { get; }
		Result InitViewEx(object p_Key, string p_ID, string p_Config);
		Result InitViewEx(object p_Key, string p_ID, string p_Config, int p_TaskKey);
		Result OnValidate();
		Result GetCondition(int p_ScheduleKey, out object p_Condition);
	}
}
