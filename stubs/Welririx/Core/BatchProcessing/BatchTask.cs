// Stand-in for the Welririx framework (Core.BatchProcessing): the task a schedule runs.
using System.Collections;

namespace Welririx.Core.BatchProcessing
{
	public class BatchTask
	{
		public int TaskKey { get; set; }
		public string TaskName { get; set; }

		/// <summary>Adds the task's own entries to p_Info.</summary>
		public Result GetScheduledTaskInfo(ref Hashtable p_Info)
		{
			p_Info["TaskKey"] = TaskKey;
			p_Info["TaskName"] = TaskName;
			return Result.Success;
		}
	}
}
