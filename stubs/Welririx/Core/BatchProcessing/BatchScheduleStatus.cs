// Stand-in for the Welririx framework (Core.BatchProcessing): whether a schedule is in force.
namespace Welririx.Core.BatchProcessing
{
	public static class BatchScheduleStatus
	{
		public const string c_SCHEDULE_ENABLED = "ENABLED";
		public const string c_SCHEDULE_DISABLED = "DISABLED";
	}
}
