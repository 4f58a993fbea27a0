// Stand-in for the Welririx framework (Core.Data.Paging): the pager a page event is about.
using System;

namespace Welririx.Core.Data.Paging
{
	public class PagerEventArgs : EventArgs
	{
		public PagerEventArgs(FreeFormPager p_Pager)
		{
			Pager = p_Pager;
		}

		public FreeFormPager Pager { get; private set; }
	}
}
