// Stand-in for the Welririx framework's batch manager client (Core.BatchProcessing). The batch
// server that then runs a queued task is not rebuilt: it moves a run on by writing its rows.
using System;
using System.Data;
using Welririx.Core.Data;

namespace Welririx.Core.BatchProcessing
{
	public static class BatchManagerProxy
	{
		/// <summary>Queues p_Schedule: marks it pending and logs it.</summary>
		public static void EnqueueWelririxBatchTask(BatchSchedule p_Schedule)
		{
			p_Schedule.TaskStatus = BatchTaskStatus.c_PENDING;
			using (IDbConnection connection = ProductDatabase.Open())
			{
				ProductDatabase.Execute(connection, "UPDATE BatchSchedule SET TaskStatus = @p0 WHERE ScheduleKey = @p1", p_Schedule.TaskStatus, p_Schedule.ScheduleKey);
				ProductDatabase.Execute(connection, "INSERT INTO BatchLog (ScheduleKey, LogDateTime, Message) VALUES (@p0, @p1, @p2)",
					p_Schedule.ScheduleKey, DateTime.Now, "Task " + p_Schedule.Task.TaskName + " queued.");
			}
		}
	}
}
