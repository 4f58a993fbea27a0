/*
 * Code-behind for a user control that declares one schedule group area with an edit box for a
 * start date and time. Page_Load is empty.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

using Welririx.Resources;

namespace Welririx.Billing
{
	public class ReconcileAccountRunSchedule : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.GroupArea gaReconcileRunSchedule;
		protected Welririx.UI.Web.Controls.EditBox ebReconcileRunStartDateTime;

		protected void Page_Load(object sender, System.EventArgs e)
		{
		}

	}
}
