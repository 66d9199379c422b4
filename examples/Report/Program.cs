// Writes a beam report as a Revit add-in would: one document, written as text, HTML and MHT
// into the folder given as the first argument. The Revit stand-in plays the host's part.
using System;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.ExtensibleStorage.Framework;
using Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation;
using Document = Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Document;

namespace Report
{
    /// <summary>
    /// The Index on each property is set explicitly and does not follow declaration order: Name is
    /// 1, Material 2 and Spans 3.
    /// </summary>
    public class BeamParameters : SchemaClass
    {
        [Schema(Index = 2)]
        public string Material { get; set; }

        [Schema(Index = 1)]
        public string Name { get; set; }

        [Schema(Index = 3)]
        public int Spans { get; set; }
    }

    public class Labels : IResource
    {
        /// <summary>
        /// Gives display names for two of the properties. Any other name, including "Name", gets
        /// null.
        /// </summary>
        public string GetString(string name)
        {
            return name == "Material" ? "Material grade" : name == "Spans" ? "Number of spans" : null;
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            // With no argument the report goes to the current directory. CreateDirectory does
            // nothing when the folder already exists.
            string folder = args.Length > 0 ? args[0] : ".";
            Directory.CreateDirectory(folder);
            Autodesk.Revit.DB.Document revitDocument = new Autodesk.Revit.DB.Document();
            // These units format lengths in metres to an accuracy of 0.01, with the symbol "m".
            // The value elements in the Results section below receive them.
            Units units = revitDocument.GetUnits();

            Document document = new Document { Title = "Beam B1" };
            document.Header.Elements.Add(new DocumentHeader { Title = "Beam B1", SubTitle = "Design report" });
            // The contents table goes into the header before any section exists. It is filled only
            // by the Build call near the end, once every section has been added.
            DocumentContentTable contents = new DocumentContentTable(document);
            document.Header.Elements.Add(contents);

            DocumentSection parameters = new DocumentSection(null, document, "Parameters");
            // Labels supplies "Material grade" and "Number of spans". Name gets null from it.
            DocumentBody.FillBody(new BeamParameters { Name = "B1", Material = "C30/37", Spans = 2 }, parameters.Body, new Labels(), revitDocument);

            SchemaBuilder schemaBuilder = new SchemaBuilder(new Guid("2f6c8a43-5d0e-4b7a-9c1e-7f3b2a6d4e51"));
            schemaBuilder.SetSchemaName("BeamStorage");
            schemaBuilder.AddSimpleField("Designer", typeof(string));
            schemaBuilder.AddSimpleField("Revision", typeof(int));
            // The entity keys its values by field name. Reading a field that was never set returns
            // the default value of its type.
            Entity entity = new Entity(schemaBuilder.Finish());
            entity.Set("Designer", "J. Smith");
            entity.Set("Revision", 3);
            // This section is not kept in a variable. Its Body is replaced by the body built from
            // the entity's two fields.
            new DocumentSection(null, document, "Stored data").Body = DocumentBody.Build(entity, revitDocument);

            DocumentSection results = new DocumentSection(null, document, "Results");
            results.Body.Elements.Add(new DocumentValueWithName("Span length", 6.5, DisplayUnitType.DUT_METERS, UnitType.UT_Length, units));
            // This value is given in centimetres, while the span length above is given in metres.
            results.Body.Elements.Add(new DocumentValueWithDescription("Overhang", "Cantilever length", "Right end", 120, DisplayUnitType.DUT_CENTIMETERS, UnitType.UT_Length, units));
            results.Body.Elements.Add(new DocumentRatio { Name = "Bending", Value = 0.82 });
            results.Body.Elements.Add(new DocumentRatio { Name = "Shear", Value = 1.07 });

            // The table has three rows of two cells. The first row is the header.
            DocumentTable supports = new DocumentTable(3, 2) { HeaderRowsCount = 1, Title = new DocumentTitle("Supports", 3) };
            // The cells are listed row by row. For example, i = 3 gives row 3 / 2 = 1 and column 3
            // % 2 = 1, so "0.00 m" lands in the second cell of the second row.
            string[] cells = { "Support", "Position", "A", "0.00 m", "B", "6.50 m" };
            for (int i = 0; i < cells.Length; i++)
                supports[i / 2, i % 2].Elements.Add(new DocumentText(cells[i]));
            results.Body.Elements.Add(supports);

            DocumentDiagram diagram = new DocumentDiagram("Bending moment", "M [kNm]");
            // Steps of 0.5 are exact in binary, so x reaches 6.5 exactly and the loop yields 14
            // points. The moment is 0 at both ends and peaks at 210 at x = 3 and x = 3.5.
            for (double x = 0; x <= 6.5; x += 0.5)
                diagram.Series[0].AddXY(x, 20 * x * (6.5 - x));
            diagram.SetLabelsX(UnitType.UT_Length, DisplayUnitType.DUT_METERS, revitDocument, 1);
            results.Body.Elements.Add(diagram);

            // Slab thickness over a 6 m x 4 m slab with an opening in its middle.
            DocumentMap map = new DocumentMap(UnitType.UT_Length, DisplayUnitType.DUT_CENTIMETERS) { Title = "Slab thickness" };
            // The corner thickness is 20 + x: 20 at x = 0 and 26 at x = 6. Only the corner points
            // pass true as the last argument.
            foreach (double[] corner in new[] { new[] { 0.0, 0.0 }, new[] { 6.0, 0.0 }, new[] { 6.0, 4.0 }, new[] { 0.0, 4.0 } })
                map.AddPoint(corner[0], corner[1], 20 + corner[0], true);
            // This adds 15 interior points. Because y % 2 is evaluated before the additions, odd
            // rows get one extra: (1, 1) gives 22 and (1, 2) gives 21.
            for (double x = 1; x < 6; x++)
                for (double y = 1; y < 4; y++)
                    map.AddPoint(x, y, 20 + x + y % 2);
            // AddPoint returns an int, and the hole is given as the list of the four returned
            // values.
            map.AddHole(new System.Collections.Generic.List<int> { map.AddPoint(2.5, 1.5, 23), map.AddPoint(3.5, 1.5, 24), map.AddPoint(3.5, 2.5, 24), map.AddPoint(2.5, 2.5, 23) });
            results.Body.Elements.Add(map);

            contents.Build(DetailLevel.Detail);

            // The same document is built three times, once per builder. Each output is written as
            // report.<extension> into the folder.
            foreach (DocumentBuilder builder in new DocumentBuilder[] { new TextBuilder(), new HtmlBuilder(), new MhtBuilder() })
                Console.WriteLine(builder.BuildDocument(document, revitDocument, Path.Combine(folder, "report." + builder.GetExtension()), DetailLevel.Detail));
        }
    }
}
