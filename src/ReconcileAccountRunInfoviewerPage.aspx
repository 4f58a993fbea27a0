<%@ Page Language="C#" Inherits="Welririx.Billing.ReconcileAccountRunInfoviewerPage" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<html>
<body>
<form id="Form1" runat="server">
	<w:GroupArea ID="gaReconcileRun" runat="server" Title="Reconcile Run">
		<w:Label ID="lblRunText" runat="server" Text="Reconcile run" />
		<w:Label ID="lblReconcileRunKey" runat="server" Field="ReconcileRun.ReconcileRunKey" />
	</w:GroupArea>
	<w:TabPane ID="tpReconcileRun" runat="server">
		<w:TabPage ID="tabStatus" runat="server" Title="Status" Event="OnClickStatusTab" />
		<w:TabPage ID="tabAccounts" runat="server" Title="Accounts" Event="OnClickAccountsTab" />
		<w:TabPage ID="tabExceptions" runat="server" Title="Exceptions" Event="OnClickExceptionTab" />
		<w:TabPage ID="tabLogs" runat="server" Title="Batch Log" Event="OnClickBatchLogTab" />
	</w:TabPane>
	<w:NavigationBar ID="nbReconcileRun" runat="server">
		<w:Button ID="btnRefresh" runat="server" Text="Refresh" Event="OnClickRefresh" />
	</w:NavigationBar>
</form>
</body>
</html>
