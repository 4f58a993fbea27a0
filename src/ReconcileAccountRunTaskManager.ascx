<%@ Control Language="C#" Inherits="Welririx.Billing.ReconcileAccountRunTaskManager" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<w:GroupArea ID="gaReconcileAccount" runat="server" Title="Reconcile Run Condition">
	<w:Label ID="lblParameter" runat="server" Text="Accounts to reconcile" />
	<w:EditBox ID="ebFromAccountNumber" runat="server" PopupEvent="OnClickAccountNumberCustomPopup" />
	<w:EditBox ID="ebToAccountNumber" runat="server" PopupEvent="OnClickAccountNumberCustomPopup" />
	<w:EditBox ID="ebGroupCycle" runat="server" />
	<w:EditBox ID="ebSubgroup" runat="server" />
	<w:EditBox ID="ebCommitInterval" runat="server" />
</w:GroupArea>
