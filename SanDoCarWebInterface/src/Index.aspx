<%@ Page Title="Výpis jízd" Language="C#" MasterPageFile="~/SiteMaster.master" AutoEventWireup="true" CodeBehind="Index.aspx.cs" Inherits="SanDoCarWebInterface._Default" %>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <h2><asp:Label ID="headingLabel" runat="server" /></h2>
    <p>Stáhnout: <a href="?action=pdf">PDF</a> | <a href="?action=csv">CSV</a> | <a href="?action=txt">TXT</a></p>
    <%-- sloupce vypsané: export (Controller/Export) čte GridView.Columns, kam se samy generované sloupce nedostanou; drive_car se nevypisuje.
         Místa bez HtmlEncode, aby export dostal text (Hradec Králové), ne HTML entity. --%>
    <asp:GridView ID="dataGridView" runat="server" AutoGenerateColumns="false" CssClass="grid">
        <Columns>
            <asp:BoundField DataField="Začátek" HeaderText="Začátek" />
            <asp:BoundField DataField="Konec" HeaderText="Konec" />
            <asp:BoundField DataField="Odkud" HeaderText="Odkud" HtmlEncode="false" />
            <asp:BoundField DataField="Kam" HeaderText="Kam" HtmlEncode="false" />
            <asp:BoundField DataField="Vzdálenost (km)" HeaderText="Vzdálenost (km)" />
            <asp:BoundField DataField="Doba jízdy" HeaderText="Doba jízdy" />
            <asp:BoundField DataField="Průměrná rychlost (km/h)" HeaderText="Průměrná rychlost (km/h)" />
        </Columns>
    </asp:GridView>
</asp:Content>
