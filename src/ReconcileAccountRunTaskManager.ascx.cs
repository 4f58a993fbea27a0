/*
 * Code-behind for the user control that the task manager applet loads as its page. It declares a
 * group area and a label over four edit boxes, whose IDs the applet uses to fill and read the
 * account range, group cycle and subgroup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;

using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.BatchProcessing;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

using Welririx.Resources;

namespace Welririx.Billing
{
	public class ReconcileAccountRunTaskManager : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.GroupArea gaReconcileAccount;
		protected Welririx.UI.Web.Controls.Label lblParameter;
		protected Welririx.UI.Web.Controls.EditBox ebFromAccountNumber;
		protected Welririx.UI.Web.Controls.EditBox ebToAccountNumber;
		protected Welririx.UI.Web.Controls.EditBox ebGroupCycle;
		protected Welririx.UI.Web.Controls.EditBox ebSubgroup;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			
		}
				
	}
}
