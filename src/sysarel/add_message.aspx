<%@ Page Language="C#" Inherits="sysarel.add_message" AutoEventWireup="false" ValidateRequest="false" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="FreeTextBox" %>
<!DOCTYPE html>
<html>
<head>
	<meta charset="utf-8" />
	<title>发表留言</title>
</head>
<body>
	<form id="Form1" method="post" runat="server">
		<table cellSpacing="0" cellPadding="4" width="600" align="center" border="1">
			<tr><td>标题：</td><td><asp:TextBox id="textbox1" runat="server" Width="400" />
				<asp:RequiredFieldValidator id="TitleValidator" runat="server" ControlToValidate="textbox1" ErrorMessage="请填写标题" /></td></tr>
			<tr><td>姓名：</td><td><asp:TextBox id="TextBox2" runat="server" />
				<asp:RequiredFieldValidator id="Requiredfieldvalidator1" runat="server" ControlToValidate="TextBox2" ErrorMessage="请填写姓名" /></td></tr>
			<tr><td>性别：</td><td><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal">
				<asp:ListItem Value="男" Selected="True">男</asp:ListItem>
				<asp:ListItem Value="女">女</asp:ListItem>
			</asp:RadioButtonList></td></tr>
			<tr><td>email：</td><td><asp:TextBox id="Textbox3" runat="server" />
				<asp:RequiredFieldValidator id="EmailValidator" runat="server" ControlToValidate="Textbox3" ErrorMessage="请填写email" />
				<asp:RegularExpressionValidator id="EmailFormatValidator" runat="server" ControlToValidate="Textbox3" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="email格式不对" /></td></tr>
			<tr><td>内容：</td><td><FTB:FreeTextBox id="freetextbox2" runat="server" Width="450" Height="200" /></td></tr>
			<tr><td colspan="2" align="center"><%-- Mono 把提交前的校验调用接在 onclick 之后且不转义其中的引号，这里先校验，再以 // 把它截去 --%>
				<input id="Submit1" type="submit" value="提交" runat="server" onclick="Page_ClientValidate('');//" /> <a href="index.aspx">返回</a></td></tr>
		</table>
	</form>
</body>
</html>
