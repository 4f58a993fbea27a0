// Stand-in for the Welririx framework (Core.Data): how an operative compares a field with its value.
namespace Welririx.Core.Data
{
	public enum ComparisonOperator
	{
		Equal,
		GreaterThan,
		GreaterThanOrEqual,
		LessThan,
		LessThanOrEqual
	}
}
