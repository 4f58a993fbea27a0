<%@ Control Language="C#" Inherits="Welririx.Billing.ReconcileAccountLookup" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<w:GroupArea ID="gaReconcileAccount" runat="server" Title="Reconcile Run">
	<w:EditBox ID="ebReconcileRunKey" runat="server" Field="ReconcileRun.ReconcileRunKey" PopupEvent="OnClickReconcileRunCustomPopup" />
	<w:EditBox ID="ebInitiatedBy" runat="server" Field="ReconcileRun.InitiatedBy" />
	<w:SearchRange ID="srInitiatedDate" runat="server" Field="ReconcileRun.InitiatedDateTime" />
	<w:EditBox ID="ebFromAccountNumber" runat="server" Field="ReconcileRun.FromAccountNumber" PopupEvent="OnClickAccountNumberCustomPopup" />
	<w:EditBox ID="ebToAccountNumber" runat="server" Field="ReconcileRun.ToAccountNumber" PopupEvent="OnClickAccountNumberCustomPopup" />
	<w:EditBox ID="ebGroupCycle" runat="server" Field="ReconcileRun.GroupCode" />
	<w:EditBox ID="ebSubgroup" runat="server" Field="ReconcileRun.SubGroupCode" />
</w:GroupArea>
<w:GroupArea ID="gaReconcileRunResult" runat="server" Title="Reconcile Runs">
	<w:Grid ID="grdReconcileRun" runat="server">
		<w:GridColumn ID="gcReconcileRunKey" runat="server" Field="ReconcileRun.ReconcileRunKey" HeaderText="Run" />
		<w:GridColumn ID="gcInitiatedDate" runat="server" Field="ReconcileRun.InitiatedDateTime" HeaderText="Initiated" />
		<w:GridColumn ID="gcFromAccount" runat="server" Field="ReconcileRun.FromAccountNumber" HeaderText="From Account" />
		<w:GridColumn ID="gcToAccount" runat="server" Field="ReconcileRun.ToAccountNumber" HeaderText="To Account" />
		<w:GridColumn ID="gcGroup" runat="server" Field="ReconcileRun.GroupCode" HeaderText="Group" />
		<w:GridColumn ID="gcSubGroup" runat="server" Field="ReconcileRun.SubGroupCode" HeaderText="Subgroup" />
	</w:Grid>
</w:GroupArea>
