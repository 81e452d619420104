<%@ Application Inherits="sysarel.Global" Language="C#" %>
