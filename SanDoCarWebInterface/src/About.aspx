<%@ Page Title="O aplikaci" Language="C#" MasterPageFile="~/SiteMaster.master" AutoEventWireup="true" CodeBehind="View/About.aspx.cs" Inherits="SanDoCarWebInterface.View.About" %>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <h2>O aplikaci</h2>
    <p>SanDoCar - webové rozhraní Knihy jízd. Po přihlášení si vyberete vozidlo a období,
        zobrazíte výpis jeho jízd a stáhnete jej jako PDF, CSV nebo TXT.</p>
</asp:Content>
