<%@ Application Codebehind="Global.asax.cs" Inherits="www.MvcApplication" Language="C#" %>
