/*
 * Code-behind for an info viewer page that declares its form, a group area with key and run
 * labels, and a tab pane with a status tab. Page_Load is empty, so nothing is added to the
 * InfoViewerPage base.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Billing
{
	public class ReconcileAccountRunInfoviewerPage : InfoViewerPage
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;     
		protected Welririx.UI.Web.Controls.GroupArea gaReconcileRun;
		protected Welririx.UI.Web.Controls.Label lblReconcileRunKey;
		protected Welririx.UI.Web.Controls.Label lblRunText;
		protected Welririx.UI.Web.Controls.TabPane tpReconcileRun;
		protected Welririx.UI.Web.Controls.TabPage tbpStatus;

		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
