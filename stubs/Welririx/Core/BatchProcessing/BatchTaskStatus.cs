// Stand-in for the Welririx framework (Core.BatchProcessing): the state of a schedule's task. Two
// names for one state are one value.
namespace Welririx.Core.BatchProcessing
{
	public static class BatchTaskStatus
	{
		public const string c_PENDING = "PENDING";
		public const string c_TASKSTATUS_READY = "READY";
		public const string c_TASKSTATUS_RUNNING = "RUNNING";
		public const string RUNNING = c_TASKSTATUS_RUNNING;
		public const string c_TASKSTATUS_SUSPENDED = "SUSPENDED";
		public const string c_TASKSTATUS_HALTING = "HALTING";
		public const string c_TASKSTATUS_HALTED = "HALTED";
	}
}
