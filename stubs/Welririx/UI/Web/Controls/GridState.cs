// Stand-in for the Welririx framework (UI.Web.Controls): what a grid shows and which rows are chosen.
using System.Collections.Generic;

namespace Welririx.UI.Web.Controls
{
	public class GridState
	{
		public class GridCell
		{
			public object Value { get; set; }
		}

		public class GridRow
		{
			public GridRow()
			{
				Cells = new Dictionary<string, GridCell>();
			}

			/// <summary>The cells by column field (or column ID).</summary>
			public Dictionary<string, GridCell> Cells { get; private set; }
		}

		public GridState()
		{
			Columns = new List<GridColumn>();
			Rows = new List<GridRow>();
			SelectedRows = new List<GridRow>();
		}

		public List<GridColumn> Columns { get; private set; }
		public List<GridRow> Rows { get; private set; }
		public List<GridRow> SelectedRows { get; private set; }
	}
}
