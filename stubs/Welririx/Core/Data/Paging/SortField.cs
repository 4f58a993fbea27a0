// Stand-in for the Welririx framework (Core.Data.Paging): one field of a grid's sort.
namespace Welririx.Core.Data.Paging
{
	public class SortField
	{
		public SortField(string p_Field, OrderByDirection p_Direction)
		{
			Field = p_Field;
			Direction = p_Direction;
		}

		public string Field { get; private set; }
		public OrderByDirection Direction { get; private set; }
	}
}
