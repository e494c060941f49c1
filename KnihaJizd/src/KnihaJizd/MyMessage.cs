/*
 * Static wrappers around MessageBox.Show that give the application's error, information, warning
 * and yes/no question dialogs their Czech captions and matching icons, so callers pass only the
 * message text.
 */
namespace KnihaJizd
{
    using System.Windows.Forms;

    public delegate void UpdateGridEventHandler();

    //zprava pro aplikaci
    public class MyMessage
    {
        //chybova hlaska
        public static void ShowError(string errorMessage)
        {
            MessageBox.Show(errorMessage, "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        //informacni hlaska
        public static void ShowInfo(string infoMessage)
        {
            MessageBox.Show(infoMessage, "Informace", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        //varovani hlaska
        public static void ShowWarning(string warningMessage)
        {
            MessageBox.Show(warningMessage, "Varování", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        //otazka
        // true - yes
        // false - no
        public static bool ShowQuestion(string questionMessage)
        {
            // Returns true only when the result is Yes; any other DialogResult gives false.
            if (MessageBox.Show(questionMessage, "Dotaz", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
