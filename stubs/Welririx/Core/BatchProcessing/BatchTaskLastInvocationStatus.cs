// Stand-in for the Welririx framework (Core.BatchProcessing): how a task's last run ended. Two names
// for one state are one value.
namespace Welririx.Core.BatchProcessing
{
	public static class BatchTaskLastInvocationStatus
	{
		public const string SUCCESSFUL = "SUCCESSFUL";
		public const string c_LASTINVOCATION_SUCCESS = SUCCESSFUL;
		public const string COMPLETEDWITHEXCEPTIONS = "COMPLETEDWITHEXCEPTIONS";
		public const string c_LASTINVOCATION_COMPLETED_WITH_WARNINGS = COMPLETEDWITHEXCEPTIONS;
		public const string LOGICALERROR = "LOGICALERROR";
		public const string c_LASTINVOCATION_REINVOKE_FAILED = LOGICALERROR;
		public const string STOPPED = "STOPPED";
		public const string c_LASTINVOCATION_FAILED_NEXT_INVOCATION_PENDING = STOPPED;
		public const string CANCELLED = "CANCELLED";
		public const string c_LASTINVOCATION_CANCELED = CANCELLED;
		public const string TERMINATED = "TERMINATED";
		public const string c_LASTINVOCATION_INVOCATION_FAILED = TERMINATED;
		public const string ERROR = "ERROR";
		public const string c_LASTINVOCATION_ERROR = ERROR;
	}
}
