// Stand-in for the Welririx framework (Search): an applet that searches the product database. Its
// view holds criteria boxes and a grid; it gets a navigation bar SearchDefaultNavBar with
// SearchButton and SearchSelectButton (a popup's Select closes it with the chosen rows).
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Button = Welririx.UI.Web.Controls.Button;

namespace Welririx.Search
{
	public abstract class SearchApplet : VisualApplet
	{
		private bool m_IsPopup;
		private bool m_SearchNow;

		protected Result InitView(bool p_IsPopup, string p_Url)
		{
			return InitView(p_IsPopup, false, p_Url);
		}

		protected Result InitView(bool p_IsPopup, bool p_SearchNow, string p_Url)
		{
			m_IsPopup = p_IsPopup;
			m_SearchNow = p_SearchNow;
			return SetViewPage(p_Url);
		}

		internal bool IsPopup
		{
			get { return m_IsPopup; }
		}

		/// <summary>Adds the navigation bar; a search opened with searchNow searches at once.</summary>
		protected override Result InitialLoad()
		{
			Result res = base.InitialLoad();
			NavigationBar navBar = new NavigationBar { ID = "SearchDefaultNavBar" };
			navBar.Controls.Add(new Button { ID = "SearchButton", Text = "Search" });
			navBar.Controls.Add(new Button { ID = "SearchSelectButton", Text = "Select" });
			(Page.Form ?? (System.Web.UI.Control)Page).Controls.Add(navBar);
			if (res.IsSuccess && m_SearchNow)
			{
				res += PerformSearch();
			}
			return res;
		}

		protected Result SetViewTabTitle(string p_Title)
		{
			Title = p_Title;
			return Result.Success;
		}

		public virtual Result PerformSearch()
		{
			return PerformSearch(new DBOperativeCollection(), false);
		}

		/// <summary>
		/// Fills the view's grid from the table of its columns' fields (Table.Column): rows meeting
		/// p_Operatives, every filled criteria box (equal) and date range of the view. p_Distinct
		/// drops repeated rows.
		/// </summary>
		protected Result PerformSearch(DBOperativeCollection p_Operatives, bool p_Distinct)
		{
			Grid grid = Page.AllControls.OfType<Grid>().FirstOrDefault();
			if (grid == null)
			{
				return new Result(this, 0, ResultSeverity.Error, "The search view has no grid.");
			}
			List<string> conditions = new List<string>();
			List<object> values = new List<object>();
			foreach (IDOperativeByCommonID operative in p_Operatives)
			{
				conditions.Add(operative.Field + " " + operative.SqlOperator + " @p" + values.Count);
				values.Add(operative.Value);
			}
			foreach (WebControl control in Page.AllControls.OfType<WebControl>().Where(c => c.Attributes["Field"] != null && !(c.Parent is Grid)))
			{
				string field = control.Attributes["Field"];
				SearchRange range = control as SearchRange;
				if (range != null)
				{
					AddCondition(conditions, values, "date(" + field + ") >= date(@p{0})", range.From);
					AddCondition(conditions, values, "date(" + field + ") <= date(@p{0})", range.To);
				}
				else if (control is EditBox)
				{
					AddCondition(conditions, values, field + " = @p{0}", ((EditBox)control).Text.Trim());
				}
			}
			List<GridColumn> columns = grid.Columns.ToList();
			string sql = "SELECT " + (p_Distinct ? "DISTINCT " : "")
				+ string.Join(", ", columns.Select(c => c.Field + " AS \"" + c.Field + "\""))
				+ " FROM " + columns[0].Field.Split('.')[0]
				+ (conditions.Count > 0 ? " WHERE " + string.Join(" AND ", conditions) : "")
				+ " ORDER BY 1";
			return grid.AddData(ProductDatabase.Query(sql, values.ToArray()));
		}

		private static void AddCondition(List<string> p_Conditions, List<object> p_Values, string p_Condition, string p_Value)
		{
			if (!string.IsNullOrEmpty(p_Value))
			{
				p_Conditions.Add(string.Format(p_Condition, p_Values.Count));
				p_Values.Add(p_Value);
			}
		}

		/// <summary>Select: closes the popup with the grid's chosen rows (none when p_Row is not a row).</summary>
		internal Result Select(int p_Row)
		{
			Grid grid = Page.AllControls.OfType<Grid>().FirstOrDefault();
			grid.Select(new[] { p_Row });
			return Close(grid.State);
		}
	}
}
