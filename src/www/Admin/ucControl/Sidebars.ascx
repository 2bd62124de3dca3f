<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Sidebars.ascx.cs" Inherits="www.Admin.ucControl.Sidebars" %>
<div class="sidebars"><%= LoadMenu() %></div>
