<%@ Control Language="C#" Inherits="ReconcileAccountApplet.ReconcileAccountRunProgress" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<w:GroupArea ID="gaBillRunProgress" runat="server" Title="Progress">
	<w:Label ID="lblTextReconciledAccount" runat="server" Text="Accounts reconciled:" />
	<w:Label ID="lblReconciledAccount" runat="server" />
	<w:Label ID="lblTextTotalAccountToReconcile" runat="server" Text="Accounts to reconcile:" />
	<w:Label ID="lblTotalAccountToReconcile" runat="server" />
	<w:Label ID="lblTextPercentProgress" runat="server" Text="Progress:" />
	<w:Label ID="lblPercentProgress" runat="server" />
	<w:Button ID="btnRefresh" runat="server" Text="Refresh" Event="OnClickRefresh" />
</w:GroupArea>
