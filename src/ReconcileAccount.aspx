<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<html>
<body>
<form id="Form1" runat="server">
	<w:GroupArea ID="gaReconcileRun" runat="server" Title="Reconcile Account Run">
		<w:EditBox ID="ebFromAccountNumber" runat="server" Field="ReconcileRun.FromAccountNumber" Event="OnChangeAccountNumber" PopupEvent="OnClickAccountNumberCustomPopup" />
		<w:EditBox ID="ebToAccountNumber" runat="server" Field="ReconcileRun.ToAccountNumber" Event="OnChangeAccountNumber" PopupEvent="OnClickAccountNumberCustomPopup" />
		<w:EditBox ID="ebGroup" runat="server" Field="ReconcileRun.AccountGroup.Code" Event="OnChangeGroup" />
		<w:EditBox ID="ebSubgroup" runat="server" Field="ReconcileRun.AccountSubGroup.Code" Event="OnChangeSubGroup" />
		<asp:RadioButtonList ID="rbProcessingMethod" runat="server" Event="OnProcessingMethodChange">
			<asp:ListItem Value="0" Selected="True">Through the batch schedule</asp:ListItem>
			<asp:ListItem Value="1">At the start date</asp:ListItem>
		</asp:RadioButtonList>
	</w:GroupArea>
	<w:UserControlContainer ID="uccReconcileSchedule" runat="server" />
	<w:UserControlContainer ID="uccReconcileRunProgress" runat="server" />
	<w:NavigationBar ID="NavBar" runat="server">
		<w:Button ID="btnGenerate" runat="server" Text="Generate" Event="OnClickGenerate" />
		<w:Button ID="btnClear" runat="server" Text="Clear" Event="DefaultClearRule" />
	</w:NavigationBar>
</form>
</body>
</html>
