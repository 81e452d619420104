<%@ Page Language="C#" Inherits="galrera.ftb_inserttable" AutoEventWireup="false" %>
<!DOCTYPE html>
<html>
<head>
	<meta charset="utf-8" />
	<title>插入表格</title>
	<script>
	function insertTable()
	{
		var rows=parseInt(document.getElementById('rows').value),cols=parseInt(document.getElementById('cols').value);
		var html='<table border="'+parseInt(document.getElementById('border').value)+'">';
		for(var i=0;i<rows;i++)
		{
			html+='<tr>';
			for(var j=0;j<cols;j++)
				html+='<td>&nbsp;</td>';
			html+='</tr>';
		}
		window.returnValue=html+'</table>';
		window.close();
	}
	</script>
</head>
<body>
	行数：<input id="rows" value="2" size="3" />
	列数：<input id="cols" value="2" size="3" />
	边框：<input id="border" value="1" size="3" />
	<input type="button" value="插入" onclick="insertTable()" />
</body>
</html>
