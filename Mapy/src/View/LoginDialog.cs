namespace Mapy.View
{
    /// <summary>
    /// Přihlášení uživatele do Map; stejný dialog jako v Knize jízd.
    /// </summary>
    public class LoginDialog : KnihaJizd.View.LoginDialog
    {
    }
}
