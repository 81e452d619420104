<%@ Page Language="C#" Inherits="sysarel.admin" AutoEventWireup="false" %>
<!DOCTYPE html>
<html>
<head>
	<meta charset="utf-8" />
	<title>留言管理</title>
</head>
<body>
	<form id="Form1" method="post" runat="server">
		<table cellSpacing="0" cellPadding="0" width="600" align="center" border="1">
			<tr height="25"><th>标题</th><th>姓名</th><th>点击</th><th>回复</th><th>日期</th><th>删除</th><th>管理员回复</th></tr>
			<% info1(page1); %>
		</table>
		<p align="center">
			<asp:Label id="Label1" runat="server" /> <asp:Label id="Label2" runat="server" />
			<asp:Label id="Label3" runat="server" /> <asp:Label id="Label4" runat="server" />
			<asp:Label id="CurrentPage" runat="server" /><asp:Label id="PageCount1" runat="server" />
			转到第<asp:DropDownList id="JumpPageList" runat="server" AutoPostBack="True" />页
		</p>
	</form>
</body>
</html>
