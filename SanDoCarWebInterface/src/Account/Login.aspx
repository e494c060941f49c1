<%@ Page Title="Přihlášení k účtu" Language="C#" MasterPageFile="~/SiteMaster.master" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="SanDoCarWebInterface.Account.Login" %>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <h2>Přihlášení k účtu</h2>
    <p>Zadejte uživatelské jméno a heslo.
        <asp:HyperLink ID="RegisterHyperLink" runat="server" EnableViewState="false">Registrovat</asp:HyperLink>, pokud účet nemáte.</p>
    <asp:Login ID="LoginUser" runat="server" EnableViewState="false" TitleText="" UserNameLabelText="Uživatelské jméno:"
        PasswordLabelText="Heslo:" RememberMeText="Zůstat přihlášen" LoginButtonText="Přihlásit"
        FailureText="Přihlášení se nezdařilo, zkuste to znovu."
        UserNameRequiredErrorMessage="Zadejte uživatelské jméno." PasswordRequiredErrorMessage="Zadejte heslo." />
</asp:Content>
