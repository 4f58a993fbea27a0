// Stand-in for the Welririx framework (Core.Data): one search condition on a Table.Column field.
namespace Welririx.Core.Data
{
	public class IDOperativeByCommonID
	{
		public IDOperativeByCommonID(string p_ProductFamily, string p_Field, ComparisonOperator p_Operator, object p_Value)
		{
			ProductFamily = p_ProductFamily;
			Field = p_Field;
			Operator = p_Operator;
			Value = p_Value;
		}

		public string ProductFamily { get; private set; }
		public string Field { get; private set; }
		public ComparisonOperator Operator { get; private set; }
		public object Value { get; private set; }

		/// <summary>The SQL operator for this condition.</summary>
		public string SqlOperator
		{
			get { return new[] { "=", ">", ">=", "<", "<=" }[(int)Operator]; }
		}
	}
}
