/*
 * Holds the data for a colour map of values over a 2D region. Nodes store the value at (x, y) in
 * their Z coordinate, and the outer contour and the holes are lists of node indices. Positive and
 * negative values each get their own colour ramp. Callers add points first and use the returned
 * indices to build the contour and holes. The getters return the internal lists themselves, so
 * changes made through them change the map.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Properties;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
   public class DocumentMap : DocumentElement
   {
      public List<Color> PositiveValuesColors { get; set; }

      public List<Color> NegativeValuesColors { get; set; }

      private List<XYZ> _Nodes;
      private List<int> _Polygon;
      private List<List<int>> _Holes;

      public int Width { get; set; }

      public DisplayUnitType DisplayUnitType { get; set; }

      public UnitType UnitType { get; set; }

      public bool Legend { get; set; }

      public string Title { get; set; }

      public DocumentMap(UnitType unitType, DisplayUnitType valuesUnit)
      {
         _Nodes = new List<XYZ>();
         _Polygon = new List<int>();
         _Holes = new List<List<int>>();
         PositiveValuesColors = new List<Color>();
         NegativeValuesColors = new List<Color>();
         UnitType = unitType;
         DisplayUnitType = valuesUnit;
         Width = 400;
         Legend = true;

         // Starts with five colours per sign; SetColors replaces both lists with new ones that
         // MapsGenerator.InitColors fills.
         SetColors(5);
      }

      public List<XYZ> GetNodes()
      {
         return _Nodes;
      }

      public List<int> GetPolygon()
      {
         return _Polygon;
      }

      public List<List<int>> GetHoles()
      {
         return _Holes;
      }

      /// <summary>
      /// Returns the new node's index. When contour is true the index is also appended to the outer
      /// polygon, so points added in order trace the boundary.
      /// </summary>
      public int AddPoint(double x, double y, double value, bool contour = false)
      {
         _Nodes.Add(new XYZ(x, y, value));

         if (contour)
            _Polygon.Add(_Nodes.Count - 1);

         return (_Nodes.Count - 1);
      }

      public void DefineContour(List<int> polygon)
      {
         // Copies the index list, so later edits to the caller's list do not reach the contour;
         // AddHole copies its list the same way.
         _Polygon = new List<int>(polygon);
      }

      public void AddHole(List<int> polygon)
      {
         _Holes.Add(new List<int>(polygon));
      }

      public void SetColors(int count)
      {
         PositiveValuesColors = new List<Color>();
         NegativeValuesColors = new List<Color>();
         MapsGenerator.InitColors(PositiveValuesColors, NegativeValuesColors, count);
      }

      /// <summary>
      /// Only X and Y are bounded, and Z of both results is 0; with no nodes both corners are the
      /// origin.
      /// </summary>
      public void GetBoundBox(out XYZ min, out XYZ max)
      {
         bool first = false;
         double minX = 0; double minY = 0;
         double maxX = 0; double maxY = 0;

         foreach (XYZ p in _Nodes)
         {
            if (first)
            {
               minX = System.Math.Min(p.X, minX);
               minY = System.Math.Min(p.Y, minY);

               maxX = System.Math.Max(p.X, maxX);
               maxY = System.Math.Max(p.Y, maxY);
            }
            else
            {
               first = true;

               minX = p.X;
               minY = p.Y;

               maxX = p.X;
               maxY = p.Y;
            }
         }

         min = new XYZ(minX, minY, 0);
         max = new XYZ(maxX, maxY, 0);
      }
   }
}
