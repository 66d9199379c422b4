/*
 * Writes a document tree as plain text. BuildDocument writes the title, walks the header, main
 * body and footer, and sends each visible element to a writer method by type, then saves the
 * writer's text to a file. Names, values, units and table cells are separated by tabs, and
 * PrepareText strips placeholder marks from texts. BuildDocuments turns on page-break mode, in
 * which each DocumentPageBreak saves the current text to a temp file and starts a new writer.
 * Diagrams and maps are reduced to their titles, and images produce nothing.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
    /// <summary>
    /// Document builder for simple text format.
    /// </summary>
    public class TextBuilder : DocumentBuilder
    {
        private Autodesk.Revit.DB.Document _RevitDocument;
        /// <summary>
        /// Output buffer. InitializeDocument replaces it, and SaveDocument writes its ToString() to
        /// disk using its Encoding.
        /// </summary>
        internal TextWriter writer;
        /// <summary>
        /// Temp file paths, one per page, used in page-break mode; the last entry is the page
        /// currently being written.
        /// </summary>
        private List<string> _Pages = new List<string>();

        /// <summary>
        /// Replaces &amp;nbsp; with spaces, then unwraps brace groups starting from the rightmost
        /// "{". Each {…} becomes its contents, without a leading ^, so "a{^2}" gives "a2" and
        /// nested "{x{y}}" gives "xy". A "{" with no "}" after it cuts the text off at that point.
        /// Every "@" is then removed.
        /// </summary>
        private string PrepareText(string text)
        {
            if (String.IsNullOrEmpty(text)) return text;

            if (text.IndexOf("&nbsp;") > -1)
                text = text.Replace("&nbsp;", " ");

            int i = text.LastIndexOf('{');
            while (i >= 0)
            {
                int i2 = text.IndexOf('}', i);
                if (i2 > i)
                {
                    int off = text[i + 1] == '^' ? 1 : 0;
                    var sub = text.Substring(i + 1 + off, i2 - i - off - 1);
                    text = text.Remove(i, i2 - i + 1).Insert(i, sub);
                    i = text.LastIndexOf('{');
                }
                else
                {
                    text = text.Remove(i);
                    i = text.LastIndexOf('{');
                }
            }

            return text.Replace("@", "");
        }

        private string PrepareTextOrEmpty(string text)
        {
            return text == null ? "" : PrepareText(text);
        }

        /// <summary>
        /// Null or empty writes nothing, so a missing field adds no stray tab; otherwise a trailing
        /// tab separates it from the next column.
        /// </summary>
        private string PrepareTextWithTab(string text)
        {
            return (text == null || text == "") ? "" : PrepareText(text) + "\t";
        }

        /// <summary>
        /// Tabs on both sides; used for the unit so it is separated from the value written before
        /// it, which has no trailing tab.
        /// </summary>
        private string PrepareTextBetweenTabs(string text)
        {
            return (text == null || text == "") ? "" : "\t" + PrepareText(text) + "\t";
        }

        /// <inheritdoc />
        public override string BuildDocument(Document document, Autodesk.Revit.DB.Document revitDocument, string path, DetailLevel detailLevel)
        {
            // In page-break mode the remaining text is saved to the last temp file and path is
            // ignored; otherwise it goes to path.
            _RevitDocument = revitDocument;

            InitializeDocument();
            writer.WriteLine(document.Title);

            AddHeader(document.Header, detailLevel);
            AddBody(document.Main, detailLevel);
            AddFooter(document.Footer, detailLevel);

            // Return the path where the document has been saved.
            return SaveDocument(_RespectPageBreak ? _Pages.Last() : path);
        }

        /// <summary>
        /// Page-break mode is on only for this build. The first page file is registered before
        /// writing starts, so AddPageBreak always has a current page to save.
        /// </summary>
        public override List<string> BuildDocuments(Document document, Autodesk.Revit.DB.Document revitDocument, DetailLevel detailLevel = DetailLevel.Detail)
        {
            _RevitDocument = revitDocument;
            _Pages = new List<string>();
            _RespectPageBreak = true;

            _Pages.Add(GetFileInTemp());

            InitializeDocument();
            BuildDocument(document, revitDocument, _Pages.Last(), detailLevel);

            _RespectPageBreak = false;

            return _Pages;
        }

        protected virtual string SaveDocument(string path)
        {
            // For example "out" becomes "out.txt", while "out.txt" is kept as is.
            if (!path.EndsWith("." + GetExtension()))
            {
                path = path + "." + GetExtension();
            }
            var output = writer.ToString();
            File.WriteAllText(path, output, writer.Encoding);
            return path;
        }

        public override string GetExtension()
        {
            return "txt";
        }

        /// <summary>
        /// Joins with a backslash: folder "docs" and name "report" give "docs\report".
        /// </summary>
        protected string GetPathWithoutExtension(string folder, string fileName)
        {
            return folder + "\\" + fileName;
        }

        /// <summary>
        /// MhtBuilder overrides this. Each call starts an empty writer, so it must follow the save
        /// of the previous page.
        /// </summary>
        protected virtual void InitializeDocument()
        {
            writer = new HTMLWriter(System.Text.Encoding.UTF8, HTMLWriter.HTMLType.HTML);
        }

        /// <summary>
        /// Saves the current page, starts a new writer and registers the next temp file, which
        /// receives the following text and the final save. The break is ignored when page-break
        /// mode is off.
        /// </summary>
        private void AddPageBreak(DocumentPageBreak pageBreak)
        {
            if (_RespectPageBreak && writer != null)
            {
                if (_Pages.Count > 0)
                {
                    SaveDocument(_Pages.Last());

                    InitializeDocument();
                    _Pages.Add(GetFileInTemp());
                }
            }
        }

        /// <summary>
        /// The anchor text is written before the title.
        /// </summary>
        private void AddSection(DocumentSection section, DetailLevel detailLevel)
        {
            if (!section.IsVisible(detailLevel))
                return;

            AddAnchor(section.Anchor, detailLevel);
            AddTitle(section.Title, detailLevel);
            AddBody(section.Body, detailLevel);
        }

        private void AddBody(DocumentBody body, DetailLevel detailLevel)
        {
            if (body != null)
            {
                foreach (var e in body.Elements)
                    AddElement(e, detailLevel);
            }
        }

        private void AddHeader(DocumentBody body, DetailLevel detailLevel)
        {
            if (body != null)
            {
                foreach (var e in body.Elements)
                    AddElement(e, detailLevel);
            }
        }

        private void AddFooter(DocumentBody body, DetailLevel detailLevel)
        {
            if (body != null)
            {
                foreach (var e in body.Elements)
                    AddElement(e, detailLevel);
            }
        }

        /// <summary>
        /// Order matters because DocumentStatus and DocumentValueWithDescription derive from
        /// DocumentValueWithName, which derives from DocumentValue. The more derived types are
        /// tested first; in any other order a status would be written as a plain value. A
        /// DocumentContentTable is written as an ordinary section, and unlisted element types are
        /// skipped.
        /// </summary>
        private void AddElement(DocumentElement element, DetailLevel detailLevel)
        {
            if (!element.IsVisible(detailLevel))
                return;

            if (element is DocumentTitle)
                AddTitle(element as DocumentTitle, detailLevel);
            else if (element is DocumentText)
                AddText(element as DocumentText, detailLevel);
            else if (element is DocumentStatus)
                AddStatus(element as DocumentStatus, detailLevel);
            else if (element is DocumentValueWithDescription)
                AddValueWithDescription(element as DocumentValueWithDescription, detailLevel);
            else if (element is DocumentValueWithName)
                AddValueWithName(element as DocumentValueWithName, detailLevel);
            else if (element is DocumentValue)
                AddValue(element as DocumentValue, detailLevel);
            else if (element is DocumentLineBreak)
                AddLineBreak(element as DocumentLineBreak, detailLevel);
            else if (element is DocumentTable)
                AddTable(element as DocumentTable, detailLevel);
            else if (element is DocumentAnchor)
                AddAnchor(element as DocumentAnchor, detailLevel);
            else if (element is DocumentAnchorReference)
                AddAnchorReference(element as DocumentAnchorReference, detailLevel);
            else if (element is DocumentImage)
                AddImage(element as DocumentImage, detailLevel);
            else if (element is DocumentSection)
                AddSection(element as DocumentSection, detailLevel);
            else if (element is DocumentPageBreak)
                AddPageBreak(element as DocumentPageBreak);
            else if (element is DocumentRatio)
                AddRatio(element as DocumentRatio, detailLevel);
            else if (element is DocumentDiagram)
                AddDiagram(element as DocumentDiagram, detailLevel);
            else if (element is DocumentMap)
                AddMap(element as DocumentMap, detailLevel);
        }

        /// <summary>
        /// A map has no text form, so only its title and a line break are written; diagrams are
        /// handled the same way.
        /// </summary>
        private void AddMap(DocumentMap documentMap, DetailLevel detailLevel)
        {
            if (!documentMap.IsVisible(detailLevel))
                return;

            writer.Write(documentMap.Title);

            AddLineBreak();
        }

        private void AddDiagram(DocumentDiagram documentDiagram, DetailLevel detailLevel)
        {
            if (!documentDiagram.IsVisible(detailLevel))
                return;

            writer.Write(documentDiagram.Title);

            AddLineBreak();
        }

        private void AddRatio(DocumentRatio documentRatio, DetailLevel detailLevel)
        {
            AddStatus(documentRatio.GetDocumentStatus(), detailLevel);
        }

        private void AddImage(DocumentImage image, DetailLevel detailLevel)
        {
            if (!image.IsVisible(detailLevel))
                return;
        }

        private void AddLineBreak(DocumentLineBreak lineBreak, DetailLevel detailLevel)
        {
            if (!lineBreak.IsVisible(detailLevel))
                return;

            AddLineBreak();
        }

        private void AddLineBreak()
        {
            writer.WriteLine();
        }

        /// <summary>
        /// A blank line comes before each title to set it apart from the content above.
        /// </summary>
        private void AddTitle(DocumentTitle title, DetailLevel detailLevel)
        {
            if (!title.IsVisible(detailLevel))
                return;

            AddLineBreak();

            this.writer.WriteLine(PrepareTextOrEmpty(title.Text));
        }

        private void AddText(DocumentText text, DetailLevel detailLevel)
        {
            if (!text.IsVisible(detailLevel))
                return;

            writer.Write(PrepareTextWithTab(text.Text));

            if (text.AddLineBreak)
                AddLineBreak();
        }

        /// <summary>
        /// Anchors held as values go through the anchor methods; anything else is written with
        /// ToString(), so Value must not be null.
        /// </summary>
        private void AddValue(DocumentValue value, DetailLevel detailLevel)
        {
            if (!value.IsVisible(detailLevel))
                return;

            if (value.Value is DocumentAnchor)
                AddAnchor(value.Value as DocumentAnchor, detailLevel);
            else if (value.Value is DocumentAnchorReference)
                AddAnchorReference(value.Value as DocumentAnchorReference, detailLevel);
            else
                writer.Write(PrepareTextOrEmpty(value.Value.ToString()));

            if (value.AddLineBreak)
                writer.WriteLine();
        }

        /// <summary>
        /// Writes the name, a tab and the value, then always ends the line; if AddLineBreak is also
        /// set, the value's own break adds an empty line.
        /// </summary>
        private void AddValueWithName(DocumentValueWithName value, DetailLevel detailLevel)
        {
            if (!value.IsVisible(detailLevel))
                return;

            // Name

            writer.Write(PrepareTextWithTab(value.GetNameWithPostfix()));

            // Value

            AddValue(value, detailLevel);


            AddLineBreak();
        }

        /// <summary>
        /// Columns are name, value, unit, description and note; an empty field writes nothing at
        /// all.
        /// </summary>
        private void AddValueWithDescription(DocumentValueWithDescription value, DetailLevel detailLevel)
        {
            if (!value.IsVisible(detailLevel))
                return;

            // Name

            writer.Write(PrepareTextWithTab(value.GetNameWithPostfix()));

            // Value

            AddValue(value, detailLevel);

            // Unit, Description, Note

            writer.Write(PrepareTextBetweenTabs(value.Unit) + PrepareTextWithTab(value.Description) + PrepareTextWithTab(value.Note));

            AddLineBreak();
        }

        /// <summary>
        /// Writes name, condition, message and value, each followed by a tab except the value,
        /// which ends the line.
        /// </summary>
        private void AddStatus(DocumentStatus value, DetailLevel detailLevel)
        {
            if (!value.IsVisible(detailLevel))
                return;

            // Name

            writer.Write(PrepareTextWithTab(value.GetNameWithPostfix()));

            // Status

            writer.Write(PrepareTextWithTab(value.Condition));

            // Message

            writer.Write(PrepareTextWithTab(value.Message));

            // Value

            AddValue(value, detailLevel);


            AddLineBreak();
        }

        private void AddAnchor(DocumentAnchor anchor, DetailLevel detailLevel)
        {
            if (!anchor.IsVisible(detailLevel))
                return;

            writer.Write(PrepareTextOrEmpty(anchor.Text));
        }

        /// <summary>
        /// Only the reference text is written, because plain text has no link target.
        /// </summary>
        private void AddAnchorReference(DocumentAnchorReference reference, DetailLevel detailLevel)
        {
            if (!reference.IsVisible(detailLevel))
                return;

            // Reference based on anchor text.

            writer.Write(PrepareTextOrEmpty(reference.Text));
        }

        private void AddTable(DocumentTable docTable, DetailLevel detailLevel)
        {
            if (!docTable.IsVisible(detailLevel))
                return;

            // A table with no rows or no columns is skipped together with its title.
            if (docTable.RowsCount == 0 || docTable.ColumnsCount == 0)
                return;

            if (docTable.Title != null)
            {
                AddTitle(docTable.Title, detailLevel);
            }

            // Disable page break inside the table

            bool bckRespectPageBreak = _RespectPageBreak;
            // Page breaks inside cells are ignored, so a table is never split across page files;
            // the previous mode is restored afterwards.
            _RespectPageBreak = false;

            // For each row
            for (int row = 0; row < docTable.RowsCount; row++)
            {
                // For each column
                for (int column = 0; column < docTable.ColumnsCount; column++)
                {
                    // Each cell is a body written in full and followed by a tab, so every row ends
                    // with a trailing tab before its line break.
                    AddBody(docTable[row, column], detailLevel);
                    writer.Write("\t");
                }

                AddLineBreak();
            }

            AddLineBreak();

            _RespectPageBreak = bckRespectPageBreak;
        }
    }
}
