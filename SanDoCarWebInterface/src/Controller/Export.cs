/*
 * Turns the rows shown in a data-bound GridView into a file inside a folder the caller gives.
 * ExportToPDF builds an A4 PDF with a centred title above a table. ExportToText writes a heading
 * line followed by semicolon-joined header and row lines. Both take column headers from the grid's
 * Columns collection and values from each row's Cells text, so the grid must be bound before
 * either is called. The file is named File plus the extension, which is the name Index.aspx.cs
 * reads back before deleting the folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp;

namespace SanDoCarWebInterface.Controller
{
    public class Export //třída pro export dat do textových a pdf souborů
    {
        public static void ExportToPDF(string path, string heading, GridView dataGridView)
        {
            // A4 page with margins of 10 left, 10 right, 42 top and 35 bottom, in points.
            Document document = new Document(PageSize.A4, 10, 10, 42, 35);
            FileStream stream = new FileStream(path + "/File.pdf", FileMode.Create);
            PdfWriter writer = PdfWriter.GetInstance(document, stream);

            document.Open();
            // Built-in Times-Roman with code page 1250 so Central European letters in headings and
            // cells can be drawn; the font is not embedded in the file.
            BaseFont baseF = BaseFont.CreateFont(@"Times-Roman", "Cp1250", false);
            // Header cells use 10 pt black, the title 12 pt blue and data cells 8 pt black.
            iTextSharp.text.Font fontP = new iTextSharp.text.Font(baseF, 10, iTextSharp.text.Font.NORMAL, BaseColor.Black);
            iTextSharp.text.Font fontN = new iTextSharp.text.Font(baseF, 12, iTextSharp.text.Font.NORMAL, BaseColor.Blue);
            iTextSharp.text.Font fontT = new iTextSharp.text.Font(baseF, 8, iTextSharp.text.Font.NORMAL, BaseColor.Black);

            Paragraph title = new Paragraph(string.Format("{0}", heading), fontN);
            title.Alignment = Element.ALIGN_CENTER;
            // One table column per grid column; AddCell fills cells left to right and wraps after
            // that many, so the headers form the first row and each grid row becomes one table
            // row.
            PdfPTable pdfTable = new PdfPTable(dataGridView.Columns.Count);
            PdfPCell pdfPCell = new PdfPCell();
            for (int i = 0; i < dataGridView.Columns.Count; i++)
                pdfTable.AddCell(new Phrase(dataGridView.Columns[i].HeaderText, fontP));

            foreach (GridViewRow gridViewRow in dataGridView.Rows)
            {
                for (int i = 0; i < dataGridView.Columns.Count; i++)
                    pdfTable.AddCell(new Phrase(gridViewRow.Cells[i].Text, fontT));
            }

            // The title, a blank spacer paragraph and the finished table are added in that order;
            // closing the document writes the PDF to the stream.
            document.Add(title);
            document.Add(new Paragraph(" "));
            document.Add(pdfTable);
            document.Close();
            stream.Close(); // PdfWriter z iTextSharp.LGPLv2.Core soubor sám nezavře
        }

        public static void ExportToText(string path, string heading, string fileType, GridView dataGridView)
        {
            List<string> exportLines = new List<string>();
            exportLines.Add(heading);
            string writeLine = "";
            for (int i = 0; i < dataGridView.Columns.Count; i++)
                writeLine += dataGridView.Columns[i].HeaderText + ";";

            // Drops the trailing semicolon, so headers Start and End give "Start;End;" and then
            // "Start;End". With no columns the string is empty and Remove(-1) throws.
            exportLines.Add(writeLine.Remove(writeLine.Length - 1));
            writeLine = "";

            foreach (GridViewRow gridViewRow in dataGridView.Rows)
            {
                for (int i = 0; i < dataGridView.Columns.Count; i++)
                    writeLine += gridViewRow.Cells[i].Text.ToString() + ";";

                // Each row line is trimmed the same way and writeLine is reset so rows do not run
                // together.
                exportLines.Add(writeLine.Remove(writeLine.Length - 1));
                writeLine = "";
            }

            try
            {
                // Writes one line per list entry in UTF-8, replacing any file of that name.
                File.WriteAllLines(path + "\\File." + fileType, exportLines.ToArray(), Encoding.UTF8);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
