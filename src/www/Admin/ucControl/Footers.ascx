<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Footers.ascx.cs" Inherits="www.Admin.ucControl.Footers" %>
<div class="footers">Relax</div>
