/*
 * Code-behind for a page derived from the framework Page class that declares a form, several
 * labels, two text templates, a navigation bar and two buttons. Page_Load is empty, so the class
 * itself sets no text and handles no clicks.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.Core.BatchProcessing;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Billing
{
	public class ReconcileAccountRunSummary : Welririx.UI.Web.Controls.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;     

		protected Welririx.UI.Web.Controls.Label lbladded;
		protected Welririx.UI.Web.Controls.TextTemplate ttCompletionTime;
		protected Welririx.UI.Web.Controls.Label lblCompletiontime;
		protected Welririx.UI.Web.Controls.TextTemplate ttTotalTime;
		protected Welririx.UI.Web.Controls.Label lblTotalTime;
		protected Welririx.UI.Web.Controls.Label lblReconcileRun;
		protected Welririx.UI.Web.Controls.NavigationBar nbReconcile;
		protected Welririx.UI.Web.Controls.Button Button1;
		protected Welririx.UI.Web.Controls.Button Button2;
		protected Welririx.UI.Web.Controls.Label lblReconcileRunKey;
		protected Welririx.UI.Web.Controls.Label lblAddAnother;
		protected Welririx.UI.Web.Controls.Label lblElapsedTime;
		protected Welririx.UI.Web.Controls.Label lblCompletedTime;

		/// <summary>
		/// Nothing runs here, so the labels and templates show only what their markup gives them.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}			
	}
}
