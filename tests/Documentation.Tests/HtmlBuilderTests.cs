/*
 * Exercises the HTML and MHT writers by building documentation models in memory, writing them
 * through a builder to temporary files and matching the written markup with substrings and regular
 * expressions. The shared helpers Build, Square and RevitDocument are also used by the map and
 * text tests, so their signatures and the node order of Square are relied on there. Test
 * parallelization is switched off for the whole assembly because one test swaps the static
 * HtmlBuilder.StyleSheet, which every concurrent build would otherwise see, and another deletes
 * the shared temp folders.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation;
using Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML;
using Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors;
using Xunit;
using Document = Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Document;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A test of WPF image conversion, which does not run under Mono.
/// </summary>
public sealed class WpfFactAttribute : FactAttribute
{
    /// <summary>
    /// Mono is detected by whether the Mono.Runtime type can be found; setting Skip makes xUnit
    /// report the test as skipped instead of running it.
    /// </summary>
    public WpfFactAttribute()
    {
        if (Type.GetType("Mono.Runtime") != null)
            Skip = "WPF (PresentationCore) does not run under Mono";
    }
}

public class HtmlBuilderTests
{
    /// <summary>
    /// One Revit document shared by every build in the assembly; each builder takes it alongside
    /// the documentation model.
    /// </summary>
    internal static readonly Autodesk.Revit.DB.Document RevitDocument = new Autodesk.Revit.DB.Document();

    /// <summary>
    /// Each call writes to a fresh temp file named by a new GUID plus the builder's own extension,
    /// so calls never collide, then reads back the file at the path BuildDocument returns rather
    /// than the one requested.
    /// </summary>
    internal static string Build(DocumentBuilder builder, Document document, DetailLevel level = DetailLevel.Detail)
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + "." + builder.GetExtension());
        return File.ReadAllText(builder.BuildDocument(document, RevitDocument, path, level));
    }

    /// <summary>
    /// The corners (0,0), (4,0), (4,4) and (0,4) carry values 1, 2, 3, 2 and are the nodes 0 to 3;
    /// node 4 at the centre (2,2), value 2, is the only one added without the true flag, and
    /// MapTests relies on it being index 4.
    /// </summary>
    internal static DocumentMap Square()
    {
        var map = new DocumentMap(UnitType.UT_Length, DisplayUnitType.DUT_METERS);
        map.AddPoint(0, 0, 1, true);
        map.AddPoint(4, 0, 2, true);
        map.AddPoint(4, 4, 3, true);
        map.AddPoint(0, 4, 2, true);
        map.AddPoint(2, 2, 2);
        return map;
    }

    [Fact]
    public void PageShowsTheDocumentModel()
    {
        var document = new Document { Title = "Report" };
        document.Header.Elements.Add(new DocumentHeader { Title = "Beam B1", SubTitle = "Design" });
        // The contents table is added to the header before the section exists, and its Build runs
        // only after the section is filled; the href assertion below expects it to list the
        // Results section.
        var contents = new DocumentContentTable(document);
        document.Header.Elements.Add(contents);
        var section = new DocumentSection(null, document, "Results");
        // The {^2} markup is expected to come out as a superscript 2.
        section.Body.Elements.Add(new DocumentText("Area in m{^2}", true));
        section.Body.Elements.Add(new DocumentValueWithName("Span", "6.5 m"));
        // A ratio of 0.8 is expected to render with a class ending in message_true and the word
        // succeeded.
        section.Body.Elements.Add(new DocumentRatio { Name = "Bending", Value = 0.8 });
        // With HeaderRowsCount 1 the first row is written with the header class, and each of its
        // two cells is expected with width 50%.
        var table = new DocumentTable(2, 2) { HeaderRowsCount = 1 };
        table[0, 0].Elements.Add(new DocumentText("Support"));
        table[1, 0].Elements.Add(new DocumentText("A"));
        section.Body.Elements.Add(table);
        contents.Build(DetailLevel.Detail);

        string page = Build(new HtmlBuilder(), document);

        Assert.Contains("<title>", page);
        Assert.Matches("<h1[^>]*>\\s*Results", page);
        Assert.Contains("m<sup>2</sup>", page);
        Assert.Matches("Span:</span></td><td[^>]*><span[^>]*>6.5 m</span>", page);
        Assert.Matches("class=\"[a-z_]*message_true\">succeeded", page);
        Assert.Matches("<tr class=\"header\">\\s*<td class=\"header\" width=\"50%\"><span[^>]*>Support", page);
        Assert.Contains("href=\"#" + section.Anchor.Name + "\">Results</a>", page);
        Assert.Contains("name=\"" + section.Anchor.Name + "\"", page);
        Assert.Matches("header_main\">Beam B1</span><span [^>]*>Design", page);
    }

    [Fact]
    public void MhtCarriesItsImagesAtTheLocationsTheyAreShownFrom()
    {
        var document = new Document();
        document.Main.Elements.Add(Square());

        // The MHT body is quoted-printable encoded, hence =3D for each equals sign; the img src
        // must be a file URI that a base64 PNG part names as its Content-Location.
        string mht = Build(new MhtBuilder(), document);

        string source = Regex.Match(mht, "<img src=3D\"([^\"]+)\"").Groups[1].Value;
        Assert.StartsWith("file:///", source);
        Match part = Regex.Match(mht, "Content-Type: image/png\r?\nContent-Transfer-Encoding: base64\r?\nContent-Location: (\\S+)\r?\n\r?\n(\\S+)");
        Assert.Equal(source, part.Groups[1].Value);
        // The decoded part must begin with the four-byte PNG signature.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, Convert.FromBase64String(part.Groups[2].Value).Take(4));
        Assert.Contains("<html xmlns=3D\"http://www.w3.org/1999/xhtml\">", mht);
        // The archive must end with its closing multipart boundary.
        Assert.EndsWith("------=_NextPart_00000_B0BA7--", mht.TrimEnd());
    }

    [Fact]
    public void PageBreaksSplitTheDocumentIntoWholePages()
    {
        var document = new Document { Title = "Report" };
        document.Header.Elements.Add(new DocumentText("Opening words"));
        new DocumentSection(null, document, "First");
        document.Main.Elements.Add(new DocumentPageBreak());
        new DocumentSection(null, document, "Second").Body.Elements.Add(Square());
        document.Footer.Elements.Add(new DocumentText("Closing words"));

        // BuildDocuments returns one file per page; the header is expected only on the first page,
        // the footer only on the last and the title on every page, while only the page holding the
        // map embeds a PNG part.
        var pages = new MhtBuilder().BuildDocuments(document, RevitDocument).Select(File.ReadAllText).ToList();

        Assert.Equal(2, pages.Count);
        foreach (string page in pages)
        {
            Assert.Contains("<html ", page);
            Assert.Contains("</html>", page);
            Assert.Matches("<title>\\s*Report\\s*</title>", page);
        }
        Assert.Contains("Opening words", pages[0]);
        Assert.Contains("First", pages[0]);
        Assert.DoesNotContain("Second", pages[0]);
        Assert.DoesNotContain("Closing words", pages[0]);
        Assert.DoesNotContain("image/png", pages[0]);
        Assert.DoesNotContain("Opening words", pages[1]);
        Assert.DoesNotContain("First", pages[1]);
        Assert.Contains("Second", pages[1]);
        Assert.Contains("Closing words", pages[1]);
        Assert.Contains("Content-Type: image/png", pages[1]);
    }

    [Fact]
    public void AnchorsTablesAndDetailLevelsDecideWhatIsWritten()
    {
        var document = new Document();
        var anchor = new DocumentAnchor("target", "Target");
        document.Main.Elements.Add(anchor);
        document.Main.Elements.Add(new DocumentAnchorReference(anchor, "Go"));
        document.Main.Elements.Add(new DocumentTable(0, 0));
        new DocumentSection(null, document, "Details") { DetailLevel = DetailLevel.Detail };
        new DocumentSection(null, document, "Summary") { DetailLevel = DetailLevel.Medium };

        // At Medium level the Detail section is left out and the Medium one kept, and the empty 0
        // by 0 table writes no table tag at all.
        string page = Build(new HtmlBuilder(), document, DetailLevel.Medium);

        Assert.Contains("<a name=\"target\">Target</a>", page);
        Assert.Contains("<a href=\"#target\">Go</a>", page);
        Assert.DoesNotContain("<table", page);
        Assert.DoesNotContain("Details", page);
        Assert.Contains("Summary", page);
    }

    [Fact]
    public void DefaultStyleSheetIsEmbeddedAndARootedOneIsUsedAsGiven()
    {
        string page = Build(new HtmlBuilder(), new Document());
        // With the default style sheet its rules are written into the page, which the
        // status_message_true rule shows.
        Assert.Contains("span.status_message_true", page);

        string css = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".css");
        File.WriteAllText(css, "span.own_rule { color: red; }");
        // StyleSheet is static, so the finally block restores the default name; without it every
        // later build would embed this file.
        HtmlBuilder.StyleSheet = css;
        try
        {
            page = Build(new HtmlBuilder(), new Document());
        }
        finally
        {
            HtmlBuilder.StyleSheet = "HtmlDefaultStyle.css";
        }
        Assert.Contains("span.own_rule", page);
        Assert.DoesNotContain("status_message_true", page);

        // An empty using block is enough for HeadJavaScript to put a script tag with the given src
        // into the writer's text.
        var writer = new HTMLWriter(System.Text.Encoding.UTF8);
        using (new HeadJavaScript(writer, "chart.js"))
        {
        }
        Assert.Contains("src=\"chart.js\"", writer.ToString());
    }

    [WpfFact]
    public void ImagesAreCopiedBesideThePage()
    {
        var document = new Document();
        // The img src written for the image is taken as relative to the page's folder and must
        // name an existing file there.
        document.Main.Elements.Add(new DocumentImage(new Uri(HtmlBuilder.GetBitmapHeader())));
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".html");

        string page = File.ReadAllText(new HtmlBuilder().BuildDocument(document, RevitDocument, path, DetailLevel.Detail));

        string source = Regex.Match(page, "<img src=\"([^\"]+)\"").Groups[1].Value;
        Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(path), source)));
    }
}
