<%@ Control Language="C#" Inherits="Welririx.Billing.ReconcileAccountRunInfoviewerStatus" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<w:GroupArea ID="gaReconcileRunStatus" runat="server" />
<w:UserControlContainer ID="uccReconcileRunProgress" runat="server" />
<w:GroupArea ID="gaParameter" runat="server" Title="Parameters">
	<w:EditBox ID="ebFromAccountNumber" runat="server" Field="ReconcileRun.FromAccountNumber" Enabled="false" />
	<w:EditBox ID="ebToAccountNumber" runat="server" Field="ReconcileRun.ToAccountNumber" Enabled="false" />
	<w:EditBox ID="ebGroupCycle" runat="server" Field="ReconcileRun.AccountGroup.Code" Enabled="false" />
	<w:EditBox ID="ebSubgroup" runat="server" Field="ReconcileRun.AccountSubGroup.Code" Enabled="false" />
</w:GroupArea>
