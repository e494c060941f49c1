<%@ Page Title="Výběr vozidla a období" Language="C#" MasterPageFile="~/SiteMaster.master" AutoEventWireup="true" CodeBehind="Create.aspx.cs" Inherits="SanDoCarWebInterface.Create" %>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <h2>Výběr vozidla a období</h2>
    <p>Vozidlo: <asp:DropDownList ID="carDropDownList" runat="server" /></p>
    <p><asp:RadioButton ID="allRadioButton" runat="server" GroupName="period" Text="Všechny jízdy" Checked="true" /></p>
    <p><asp:RadioButton ID="dayRadioButton" runat="server" GroupName="period" Text="Den:" />
        <asp:TextBox ID="dayTextBox" runat="server" /></p>
    <p><asp:RadioButton ID="fromRadioButton" runat="server" GroupName="period" Text="Od:" />
        <asp:TextBox ID="fromTextBox" runat="server" /> do: <asp:TextBox ID="toTextBox" runat="server" /></p>
    <p>Datum zadejte ve tvaru d. m. rrrr (např. 1. 5. 2024).</p>
    <p><asp:Button ID="sestavitButton" runat="server" Text="Sestavit" OnClick="sestavitButton_Click" /></p>
    <p><asp:Label ID="checkLabel" runat="server" ForeColor="Red" /></p>
</asp:Content>
