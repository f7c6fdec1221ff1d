// Stand-in for the Microsoft Word interop types that the import calls. Word is a host program reached
// by COM and is absent here. Documents.Open reads the text of a .docx, each paragraph ended by '\r'
// as Word gives Content.Text; nothing else of Word is stood in for.
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Word
{
    public enum WdSaveOptions { wdDoNotSaveChanges = 0 }

    public interface Document
    {
        Range Content { get; }
        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public class Range
    {
        public string Text { get; set; }
    }

    public class DocumentClass : Document
    {
        public Range Content { get; } = new Range { Text = "" };
        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) { }
    }

    public class Documents
    {
        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly,
            ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate,
            ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate,
            ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair,
            ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
            var text = new StringBuilder();
            using (ZipArchive docx = ZipFile.OpenRead(FileName.ToString()))
            using (var stream = docx.GetEntry("word/document.xml").Open())
            {
                foreach (XElement paragraph in XDocument.Load(stream).Descendants(w + "p"))
                {
                    foreach (XElement run in paragraph.Descendants().Where(e => e.Name == w + "t" || e.Name == w + "tab"))
                        text.Append(run.Name == w + "t" ? run.Value : "\t");
                    text.Append('\r');
                }
            }
            var doc = new DocumentClass();
            doc.Content.Text = text.ToString();
            return doc;
        }
    }

    public class ApplicationClass
    {
        public Documents Documents { get; } = new Documents();
        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) { }
    }
}
