using System;

using Welririx.Core;
using Welririx.Search;

namespace Welririx.Billing
{
	/// <summary>
	/// Account number SearchApplet: a popup that opens with the typed account number, lists the
	/// accounts, and hands the chosen row (its Account.Number) back to the applet that opened it.
	/// </summary>
	public class AccountNumberPopupApplet : SearchApplet
	{
		private const string SVACCOUNTNUMBER			= "AccountNumber";

		private const string m_ACCOUNTNUMBEREditBox	= "SearchEdit_ebAccountNumber";

		protected override string PageUrl
		{
			get
			{
				return this.PagePath + "/AccountNumberPopup.ascx";
			}
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue(SVACCOUNTNUMBER);
		}

		/// <summary>
		/// An empty account number means no preset filter, so nothing is saved to state.
		/// </summary>
		public Result InitView(string p_sAccountNumber)
		{
			Result res = Result.Success;

			res += base.InitView(true, true, PageUrl);

			if ((res.IsSuccess) && (p_sAccountNumber != NullDefault.StringDefault))
			{
				SaveStateValue(SVACCOUNTNUMBER, p_sAccountNumber);
			}
			return res;
		}

		/// <summary>
		/// The account number box is filled before the base load runs the search.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result res = Result.Success;

			object objAccountNumber = GetStateValue(SVACCOUNTNUMBER);

			if (objAccountNumber != null)
			{
				res += SetControlValue(m_ACCOUNTNUMBEREditBox, objAccountNumber);
			}

			if ((res.IsSuccess))
			{
				res += base.InitialLoad();
			}

			return res;
		}
	}
}
