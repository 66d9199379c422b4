/*
 * Checks the plain-text builder: BuildDocuments writes one file per page-break-separated page,
 * while BuildDocument writes the whole document either to the given path or to a generated file.
 * Generated files go into a temp folder that the static DocumentBuilder cleanup methods delete
 * along with anything inside.
 */
using System.IO;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation;
using Xunit;
using Document = Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Document;

public class TextBuilderTests
{
    /// <summary>
    /// Two sections split by a page break; the first holds a name-value pair and the second a text.
    /// </summary>
    private static Document TwoPages()
    {
        var document = new Document();
        new DocumentSection(null, document, "First").Body.Elements.Add(new DocumentValueWithName("Span", "6.5 m"));
        document.Main.Elements.Add(new DocumentPageBreak());
        new DocumentSection(null, document, "Second").Body.Elements.Add(new DocumentText("end", true));
        return document;
    }

    [Fact]
    public void PageBreaksSplitTheDocumentIntoFiles()
    {
        var pages = new TextBuilder().BuildDocuments(TwoPages(), HtmlBuilderTests.RevitDocument);

        Assert.Equal(2, pages.Count);
        string first = File.ReadAllText(pages[0]), second = File.ReadAllText(pages[1]);
        Assert.Contains("First", first);
        // A named value is written as its name, a colon and a tab, then the value.
        Assert.Contains("Span:\t6.5 m", first);
        Assert.DoesNotContain("Second", first);
        Assert.Contains("Second", second);
        Assert.DoesNotContain("First", second);

        string path = Path.Combine(Path.GetTempPath(), "whole.txt");
        Assert.Equal(path, new TextBuilder().BuildDocument(TwoPages(), HtmlBuilderTests.RevitDocument, path, DetailLevel.Detail));
        Assert.Contains("Second", File.ReadAllText(path));

        var marked = new Document();
        marked.Main.Elements.Add(new DocumentText("Area m{^2}, @a {open", true));
        // The assertion expects m{^2} flattened to m2, @a to a, and a tab where the unclosed brace
        // begins.
        Assert.Contains("Area m2, a \t", File.ReadAllText(new TextBuilder().BuildDocument(marked, HtmlBuilderTests.RevitDocument)));
    }

    [Fact]
    public void GeneratedFilesLandInTheTempFoldersThatAreRemoved()
    {
        string path = new TextBuilder().BuildDocument(TwoPages(), HtmlBuilderTests.RevitDocument);

        // Without a path, BuildDocument puts its file directly inside
        // DocumentBuilder.GetTempPath().
        Assert.Equal(DocumentBuilder.GetTempPath(), Path.GetDirectoryName(path));
        Assert.True(File.Exists(path));
        DocumentBuilder.RemoveTempPath();
        // After removal the folder is asked for with false, and it must no longer exist.
        Assert.False(Directory.Exists(DocumentBuilder.GetTempPath(false)));

        string user = DocumentBuilder.GetUserTempPath();
        // The user temp folder differs from the builder's temp folder, and RemoveUserTempPath must
        // delete it even while it holds a file.
        Assert.NotEqual(DocumentBuilder.GetTempPath(false), user);
        File.WriteAllText(Path.Combine(user, "note.txt"), "");
        DocumentBuilder.RemoveUserTempPath();
        Assert.False(Directory.Exists(user));
    }
}
