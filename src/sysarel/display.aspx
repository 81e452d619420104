<%@ Page Language="C#" Inherits="sysarel.display" AutoEventWireup="false" %>
<!DOCTYPE html>
<html>
<head>
	<meta charset="utf-8" />
	<title>查看留言</title>
	<link rel="stylesheet" href="style.css" />
</head>
<body>
	<% show(); %>
	<form id="Form1" method="post" runat="server">
		<table cellSpacing="0" cellPadding="4" width="600" align="center" border="0">
			<tr><td>我来回复（500字以内）：</td></tr>
			<tr><td><asp:TextBox id="Textbox3" runat="server" TextMode="MultiLine" Rows="6" Columns="70" />
				<asp:RequiredFieldValidator id="Requiredfieldvalidator1" runat="server" ControlToValidate="Textbox3" ErrorMessage="请填写回复内容" /></td></tr>
			<tr><td><%-- Mono 把提交前的校验调用接在 onclick 之后且不转义其中的引号，这里先校验，再以 // 把它截去 --%>
				<input id="Submit1" type="submit" value="回复" runat="server" onclick="Page_ClientValidate('');//" /></td></tr>
		</table>
	</form>
</body>
</html>
