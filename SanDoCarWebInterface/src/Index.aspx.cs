/*
 * Shows the drives that Create.aspx.cs loaded into the session DataSet in a grid with a heading.
 * When the query string carries action=pdf, csv or txt, it also sends the same grid as a download.
 * Each export writes into a new folder named by a GUID under Export, reads the file into memory,
 * deletes the folder and sends the bytes as an attachment, so concurrent downloads do not share a
 * file.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SanDoCarWebInterface
{
    public partial class _Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            headingLabel.Visible = false;

            if (Session["user"] == null)//test přihlášení
            {
                Response.Redirect("~/Login.aspx");
            }
            // The grid is bound on every load, postbacks included, so it follows the session's
            // current DataSet; with no DataSet yet it shows no rows.
            dataGridView.DataSource = Controller.SqlData.Database;
            dataGridView.DataBind();

            if (dataGridView.Rows.Count == 0)
            {//rozhodnutí o vypisu přehledu

                headingLabel.Visible = true;
                headingLabel.Text = "Nebyly nalezeny žádné jízdy.";
            }
            else
            {                
                headingLabel.Visible = true;
                // This heading also becomes the title inside exported files.
                headingLabel.Text = "Výpis jízd pro vozidlo č. " + Controller.SqlData.CarId;
            }

            if (Request.QueryString["action"] == "pdf")
            {//stažení souboru
                // Exports read the grid bound above, so they hold exactly the rows on screen.
                string path = Directory.CreateDirectory(Server.MapPath("Export/" + Guid.NewGuid())).FullName;
                Controller.Export.ExportToPDF(path, headingLabel.Text, dataGridView);

                FileStream fs = new FileStream(path + @"/File.pdf", FileMode.Open, FileAccess.Read);
                long n = fs.Length;
                byte[] bytes = new byte[n];
                fs.Read(bytes, 0, (int)fs.Length);
                fs.Close();
                // The folder is removed before the response is written, so nothing stays on disk.
                Directory.Delete(path, true);

                Response.ContentType = "application/pdf";
                Response.AddHeader("content-disposition", "attachment; filename=Doc1.pdf");
                Response.BinaryWrite(bytes);
                Response.Flush();
                // Response.End stops the request, so the text export below never runs after a PDF.
                Response.End();
            }

            if (Request.QueryString["action"] == "csv" || Request.QueryString["action"] == "txt")
            {
                string path = Directory.CreateDirectory(Server.MapPath("Export/" + Guid.NewGuid())).FullName;
                // Only csv or txt reach here; the value is both the file's extension and the
                // download name's, and both are sent with the CSV content type.
                string fileType = Request.QueryString["action"];

                Controller.Export.ExportToText(path, headingLabel.Text, fileType, dataGridView);

                FileStream fs = new FileStream(path + @"/File." + fileType, FileMode.Open, FileAccess.Read);
                long n = fs.Length;
                byte[] bytes = new byte[n];
                fs.Read(bytes, 0, (int)fs.Length);
                fs.Close();
                Directory.Delete(path, true);

                Response.ContentType = "application/csv";
                Response.AddHeader("content-disposition", "attachment; filename=Doc1." + fileType);
                Response.BinaryWrite(bytes);
                Response.Flush();
                Response.End();
            }
        }
    }
}
