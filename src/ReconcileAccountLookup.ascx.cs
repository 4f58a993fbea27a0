/*
 * Code-behind for the reconcile run lookup control. It declares the controls of a criteria area
 * (run key, initiated by, an initiated date range, from and to account numbers, group cycle and
 * subgroup) and a results grid with its columns. ASP.NET binds each protected field to the markup
 * control with the same ID, and the class runs no logic of its own.
 */
namespace Welririx.Billing
{
	using System;
	using Welririx.Core;
	using Welririx.Core.Data;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;
	using Welririx.UI.Web;

	public class ReconcileAccountLookup : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.GroupArea gaReconcileAccount;
		protected Welririx.UI.Web.Controls.EditBox ebReconcileRunKey;
		protected Welririx.UI.Web.Controls.EditBox ebInitiatedBy;
		protected Welririx.UI.Web.Controls.SearchRange srInitiatedDate;
		protected Welririx.UI.Web.Controls.EditBox _ctl0_SearchRange1FromRangeBox;
		protected Welririx.UI.Web.Controls.EditBox _ctl0_SearchRange1ToRangeBox;
		protected Welririx.UI.Web.Controls.EditBox ebFromAccountNumber;
		protected Welririx.UI.Web.Controls.EditBox ebToAccountNumber;
		protected Welririx.UI.Web.Controls.EditBox ebGroupCycle;
		protected Welririx.UI.Web.Controls.EditBox ebSubgroup;
		protected Welririx.UI.Web.Controls.GroupArea gaReconcileRunResult;
		protected Welririx.UI.Web.Controls.Grid grdReconcileRun;
		protected Welririx.UI.Web.Controls.GridColumn gcReconcileRunKey;
		protected Welririx.UI.Web.Controls.GridColumn gcInitiatedDate;
		protected Welririx.UI.Web.Controls.GridColumn gcFromAccount;
		protected Welririx.UI.Web.Controls.GridColumn gcToAccount;
		protected Welririx.UI.Web.Controls.GridColumn gcGroup;
		protected Welririx.UI.Web.Controls.GridColumn gcSubGroup;

		/// <summary>
		/// Left empty: the search, popups and navigation bar handling come from
		/// ReconcileAccountLookupApplet, which loads this control as its page.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
			{
			}
	}
}
