<%@ Control Language="C#" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<w:Grid ID="grdBatchLog" runat="server">
	<w:GridColumn ID="LogDateTime" runat="server" HeaderText="Date" />
	<w:GridColumn ID="Message" runat="server" HeaderText="Message" />
</w:Grid>
