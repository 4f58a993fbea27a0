<%@ Control Language="C#" Inherits="Welririx.Billing.ReconcileAccountRunSearchPopup" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<w:SearchGridLayout ID="sglReconcileRun" runat="server">
	<w:EditBox ID="ebReconcileRunKey" runat="server" DataType="Integer" />
</w:SearchGridLayout>
<w:Grid ID="grdReconcileRun" runat="server">
	<w:GridColumn ID="gcReconcileRunKey" runat="server" Field="ReconcileRun.ReconcileRunKey" HeaderText="Run" />
	<w:GridColumn ID="gcInitiatedDate" runat="server" Field="ReconcileRun.InitiatedDateTime" HeaderText="Initiated" />
</w:Grid>
