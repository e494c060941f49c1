<%@ Page Title="Přihlášení" Language="C#" MasterPageFile="~/SiteMaster.master" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="SanDoCarWebInterface.Login" %>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <h2>Přihlášení</h2>
    <p>Uživatelské jméno:<br /><asp:TextBox ID="loginTextBox" runat="server" /></p>
    <p>Heslo:<br /><asp:TextBox ID="passwordTextBox" runat="server" TextMode="Password" /></p>
    <p><asp:Button ID="prihlasitButton" runat="server" Text="Přihlásit" OnClick="prihlasitButton_Click" /></p>
    <p><asp:Label ID="checkLabel" runat="server" /></p>
</asp:Content>
