/*
 * Holds the data for a chart: named series of X/Y points, two axes, and display settings that
 * default to 400 by 300. SetLabelsX and SetLabelsY collect the X or Y list of every series and
 * pass them to the matching axis. The axis finds the overall range and adds one formatted label
 * for each multiple of step inside it. Labels are appended, not replaced, so each call adds to the
 * labels from earlier calls.
 */
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
   public class DocumentDiagram : DocumentElement
   {
      public List<DocumentDiagramSeries> Series { get; private set; }

      public DocumentDiagramAxis AxisX { get; private set; }

      public DocumentDiagramAxis AxisY { get; private set; }

      public string Title { get; set; }

      public int Width { get; set; }

      public int Height { get; set; }

      public bool Legend { get; set; }

      public DocumentDiagram(string title = "", string defaultSeries = "")
      {
         Series = new List<DocumentDiagramSeries>();
         AxisX = new DocumentDiagramAxis();
         AxisY = new DocumentDiagramAxis();
         Width = 400;
         Height = 300;
         Title = title;

         // A non-empty name creates one starting series; an empty or null name leaves the list
         // empty.
         if (!string.IsNullOrEmpty(defaultSeries))
            Series.Add(new DocumentDiagramSeries(defaultSeries));
      }

      public void SetLabelsX(UnitType unitType, DisplayUnitType dispUnitType, Autodesk.Revit.DB.Document document, double step)
      {
         List<List<double>> xValues = new List<List<double>>();
         foreach (DocumentDiagramSeries series in Series)
            xValues.Add(series.X);

         AxisX.SetLabels(xValues, unitType, dispUnitType, document, step);
      }

      public void SetLabelsY(UnitType unitType, DisplayUnitType dispUnitType, Autodesk.Revit.DB.Document document, double step)
      {
         List<List<double>> yValues = new List<List<double>>();
         foreach (DocumentDiagramSeries series in Series)
            yValues.Add(series.Y);

         AxisY.SetLabels(yValues, unitType, dispUnitType, document, step);
      }
   }

   public class DocumentDiagramAxis
   {
      public bool Reversed { get; set; }

      public string Title { get; set; }

      public List<DocumentDiagramAxisLabel> Labels { get; private set; }

      public DocumentDiagramAxis()
      {
         Labels = new List<DocumentDiagramAxisLabel>();
         Title = "";
         Reversed = false;
      }

      /// <summary>
      /// Label positions are i*step for i from floor(min/step)+1 up to floor(max/step); for min
      /// 0.3, max 2.7 and step 1 this gives 1 and 2. For min 0 and max 3 it gives 1, 2 and 3, so a
      /// multiple at the minimum is excluded while one at the maximum is kept. With no values at
      /// all, min and max stay 0 and no labels are added.
      /// </summary>
      internal void SetLabels(List<List<double>> values, UnitType unitType, DisplayUnitType dispUnitType, Autodesk.Revit.DB.Document document, double step)
      {
         double min = 0;
         double max = 0;

         // The first value seeds both min and max, so the range comes from the data and is not
         // pulled toward zero.
         bool first = false;

         foreach (List<double> seriesValues in values)
         {
            foreach (double x in seriesValues)
            {
               if (first)
               {
                  min = System.Math.Min(x, min);
                  max = System.Math.Max(x, max);
               }
               else
               {
                  first = true;
                  min = x;
                  max = x;
               }
            }
         }

         int begin = (int)System.Math.Floor(min / step) + 1;
         int end = (int)System.Math.Floor(max / step) + 1;

         for (int i = begin; i < end; i++)
         {
            double position = i * step;
            // The position is read as a value in the display unit, converted to Revit internal
            // units, and then formatted with the document's unit settings to give the label text.
            var intValue = UnitUtils.ConvertToInternalUnits(position, dispUnitType);
            Labels.Add(new DocumentDiagramAxisLabel(position, UnitFormatUtils.FormatValueToString(document.GetUnits(), unitType, intValue, false, false)));
         }
      }

      /// <summary>
      /// Yields the smallest and largest label positions, or 0 and 0 when the axis has no labels.
      /// </summary>
      public void GetExtremePostion(out double min, out double max)
      {
         min = max = 0;
         if (Labels.Count > 0)
         {
            min = max = Labels[0].Position;
            for (int i = 1; i < Labels.Count; i++)
            {
               if (Labels[i].Position > max) max = Labels[i].Position;
               if (Labels[i].Position < min) min = Labels[i].Position;
            }
         }
      }
   }

   public class DocumentDiagramAxisLabel
   {
      public double Position { get; set; }

      public string Text { get; set; }

      public DocumentDiagramAxisLabel(double position, string text)
      {
         Position = position;
         Text = text;
      }
   }

   public class DocumentDiagramSeries
   {
      /// <summary>
      /// X and Y are parallel lists that AddXY keeps the same length; Count reads X only.
      /// </summary>
      internal List<double> X { get; set; }

      internal List<double> Y { get; set; }

      public string Name { get; set; }

      public DiagramType DiagramType { get; set; }

      public Color Color { get; set; }

      public int Width { get; set; }

      public DocumentDiagramSeries(string name)
      {
         X = new List<double>();
         Y = new List<double>();
         Name = name;
         DiagramType = DiagramType.Line;
         Width = 2;
         Color = new Color(0, 0, 255);
      }

      public void AddXY(double x, double y)
      {
         X.Add(x);
         Y.Add(y);
      }

      public double GetX(int index)
      {
         return X[index];
      }

      public double GetY(int index)
      {
         return Y[index];
      }

      public int Count
      {
         get { return X.Count; }
      }
   }
}
