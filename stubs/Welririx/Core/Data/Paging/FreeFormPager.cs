// Stand-in for the Welririx framework (Core.Data.Paging): a query over the product database read a
// page at a time, in the order that OrderBy gives.
using System;
using System.Data;
using System.Linq;

namespace Welririx.Core.Data.Paging
{
	public class FreeFormPager
	{
		private bool m_AutoPage = true;

		public FreeFormPager()
		{
			PageSize = 10;
			OrderBy = NullDefault.StringDefault;
			Values = new object[0];
		}

		/// <summary>The query, without ORDER BY; its parameters are @p0, @p1, ... taken from Values.</summary>
		public string Sql { get; set; }
		public object[] Values { get; set; }
		public string OrderBy { get; set; }
		public SortField[] CurrentSort { get; set; }
		public int PageSize { get; set; }
		public int CurrentPage { get; private set; }

		/// <summary>Raised before a page is read, so that a handler can set OrderBy from CurrentSort.</summary>
		public event EventHandler<PagerEventArgs> BeforePage;

		/// <summary>Raised after the current page changed, while auto paging is on.</summary>
		public event EventHandler<PagerEventArgs> AfterPage;

		public void DisableAutoPage()
		{
			m_AutoPage = false;
		}

		public void EnableAutoPage()
		{
			m_AutoPage = true;
		}

		public int GetTotalCount()
		{
			return Convert.ToInt32(ProductDatabase.Query("SELECT COUNT(*) FROM (" + Sql + ")", Values).Rows[0][0]);
		}

		public int PageCount
		{
			get { return Math.Max(1, (GetTotalCount() + PageSize - 1) / PageSize); }
		}

		/// <summary>The rows of the current page.</summary>
		public DataTable GetPage()
		{
			if (BeforePage != null)
			{
				BeforePage(this, new PagerEventArgs(this));
			}
			return ProductDatabase.Query(Sql + OrderBy + " LIMIT " + PageSize + " OFFSET " + (CurrentPage * PageSize), Values);
		}

		/// <summary>Moves to page p_Page (from 0).</summary>
		public void GoToPage(int p_Page)
		{
			CurrentPage = Math.Max(0, Math.Min(p_Page, PageCount - 1));
			if (m_AutoPage && AfterPage != null)
			{
				AfterPage(this, new PagerEventArgs(this));
			}
		}
	}
}
