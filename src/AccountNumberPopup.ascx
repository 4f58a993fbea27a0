<%@ Control Language="C#" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<w:SearchGridLayout ID="sglAccount" runat="server">
	<w:EditBox ID="ebAccountNumber" runat="server" Field="Account.Number" />
</w:SearchGridLayout>
<w:Grid ID="grdAccount" runat="server">
	<w:GridColumn ID="gcAccountNumber" runat="server" Field="Account.Number" HeaderText="Account" />
	<w:GridColumn ID="gcAccountName" runat="server" Field="Account.Name" HeaderText="Name" />
</w:Grid>
