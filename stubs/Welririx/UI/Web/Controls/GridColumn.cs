// Stand-in for the Welririx framework (UI.Web.Controls): a grid column showing a field (Table.Column,
// or a query's column name).
namespace Welririx.UI.Web.Controls
{
	public class GridColumn : System.Web.UI.Control
	{
		public string Field { get; set; }
		public string HeaderText { get; set; }

		/// <summary>The name the column's cells go by: its field, else its ID.</summary>
		public string Key
		{
			get { return string.IsNullOrEmpty(Field) ? ID : Field; }
		}
	}
}
