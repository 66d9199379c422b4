/*
 * Tests for the documentation model that build section trees, bodies of schema classes and
 * entities, a content table, values formatted through Revit units and ratio statuses, then check
 * the elements, texts and order they produce. Each test makes its own document and objects, so no
 * state is shared between tests. Beam, Support and Labels are the inputs of the schema class test.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.ExtensibleStorage.Framework;
using Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation;
using Xunit;
using Document = Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Document;

public class DocumentModelTests
{
    public class Support : SchemaClass
    {
        [Schema(Index = 1)]
        public string Kind { get; set; }
    }

    /// <summary>
    /// Index order (Name 1, Material 2, Spans 3, Support 4) differs from declaration order, and
    /// Comment has no SchemaAttribute, so GetDocumentElement returns null for it and the test
    /// expects it to be left out.
    /// </summary>
    public class Beam : SchemaClass
    {
        [Schema(Index = 3)]
        public int Spans { get; set; }

        public string Comment { get; set; }

        [Schema(Index = 1)]
        public string Name { get; set; }

        [Schema(Index = 4)]
        public Support Support { get; set; }

        [Schema(Index = 2)]
        public string Material { get; set; }
    }

    /// <summary>
    /// Gives "" for Spans and null for every name except Name; GetDocumentElement treats both as no
    /// label and falls back to the property name, so Spans stays "Spans" while Name becomes "Beam
    /// name".
    /// </summary>
    private class Labels : IResource
    {
        public string GetString(string name)
        {
            return name == "Name" ? "Beam name" : name == "Spans" ? "" : null;
        }
    }

    /// <summary>
    /// Throws InvalidCastException on a DocumentSection, which is why the schema test applies it
    /// only to the first three elements.
    /// </summary>
    private static string Text(DocumentElement element)
    {
        var value = (DocumentValueWithName)element;
        return value.Name + "=" + value.Value;
    }

    [Fact]
    public void NestedSectionsHaveLevelsCountsAndNames()
    {
        var document = new Document();
        var results = new DocumentSection(null, document, "Results");
        // Created after Results but given index 0, and the test expects it first in Main.
        var first = new DocumentSection(null, document, "Input", 0);
        var bending = new DocumentSection(results, document, "Bending");
        bending.Body.Elements.Add(new DocumentText("M"));
        // The second call with the same key is expected to replace the first value, leaving one
        // entry holding 2.
        results.SetAdditionalData("key", 1);
        results.SetAdditionalData("key", 2);

        Assert.Equal(new[] { first, results }, document.Main.Elements);
        Assert.Equal(new DocumentElement[] { bending }, results.Body.Elements);
        Assert.Equal(2, bending.GetLevel());
        Assert.Equal(2, bending.Title.Size);
        Assert.Equal("Bending", bending.Title.Text);
        Assert.Equal(4, document.Main.GetElementCount());
        Assert.Same(bending, results.GetSectionOfName("Bending"));
        Assert.Null(results.GetSectionOfName("Shear"));
        Assert.Equal(2, results.AdditionalData["key"]);
        Assert.Single(results.AdditionalData);
    }

    [Fact]
    public void SchemaClassBodyFollowsIndexesAndLabels()
    {
        var beam = new Beam { Name = "B1", Spans = 2, Comment = "left out", Support = new Support { Kind = "Pinned" } };

        var elements = DocumentBody.Build(beam, new Labels(), new Autodesk.Revit.DB.Document()).Elements;

        // Material was never set, so the null value becomes "" through value ?? "", giving
        // "Material=".
        Assert.Equal(new[] { "Beam name=B1", "Material=", "Spans=2" }, elements.Take(3).Select(Text));
        var section = Assert.IsType<DocumentSection>(elements[3]);
        Assert.Equal("Support", section.Name);
        Assert.Equal("Kind=Pinned", Text(section.Body.Elements.Single()));
        Assert.Equal(4, elements.Count);
    }

    [Fact]
    public void EntityBodyHasOneValuePerField()
    {
        var schemaBuilder = new SchemaBuilder(System.Guid.NewGuid());
        schemaBuilder.AddSimpleField("Designer", typeof(string));
        schemaBuilder.AddSimpleField("Revision", typeof(int));
        var entity = new Entity(schemaBuilder.Finish());
        entity.Set("Designer", "J. Smith");
        entity.Set("Revision", 3);

        // Each field's value is read through Entity.Get<T> made generic on the field's ValueType,
        // so Revision comes back as the boxed int 3 and prints "3".
        var elements = DocumentBody.Build(entity, new Autodesk.Revit.DB.Document()).Elements;

        Assert.Equal(new[] { "Designer=J. Smith", "Revision=3" }, elements.Select(Text));
    }

    [Fact]
    public void ContentTableListsTheSectionsVisibleAtTheLevel()
    {
        var document = new Document();
        var input = new DocumentSection(null, document, "Input");
        var loads = new DocumentSection(input, document, "Loads");
        // Marked Detail and built at Medium, the test expects this section to be left out of the
        // content table.
        new DocumentSection(null, document, "Details") { DetailLevel = DetailLevel.Detail };
        var contents = new DocumentContentTable(document);

        contents.Build(DetailLevel.Medium);

        var references = contents.Body.Elements.OfType<DocumentAnchorReference>().ToList();
        Assert.Equal(new[] { "Input", "Loads" }, references.Select(r => r.Text));
        Assert.Equal(new[] { input.Anchor, loads.Anchor }, references.Select(r => r.Reference));
        Assert.Equal("&nbsp;&nbsp;&nbsp;", ((DocumentText)contents.Body.Elements[3]).Text);
        Assert.Equal("Content", contents.Name);
    }

    [Fact]
    public void ValuesAreFormattedThroughTheRevitUnits()
    {
        var units = new Autodesk.Revit.DB.Document().GetUnits();

        // Through the formatter, 150 cm is 150 × 0.01 / 0.3048 ≈ 4.92 internal feet, shown in
        // metres at accuracy 0.01, which gives two decimals: "1.50".
        var length = new DocumentValueWithDescription("Length", "span", "", 150, DisplayUnitType.DUT_CENTIMETERS, UnitType.UT_Length, units);
        Assert.Equal("1.50", ((string)length.Value).Trim());
        Assert.Equal("m", length.Unit);
        Assert.Equal("0.75 m", new DocumentValueWithName("Width", 0.75, DisplayUnitType.DUT_METERS, UnitType.UT_Length, units).Value);

        units.SetFormatOptions(UnitType.UT_Length, new FormatOptions(DisplayUnitType.DUT_CENTIMETERS, UnitSymbolType.UST_NONE, 0.1));
        // With centimetres at accuracy 0.1 and no symbol, 1.5 m shows as 150 with one decimal and
        // no unit text.
        var bare = new DocumentValueWithDescription("Length", "span", "", 1.5, DisplayUnitType.DUT_METERS, UnitType.UT_Length, units);
        Assert.Equal("150.0", bare.Value);
        Assert.Equal("", bare.Unit);
        Assert.Equal(DisplayUnitType.DUT_CENTIMETERS, UnitUtilsExt.GetDisplayUnitType(units, UnitType.UT_Length));
    }

    [Fact]
    public void RatioSucceedsUpToOneAndFailsAbove()
    {
        var passed = new DocumentRatio { Name = "Bending", Value = 0.8 }.GetDocumentStatus();
        // A ratio of exactly 1 is expected to pass under the "< 1" condition, and a set
        // FormattedValue is expected to replace the plain number as the status value.
        var limit = new DocumentRatio { Value = 1, FormattedValue = "100 %" }.GetDocumentStatus();
        var failed = new DocumentRatio { Value = 1.2 }.GetDocumentStatus();

        Assert.Equal(new object[] { "Bending", "< 1", "succeeded", true, "0.8" }, new object[] { passed.Name, passed.Condition, passed.Message, passed.Correct, passed.Value });
        Assert.Equal(new object[] { "< 1", true, "100 %" }, new object[] { limit.Condition, limit.Correct, limit.Value });
        Assert.Equal(new object[] { "> 1", "failed", false }, new object[] { failed.Condition, failed.Message, failed.Correct });
    }
}
