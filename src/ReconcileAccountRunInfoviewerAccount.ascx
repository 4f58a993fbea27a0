<%@ Control Language="C#" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<w:Grid ID="grdReconciledAccounts" runat="server">
	<w:GridColumn ID="AccountNumber" runat="server" HeaderText="Account" />
	<w:GridColumn ID="ReconciledDateTime" runat="server" HeaderText="Reconciled" />
	<w:GridColumn ID="Balance" runat="server" HeaderText="Balance" />
</w:Grid>
