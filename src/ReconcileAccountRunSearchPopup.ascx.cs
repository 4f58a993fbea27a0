/*
 * Code-behind for the search popup control: a search grid layout with a key edit box and a grid
 * with one key column. The search popup applet loads it by file name and reads its key box.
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
	public class ReconcileAccountRunSearchPopup : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.SearchGridLayout sglReconcileRun;
		protected Welririx.UI.Web.Controls.EditBox ebReconcileRunKey;
		protected Welririx.UI.Web.Controls.Grid grdReconcileRun;
		protected Welririx.UI.Web.Controls.GridColumn gcReconcileRunKey;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			
		}
	}
}
