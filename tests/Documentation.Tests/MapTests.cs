/*
 * Checks how diagrams and contour maps are drawn, how map nodes are triangulated and how contour
 * legends split values into colour bands. Drawing is checked by rendering an element into an HTML
 * page through HtmlBuilderTests.Build and reading every pixel back, so a series or legend colour
 * counts as drawn when at least one pixel has exactly that RGB value. The mesh and legend tests
 * call Mesh and MapsGenerator directly on the nodes of HtmlBuilderTests.Square.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation;
using Xunit;
using Color = Autodesk.Revit.DB.Color;
using Document = Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Document;
using Mesh = Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Mesh.Mesh;

public class MapTests
{
    /// <summary>
    /// Builds an HTML page holding the element and returns the colours of the image it shows.
    /// </summary>
    private static HashSet<int> ImageColours(DocumentElement element)
    {
        var document = new Document();
        document.Main.Elements.Add(element);
        // The img src is joined to the system temp folder, where Build places the page.
        string source = Regex.Match(HtmlBuilderTests.Build(new HtmlBuilder(), document), "<img src=\"([^\"]+)\"").Groups[1].Value;
        using (var image = new Bitmap(Path.Combine(Path.GetTempPath(), source)))
        {
            var colours = new HashSet<int>();
            // The alpha byte is masked off so pixels compare as plain 0xRRGGBB values.
            for (int x = 0; x < image.Width; x++)
                for (int y = 0; y < image.Height; y++)
                    colours.Add(image.GetPixel(x, y).ToArgb() & 0xFFFFFF);
            return colours;
        }
    }

    private static int Rgb(Color colour)
    {
        // Packs a Revit colour into the same form, e.g. (200, 0, 0) gives 0xC80000.
        return colour.Red << 16 | colour.Green << 8 | colour.Blue;
    }

    [Fact]
    public void DiagramIsDrawnWithItsSeriesAndUnitLabels()
    {
        var diagram = new DocumentDiagram("Moment", "M");
        var limit = new DocumentDiagramSeries("Limit") { DiagramType = DiagramType.Column, Color = new Color(0, 160, 0), Width = 4 };
        diagram.Series.Add(limit);
        // Ten points at x = 0, 0.5 … 4.5; Series[0] gets i*(9-i), rising to 20 at i = 4 and 5,
        // beside a flat limit of 15.
        for (int i = 0; i <= 9; i++)
        {
            diagram.Series[0].AddXY(i / 2.0, i * (9 - i));
            limit.AddXY(i / 2.0, 15);
        }
        diagram.Series[0].Color = new Color(200, 0, 0);

        // With x spanning 0 to 4.5, the labels expected are the whole metres 1 to 4 written with
        // two decimals.
        diagram.SetLabelsX(UnitType.UT_Length, DisplayUnitType.DUT_METERS, HtmlBuilderTests.RevitDocument, 1);
        HashSet<int> colours = ImageColours(diagram);

        Assert.Equal(new[] { "1.00 m", "2.00 m", "3.00 m", "4.00 m" }, diagram.AxisX.Labels.Select(l => l.Text));
        // Both the red given to Series[0] and the green of the limit series must appear among the
        // pixels.
        Assert.Contains(0xC80000, colours);
        Assert.Contains(0x00A000, colours);
    }

    [Fact]
    public void MapIsDrawnWithItsLegendColours()
    {
        DocumentMap map = HtmlBuilderTests.Square();

        HashSet<int> colours = ImageColours(map);

        Assert.All(map.PositiveValuesColors, colour => Assert.Contains(Rgb(colour), colours));

        var grid = new DocumentMap(UnitType.UT_Length, DisplayUnitType.DUT_METERS);
        // A 45 by 45 grid in which node n sits at (n % 45, n / 45) with a value equal to its x, so
        // values run 0 to 44 across each row.
        for (int n = 0; n < 45 * 45; n++)
            grid.AddPoint(n % 45, n / 45, n % 45);
        // The contour runs through the four corner nodes: 0 at (0,0), 44 at (44,0), 2024 at
        // (44,44) and 1980 at (0,44).
        grid.DefineContour(new List<int> { 0, 44, 45 * 45 - 1, 45 * 44 });
        colours = ImageColours(grid);
        Assert.All(grid.PositiveValuesColors, colour => Assert.Contains(Rgb(colour), colours));
    }

    [Fact]
    public void SquareWithACentreNodeIsSplitIntoFourTriangles()
    {
        // Nodes 0 to 3 form the contour and node 4 lies inside it, so the mesh is expected to fan
        // into four triangles that all share node 4.
        var mesh = Mesh.GenerateMesh(HtmlBuilderTests.Square().GetNodes(), new List<int> { 0, 1, 2, 3 });

        // Each triangle's indexes are sorted and the triangles are then sorted, so the comparison
        // ignores winding and output order.
        var triangles = mesh.GetFilteredTrianglesIndexRepresentation().Select(t => string.Join(",", t.OrderBy(i => i))).OrderBy(t => t);

        Assert.Equal(new[] { "0,1,4", "0,3,4", "1,2,4", "2,3,4" }, triangles);
    }

    [Theory]
    [InlineData(1, 5, "P0 P1 P2 P3 P4", "1 1.8 2.6 3.4 4.2 5")]
    [InlineData(-5, -1, "M4 M3 M2 M1 M0", "-5 -4.2 -3.4 -2.6 -1.8 -1")]
    [InlineData(-2, 4, "M1 P0 P1 P2 P3 P4", "-2 -1 0.8 1.6 2.4 3.2 4")]
    [InlineData(-4, 2, "M4 M3 M2 M1 M0 P1", "-4 -3.2 -2.4 -1.6 -0.8 1 2")]
    [InlineData(3, 3, "P0", "3 3")]
    public void LegendBreaksBoundItsColours(double low, double high, string legendColours, string breakValues)
    {
        // Node 0 gets low, node 2 gets high and the rest the midpoint; e.g. low 1 and high 5 give
        // 1, 3, 5, 3, 3.
        List<XYZ> nodes = HtmlBuilderTests.Square().GetNodes().Select((p, i) => new XYZ(p.X, p.Y, i == 0 ? low : i == 2 ? high : (low + high) / 2)).ToList();
        var plus = new List<Color>();
        var minus = new List<Color>();
        MapsGenerator.InitColors(plus, minus, 5);
        var legend = new List<Color>();
        var breaks = new List<double>();

        var bands = MapsGenerator.DrawContourMapPlusMinus(nodes, new List<int> { 0, 1, 2, 3 }, Mesh.GenerateMesh(nodes, new List<int> { 0, 1, 2, 3 }).GetFilteredTrianglesIndexRepresentation(), plus, minus, legend, breaks);

        // Each legend colour is named P or M with its index in the plus or minus list filled by
        // InitColors.
        Assert.Equal(legendColours, string.Join(" ", legend.Select(c => plus.Contains(c) ? "P" + plus.IndexOf(c) : "M" + minus.IndexOf(c))));
        // Breaks are rounded to six places to hide floating error; e.g. 1 to 5 over five positive
        // colours steps by 0.8.
        Assert.Equal(breakValues, string.Join(" ", breaks.Select(b => System.Math.Round(b, 6))));
        Assert.NotEmpty(bands);
    }
}
