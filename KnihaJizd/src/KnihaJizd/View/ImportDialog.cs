/*
 * Fills the checked list with the names that import.CheckFiles returns for the configured import
 * folder. On the import click, the ticked names are parsed together into one DriveList, which is
 * passed to import.ImportData; the dialog closes with OK only when that call returns true.
 */
using System;
using System.Windows.Forms;
using KnihaJizd.Controller;
using KnihaJizd.Interface;
using KnihaJizd.Model;
using KnihaJizd.Properties;

namespace KnihaJizd.View {
    /// <summary>
    /// Lists the files of the import folder; the ticked ones are parsed and their drives stored.
    /// </summary>
    public partial class ImportDialog:Form {
        private IImport import = new Import();

        public ImportDialog() {
            InitializeComponent();
            foreach(string file in import.CheckFiles(Settings.Default.ImportPath)) {
                checkedListBox.Items.Add(file);
            }
        }

        private void importButton_Click(object sender, EventArgs e) {
            // With nothing ticked the parser is never called.
            if(checkedListBox.CheckedItems.Count == 0) {
                MyMessage.ShowWarning("Vyberte soubory pro import.");
                return;
            }
            DriveList driveList;
            Cursor = Cursors.WaitCursor;
            try {
                driveList = new Parser().Parse(checkedListBox.CheckedItems);
            } catch(Exception ex) {
                // The wait cursor is reset on both the failure and success paths before any
                // message box appears.
                Cursor = Cursors.Default;
                MyMessage.ShowError("Soubory se nepodařilo načíst.\n" + ex.Message);
                return;
            }
            Cursor = Cursors.Default;
            if(driveList.DriveDict.Count == 0) {
                MyMessage.ShowInfo("Ve vybraných souborech nebyly nalezeny žádné jízdy.");
                return;
            }
            // When ImportData returns false the dialog stays open with the same ticks.
            if(import.ImportData(driveList)) {
                MyMessage.ShowInfo("Jízdy byly importovány.");
                DialogResult = DialogResult.OK;
            }
        }
    }
}
