<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Banners.ascx.cs" Inherits="www.Admin.ucControl.Banners" %>
<div class="banners"><h1>Relax - Quản trị</h1></div>
