<%@ Control Language="C#" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<w:Grid ID="grdSystemExceptions" runat="server">
	<w:GridColumn ID="SystemExceptionKey" runat="server" HeaderText="Exception" />
	<w:GridColumn ID="ExceptionDateTime" runat="server" HeaderText="Date" />
	<w:GridColumn ID="AccountNumber" runat="server" HeaderText="Account" />
	<w:GridColumn ID="Message" runat="server" HeaderText="Message" />
</w:Grid>
