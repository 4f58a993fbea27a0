// Stand-in for the Welririx framework (UI.Web.Controls): a grid of rows under its GridColumn
// children, filled with rows or a FreeFormPager; a sort sets the pager's CurrentSort and reads the
// page again (raising BeforePage), a page change moves the pager (raising AfterPage).
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;

namespace Welririx.UI.Web.Controls
{
	public class Grid : System.Web.UI.WebControls.Panel
	{
		private DataTable m_Rows = new DataTable();
		private readonly List<int> m_Selected = new List<int>();

		public FreeFormPager Pager { get; private set; }

		public IEnumerable<GridColumn> Columns
		{
			get { return Controls.OfType<GridColumn>(); }
		}

		public DataTable Rows
		{
			get { return m_Rows; }
		}

		/// <summary>Shows p_Data: a DataTable, or the current page of a FreeFormPager.</summary>
		public Result AddData(object p_Data)
		{
			m_Selected.Clear();
			Pager = p_Data as FreeFormPager;
			m_Rows = Pager != null ? Pager.GetPage() : p_Data as DataTable;
			if (m_Rows == null)
			{
				m_Rows = new DataTable();
				return new Result(this, 0, ResultSeverity.Error, "Grid " + ID + " cannot show " + (p_Data == null ? "nothing" : p_Data.GetType().Name) + ".");
			}
			return Result.Success;
		}

		public Result Sort(string p_Field, OrderByDirection p_Direction)
		{
			if (Pager == null)
			{
				return new Result(this, 0, ResultSeverity.Error, "Grid " + ID + " has no pager to sort.");
			}
			Pager.CurrentSort = new[] { new SortField(p_Field, p_Direction) };
			m_Rows = Pager.GetPage();
			return Result.Success;
		}

		/// <summary>Moves to page p_Page (from 0); the pager's AfterPage handlers may bind the grid again.</summary>
		public Result ChangePage(int p_Page)
		{
			if (Pager == null)
			{
				return new Result(this, 0, ResultSeverity.Error, "Grid " + ID + " has no pager to page.");
			}
			FreeFormPager pager = Pager;
			pager.GoToPage(p_Page);
			if (Pager == pager)
			{
				m_Rows = pager.GetPage();
			}
			return Result.Success;
		}

		/// <summary>Chooses the rows p_Rows (from 0), as a click on them does.</summary>
		public void Select(IEnumerable<int> p_Rows)
		{
			m_Selected.Clear();
			m_Selected.AddRange(p_Rows.Where(r => r >= 0 && r < m_Rows.Rows.Count));
		}

		public GridState State
		{
			get
			{
				GridState state = new GridState();
				state.Columns.AddRange(Columns);
				foreach (DataRow row in m_Rows.Rows)
				{
					GridState.GridRow gridRow = new GridState.GridRow();
					foreach (GridColumn column in state.Columns)
					{
						string name = m_Rows.Columns.Contains(column.Key) ? column.Key : column.ID;
						gridRow.Cells[column.Key] = new GridState.GridCell { Value = m_Rows.Columns.Contains(name) ? row[name] : null };
					}
					state.Rows.Add(gridRow);
				}
				state.SelectedRows.AddRange(m_Selected.Select(i => state.Rows[i]));
				return state;
			}
		}
	}
}
