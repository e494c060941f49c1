<%@ Page Title="Registrace" Language="C#" MasterPageFile="~/SiteMaster.master" AutoEventWireup="true" CodeBehind="Register.aspx.cs" Inherits="SanDoCarWebInterface.Account.Register" %>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <h2>Registrace nového účtu</h2>
    <asp:CreateUserWizard ID="RegisterUser" runat="server" EnableViewState="false" OnCreatedUser="RegisterUser_CreatedUser"
        CreateUserButtonText="Vytvořit účet" UserNameLabelText="Uživatelské jméno:" PasswordLabelText="Heslo:"
        ConfirmPasswordLabelText="Potvrzení hesla:" EmailLabelText="E-mail:"
        UserNameRequiredErrorMessage="Zadejte uživatelské jméno." PasswordRequiredErrorMessage="Zadejte heslo."
        ConfirmPasswordRequiredErrorMessage="Zadejte potvrzení hesla." EmailRequiredErrorMessage="Zadejte e-mail."
        ConfirmPasswordCompareErrorMessage="Heslo a potvrzení hesla se liší."
        DuplicateUserNameErrorMessage="Uživatelské jméno je již použito." InvalidPasswordErrorMessage="Heslo musí mít alespoň {0} znaků.">
        <WizardSteps>
            <asp:CreateUserWizardStep runat="server" Title="" />
            <asp:CompleteWizardStep runat="server" Title="" />
        </WizardSteps>
    </asp:CreateUserWizard>
</asp:Content>
