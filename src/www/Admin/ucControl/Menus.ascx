<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Menus.ascx.cs" Inherits="www.Admin.ucControl.Menus" %>
<div class="menus"><%= LoadMenu() %></div>
