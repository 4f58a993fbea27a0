// Stand-in for the Welririx framework (Core.Data): a sort direction.
namespace Welririx.Core.Data
{
	public enum OrderByDirection
	{
		ASC,
		DESC
	}
}
