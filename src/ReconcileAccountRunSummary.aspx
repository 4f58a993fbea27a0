<%@ Page Language="C#" Inherits="Welririx.Billing.ReconcileAccountRunSummary" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<html>
<body>
<form id="Form1" runat="server">
	<w:Label ID="lblReconcileRun" runat="server" Text="Reconcile run" />
	<w:Label ID="lblReconcileRunKey" runat="server" Field="ReconcileRun.ReconcileRunKey" />
	<w:Label ID="lbladded" runat="server" Text="is complete." />
	<w:TextTemplate ID="ttCompletionTime" runat="server" Template="{0} {1}">
		<w:Label ID="lblCompletiontime" runat="server" Text="Completed at" />
		<w:Label ID="lblCompletedTime" runat="server" />
	</w:TextTemplate>
	<w:TextTemplate ID="ttTotalTime" runat="server" Template="{0} {1}">
		<w:Label ID="lblTotalTime" runat="server" Text="Total time" />
		<w:Label ID="lblElapsedTime" runat="server" />
	</w:TextTemplate>
	<w:Label ID="lblAddAnother" runat="server" Text="Add another reconcile run, or look at this one." />
	<w:NavigationBar ID="nbReconcile" runat="server">
		<w:Button ID="Button1" runat="server" Text="Add Another" Event="OnClickAddAnotherReconcileRun" />
		<w:Button ID="Button2" runat="server" Text="View Run" Event="OnClickReconcileRunInfoviewer" />
	</w:NavigationBar>
</form>
</body>
</html>
