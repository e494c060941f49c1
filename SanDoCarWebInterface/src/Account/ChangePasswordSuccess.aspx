<%@ Page Title="Změna hesla" Language="C#" MasterPageFile="~/SiteMaster.master" AutoEventWireup="true" CodeBehind="ChangePasswordSuccess.aspx.cs" Inherits="SanDoCarWebInterface.Account.ChangePasswordSuccess" %>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <h2>Změna hesla</h2>
    <p>Heslo bylo úspěšně změněno.</p>
</asp:Content>
