<%@ Page Title="Změna hesla" Language="C#" MasterPageFile="~/SiteMaster.master" AutoEventWireup="true" CodeBehind="ChangePassword.aspx.cs" Inherits="SanDoCarWebInterface.Account.ChangePassword" %>
<script runat="server">
    // Mono ChangePassword.SuccessPageUrl nepoužívá: po změně hesla přejdeme na stránku úspěchu sami
    protected void ChangeUserPassword_ChangedPassword(object sender, EventArgs e)
    {
        Response.Redirect(ChangeUserPassword.SuccessPageUrl);
    }
</script>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <h2>Změna hesla</h2>
    <asp:ChangePassword ID="ChangeUserPassword" runat="server" EnableViewState="false" OnChangedPassword="ChangeUserPassword_ChangedPassword" ChangePasswordTitleText=""
        PasswordLabelText="Staré heslo:" NewPasswordLabelText="Nové heslo:" ConfirmNewPasswordLabelText="Potvrzení nového hesla:"
        ChangePasswordButtonText="Změnit heslo" CancelButtonText="Zrušit" CancelDestinationPageUrl="~/"
        SuccessPageUrl="~/Account/ChangePasswordSuccess.aspx"
        ChangePasswordFailureText="Heslo je špatné nebo nové heslo nevyhovuje (alespoň {0} znaků)."
        PasswordRequiredErrorMessage="Zadejte staré heslo." NewPasswordRequiredErrorMessage="Zadejte nové heslo."
        ConfirmPasswordRequiredErrorMessage="Zadejte potvrzení nového hesla."
        ConfirmPasswordCompareErrorMessage="Nové heslo a jeho potvrzení se liší." />
</asp:Content>
