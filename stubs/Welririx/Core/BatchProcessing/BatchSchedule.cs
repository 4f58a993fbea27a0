// Stand-in for the Welririx framework (Core.BatchProcessing): a batch schedule, kept in the
// BatchSchedule table of the product database.
namespace Welririx.Core.BatchProcessing
{
	public class BatchSchedule
	{
		public BatchSchedule()
		{
			TimeSchedule = new BatchTimeSchedule();
			Task = new BatchTask();
			ScheduleStatus = BatchScheduleStatus.c_SCHEDULE_DISABLED;
			TaskStatus = NullDefault.StringDefault;
			LastInvocationStatus = NullDefault.StringDefault;
		}

		public int ScheduleKey { get; set; }
		public string ScheduleStatus { get; set; }
		public string TaskStatus { get; set; }
		public string LastInvocationStatus { get; set; }
		public BatchTimeSchedule TimeSchedule { get; set; }
		public BatchTask Task { get; set; }
	}
}
