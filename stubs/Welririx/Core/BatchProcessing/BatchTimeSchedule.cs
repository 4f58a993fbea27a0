// Stand-in for the Welririx framework (Core.BatchProcessing): when a schedule starts.
using System;

namespace Welririx.Core.BatchProcessing
{
	public class BatchTimeSchedule
	{
		public DateTime StartingDate { get; set; }
	}
}
