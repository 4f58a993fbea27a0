// Stand-in for the Welririx framework (Core): severity of a Result message, mildest first.
namespace Welririx.Core
{
	public enum ResultSeverity
	{
		Success = 0,
		Notification = 1,
		Warning = 2,
		Error = 3
	}
}
