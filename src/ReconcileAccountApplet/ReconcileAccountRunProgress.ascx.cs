/*
 * Code-behind for a user control that declares a group area, three pairs of caption and value
 * labels, and a refresh button as protected fields, which ASP.NET binds to the markup controls
 * with matching IDs. It holds no logic of its own.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.Core.BatchProcessing;
using Welririx.Security.Authentication;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

using Welririx.Billing;

namespace ReconcileAccountApplet
{
	public class ReconcileAccountRunProgress : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.GroupArea gaBillRunProgress;
		protected Welririx.UI.Web.Controls.Label lblTextReconciledAccount;
		protected Welririx.UI.Web.Controls.Label lblReconciledAccount;
		protected Welririx.UI.Web.Controls.Label lblTextTotalAccountToReconcile;
		protected Welririx.UI.Web.Controls.Label lblTotalAccountToReconcile;
		protected Welririx.UI.Web.Controls.Label lblTextPercentProgress;
		protected Welririx.UI.Web.Controls.Label lblPercentProgress;
		protected Welririx.UI.Web.Controls.Button btnRefresh;

		/// <summary>
		/// Empty, so the labels keep the text their markup gives them and no refresh click is
		/// handled here.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			
		}
	}
}
