<%@ Control Language="C#" Inherits="Welririx.Billing.ReconcileAccountRunSchedule" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<w:GroupArea ID="gaReconcileRunSchedule" runat="server" Title="Schedule">
	<w:EditBox ID="ebReconcileRunStartDateTime" runat="server" DataType="Date" Required="true" Enabled="false" />
</w:GroupArea>
