/*
 * Holds one colored region of a contour map: its outline points, the value band it covers and its
 * color. A new item starts with an empty outline and zero bounds.
 */
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
   public class ColorRangeMapItem
   {
      public List<XYZ> Contour { get; set; }
      public double MinValue { get; set; }
      public double MaxValue { get; set; }
      public Color AssignedColor { get; set; }

      public ColorRangeMapItem()
      {
         Contour = new List<XYZ>();
         MinValue = 0;
         MaxValue = 0;

      }

   }



}
