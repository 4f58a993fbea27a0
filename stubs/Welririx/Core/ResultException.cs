// Stand-in for the Welririx framework (Core): an exception carrying a failed Result.
using System;

namespace Welririx.Core
{
	public class ResultException : Exception
	{
		public ResultException(Result p_Result) : base(p_Result.ToString())
		{
			Result = p_Result;
		}

		public Result Result { get; private set; }
	}
}
