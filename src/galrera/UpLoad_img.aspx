<%@ Page Language="C#" Inherits="galrera.UpLoad_img" AutoEventWireup="false" %>
<!DOCTYPE html>
<html>
<head>
	<meta charset="utf-8" />
	<title>上传图片</title>
</head>
<body>
	<form id="Form1" method="post" enctype="multipart/form-data" runat="server">
		<input id="src" type="file" runat="server" />
		<asp:Button id="btnUpload" runat="server" Text="上传" />
	</form>
</body>
</html>
