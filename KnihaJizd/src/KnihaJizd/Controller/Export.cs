/*
 * Exports the rows of a DataGridView either as semicolon-separated text or as an A4 PDF table.
 * Both methods first reject an empty grid, then ask for a target path with a save dialog and
 * return without writing on cancel. They walk every grid column except the last and every row
 * except the new-row placeholder, and print the columns at indices Count-2 and Count-4 with two
 * decimals. After writing, each method asks whether to open the file and passes it to the shell.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace KnihaJizd.Controller
{
    class Export
    {
        public static void ExportToText(DataGridView dataGridView)
        {

            // RowCount includes the new-row placeholder when the grid allows adding rows, so this
            // check only catches a grid that has no rows at all.
            if (dataGridView.RowCount < 1)
            {
                MyMessage.ShowError("Nebyly nalezeny žádné jízdy pro export.");
                return;
            }

            string filename = "";

            // The dialog is disposed as soon as the path is read.
            using (SaveFileDialog saveDialog = new SaveFileDialog())
            {
                saveDialog.FileName = "export";
                saveDialog.Filter = "CSV soubory (*.csv)|*.csv|Textové soubory (*.txt)|*.txt";

                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    filename = saveDialog.FileName;
                }
                else
                {
                    return;
                }
            }

            List<string> lines = new List<String>();
            String line = "";

            // The last grid column is left out of both the header and the rows; with 7 columns,
            // indices 0 to 5 are exported.
            for (int i = 0; i < dataGridView.Columns.Count - 1; i++)
            {
                line = line + dataGridView.Columns[i].HeaderText + ";";
            }
            // Remove drops the trailing separator, so "A;B;" becomes "A;B".
            lines.Add(line.Remove(line.Length - 1));

            line = "";

            foreach (DataGridViewRow row in dataGridView.Rows)
            {

                if (!row.IsNewRow)
                {
                    for (int i = 0; i < dataGridView.Columns.Count - 1; i++)
                    {
                        // With 7 columns this formats indices 5 and 3 as {0:0.00}, so 12.5 becomes
                        // 12.50 using the current culture's decimal mark; other cells use plain
                        // ToString.
                        if (i == dataGridView.Columns.Count - 2 || i == dataGridView.Columns.Count - 4)
                            line = line + String.Format("{0:0.00}", row.Cells[i].Value) + ";";
                        else
                            line = line + row.Cells[i].Value.ToString() + ";";
                    }
                    lines.Add(line.Remove(line.Length - 1));
                    // The reset makes each row start from an empty string instead of appending to
                    // the previous one.
                    line = "";
                }
            }

            try
            {
                // Encoding.UTF8 writes a byte order mark, and any failure while writing or while
                // launching the file shows the same single error.
                System.IO.File.WriteAllLines(filename, lines.ToArray(), Encoding.UTF8);
                if (MyMessage.ShowQuestion("Textový dokument byl vytvořen, chcete ho otevřít?"))
                {
                    // Process.Start on a document path opens it with the program associated with
                    // its extension.
                    System.Diagnostics.Process.Start(filename);
                }
            }
            catch (Exception)
            {
                MyMessage.ShowError("Dokument se nepodařilo vytvořit");
            }
        }

        public static void ExportToPDF(DataGridView dataGridView)
        {

            if (dataGridView.RowCount < 1)
            {
                MyMessage.ShowError("Nebyly nalezeny žádné jízdy pro export.");
                return;
            }

            string filename = "";

            using (SaveFileDialog saveDialog = new SaveFileDialog())
            {
                saveDialog.FileName = "export.pdf";
                saveDialog.Filter = "PDF soubory (*.pdf)|*.pdf";

                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    filename = saveDialog.FileName;
                }
                else
                {
                    return;
                }
            }            
            
            // A4 page with margins of 10 points left and right, 42 at the top and 35 at the
            // bottom.
            Document doc = new Document(PageSize.A4, 10f, 10f, 42f, 35f);
            FileStream stream = new FileStream(filename, FileMode.Create);
            PdfWriter writer = PdfWriter.GetInstance(doc, stream);

            doc.Open();

            // The CP1250 encoding lets the built-in Times Roman render Czech diacritics; false
            // means the font is not embedded in the file.
            BaseFont cz_roman = BaseFont.CreateFont(BaseFont.TIMES_ROMAN, BaseFont.CP1250, false);
            Font cz_roman_10 = new Font(cz_roman, 10, Font.NORMAL, BaseColor.Black);
            Font cz_roman_12_blue = new Font(cz_roman, 12, Font.NORMAL, BaseColor.Blue);
            Font cz_roman_8 = new Font(cz_roman, 8, Font.NORMAL, BaseColor.Black);


            // The heading shows CreateDialog.Car_id, and the trailing newline leaves space above
            // the table.
            Paragraph p1 = new Paragraph(String.Format("Výpis jízd pro vozidlo č. {0} \n ", CreateDialog.Car_id), cz_roman_12_blue);
            p1.Alignment = Element.ALIGN_CENTER;
            // AddCell fills cells left to right and wraps after this many, so the header and each
            // data row take exactly one table row.
            PdfPTable table = new PdfPTable(dataGridView.Columns.Count-1);

            PdfPCell cell = new PdfPCell();

            for (int i = 0; i < dataGridView.Columns.Count-1; i++)
            {
                // Header cells use the 10 point font and data cells the 8 point font.
                table.AddCell(new Phrase(dataGridView.Columns[i].HeaderText,cz_roman_10));
            }

            foreach (DataGridViewRow row in dataGridView.Rows)
            {

                if (!row.IsNewRow)
                {
                    for (int i = 0; i < dataGridView.Columns.Count - 1; i++)
                    {
                        if (i == dataGridView.Columns.Count - 2 || i == dataGridView.Columns.Count - 4)
                            table.AddCell(new Phrase(String.Format("{0:0.00}", row.Cells[i].Value), cz_roman_8));
                        else
                            table.AddCell(new Phrase(row.Cells[i].Value.ToString(),cz_roman_8));

                    }

                }
            }

            // The heading is added before the table, and the order of Add calls sets the order on
            // the page.
            doc.Add(p1);
            doc.Add(table);
            // Close flushes the writer; the stream is closed here, since PdfWriter of
            // iTextSharp.LGPLv2.Core leaves it open, so the file is released before it is opened below.
            doc.Close();
            stream.Close();

            if (MyMessage.ShowQuestion("Dokument PDF byl vytvořen, chcete ho otevřít?"))
            {
                System.Diagnostics.Process.Start(filename);
            }
        }
    }
}
