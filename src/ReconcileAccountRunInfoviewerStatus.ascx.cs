/*
 * Code-behind for a user control that declares a status group area and a parameter group with four
 * edit boxes for the account number range, group cycle and subgroup. It reads and writes none of
 * them itself.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Billing
{
	public class ReconcileAccountRunInfoviewerStatus : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.GroupArea gaReconcileRunStatus;
		protected Welririx.UI.Web.Controls.GroupArea gaParameter;	
		protected Welririx.UI.Web.Controls.EditBox ebFromAccountNumber;
		protected Welririx.UI.Web.Controls.EditBox ebToAccountNumber;
		protected Welririx.UI.Web.Controls.EditBox ebGroupCycle;
		protected Welririx.UI.Web.Controls.EditBox ebSubgroup;

		protected void Page_Load(object sender, System.EventArgs e)
		{

		}
	}
}
