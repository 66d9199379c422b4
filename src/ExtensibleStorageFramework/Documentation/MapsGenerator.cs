/*
 * Turns a mesh whose point Z values carry the data into colored value bands for a contour map.
 * DrawContourMapPlusMinus finds the value range and picks the color ramps by its sign. It then
 * calls DrawMapOfRange, which cuts a range into one equal band per color and clips every triangle
 * or quad against each band through poly_cut_by_planes_ext_ and get_point_on_line_. The results
 * come back as ColorRangeMapItem lists, while the caller's Values and LegendColors lists receive
 * the band boundaries and the legend colors. InitColors fills the two ramps beforehand.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
   class MapsGenerator
   {
      /// <summary>
      /// PointValTab holds the mesh points with the mapped value in Z and must not be empty.
      /// MainPolygon indexes the outline, which is used only when all values are equal, and polys
      /// index the 3- or 4-point cells that get banded. ColorPlus serves non-negative ranges and
      /// ColorMinus negative ones.
      /// </summary>
      public static List < ColorRangeMapItem > DrawContourMapPlusMinus(List<XYZ> PointValTab, List<int> MainPolygon , List<List<int> > polys,
    List<Color> ColorPlus , List<Color> ColorMinus ,  List<Color> LegendColors,List<double> Values)
      {

         List<double> ValuesP = new List<double>();
         foreach(XYZ myxyz in PointValTab)
         {
            ValuesP.Add(myxyz.Z);
         }
         // min_ and max_ read v[0], so an empty point list throws here.
         double zmin = min_(ValuesP);
         double zmax = max_(ValuesP);



         List<ColorRangeMapItem> items = new List<ColorRangeMapItem>();
         List<ColorRangeMapItem> subItems = new List<ColorRangeMapItem>();
         List<Color> newcol = new List<Color>();

         // When all values are equal within 1E-15 there is no banding: one item covers the
         // MainPolygon outline, and Values is reset to the pair [z, z].
         if (Math.Abs(zmin - zmax) < 1E-15)
            {
               Values.Clear();
               Values.Add(zmin);
               Values.Add(zmax);
                    items = new List<ColorRangeMapItem>();
               ColorRangeMapItem crmp = new ColorRangeMapItem();
               List<XYZ> contour = new List<XYZ>();
               foreach(int i in MainPolygon)
               {
                  contour.Add(PointValTab[i]);
               }
               crmp.Contour = contour;

               if(zmin <1E-15)
               {
               crmp.AssignedColor = ColorMinus[ColorMinus.Count - 1];
               }
               else if (zmax >1E-15)
               {
               crmp.AssignedColor = ColorPlus[ColorPlus.Count - 1];
               }
               else
               {
               crmp.AssignedColor = ColorPlus[0];
               }
               crmp.AssignedColor = ColorPlus[0];

               LegendColors.Add(crmp.AssignedColor);
               crmp.MaxValue = zmax;
               crmp.MinValue = zmin;
               items.Add(crmp);
               return items;
            }



            // The range does not cross zero (a zero bound counts with either side), so a single
            // ramp covers it.
            if(zmin*zmax >=0)
            {
              if(zmax>0)
              {
               newcol.AddRange(ColorPlus);
               items = DrawMapOfRange(PointValTab, polys, zmin, zmax, newcol,Values);
               LegendColors.Clear();
               LegendColors.AddRange(newcol);

              }
              else
              {
               // For an all-negative range the negative ramp is reversed, because DrawMapOfRange
               // gives Clrs[0] to the band at zmin; the last ColorMinus color therefore lands at
               // the lowest values.
               newcol.AddRange(ColorMinus);
               newcol.Reverse();
               items = DrawMapOfRange(PointValTab, polys, zmin, zmax, newcol,Values);
               LegendColors.Clear();
               LegendColors.AddRange(newcol);

              }
            }
            else
            {
               // The range crosses zero and the positive side is larger, so the negative side gets
               // a share of ColorMinus in proportion to |zmin|/zmax. Example: zmin=-2, zmax=8 and
               // 10 colors give 2.5, which Convert.ToInt32 rounds to even, so count=2.
               if (zmax > Math.Abs(zmin))
               {
                  int count = Convert.ToInt32(Math.Abs(zmin) / Math.Abs(zmax) * (ColorMinus.Count));
                  List<double> newvals = new List<double>();
                  if (count > 0)
                  {
                     // With a negative share, the positive ramp covers 0..zmax and its boundaries
                     // go to newvals; with no share, it stretches over the whole range.
                     items = DrawMapOfRange(PointValTab , polys, 0, zmax, ColorPlus, newvals);
                  }
                  else
                  {
                     items = DrawMapOfRange(PointValTab, polys, zmin, zmax, ColorPlus, newvals);
                  }
                  List<Color> subcol = new List<Color>();
                  for (int j = 0; j < count; j++)
                  {
                     subcol.Add(ColorMinus[j]);
                  }
                  if (subcol.Count > 0)
                  {
                     // Banding from 0 down to zmin gives a negative delta, so these boundaries in
                     // Values run downward from 0; min_of_two and max_of_two inside DrawMapOfRange
                     // still order each band.
                     subItems = DrawMapOfRange(PointValTab, polys, 0, zmin, subcol,Values);
                  }
                  if (subcol.Count > 0)
                  {
                     if (zmin > 0)
                     {
                        subcol.Remove(subcol[subcol.Count - 1]);
                        Values.Remove(Values[Values.Count-1]);
                     }
                     else
                     {
                        subcol.Remove( subcol[0]);
                        Values.Remove(Values[0]);
                        newvals.RemoveAt(0);
                     }

                  }
                  // Negative items follow the positive ones. The legend and Values are rebuilt
                  // from low to high: the reversed negative colors and then the positive ramp, and
                  // the reversed negative boundaries and then newvals.
                  items.AddRange(subItems);
                  subcol.Reverse();

                  LegendColors.Clear();
                  LegendColors.AddRange(subcol);
                  LegendColors.AddRange(ColorPlus);
                  Values.Reverse();
                  Values.AddRange(newvals);
               }
               else
               {
                  // Mirror case: the negative side dominates, and the positive side gets a
                  // proportional share of ColorPlus, rounded the same way.
                  int count = Convert.ToInt32(Math.Abs(zmax) / Math.Abs(zmin) * ColorPlus.Count);
                  List<Color> subcol = new List<Color>();
                  List<double> newvalssub = new List<double>();
                  for (int j = 0; j < count; j++)
                  {
                     subcol.Add(ColorPlus[j]);
                  }
                  if (subcol.Count > 0)
                  {
                     subItems = DrawMapOfRange(PointValTab, polys, 0, zmax, subcol, newvalssub);
                  }

                  // The negative boundaries fill Values from 0 down to zmin; with no positive
                  // share, the ramp instead spans zmax down to zmin.
                  if (count > 0)
                  {
                     items = DrawMapOfRange(PointValTab, polys, 0, zmin, ColorMinus,Values);
                  }
                  else
                  {
                     items = DrawMapOfRange(PointValTab, polys, zmax, zmin, ColorMinus, Values);
                  }
                  items.AddRange(subItems);
                  if (subcol.Count > 0)
                  {
                     if (zmax > 0)
                     {
                        subcol.Remove(subcol[0]);
                        newvalssub.Remove(Values[0]);
                        Values.RemoveAt(0);

                     }
                     else
                     {
                        subcol.Remove(subcol[subcol.Count-1]);
                        newvalssub.Remove(Values[Values.Count - 1]);
                     }

                  }
                  // The reversal acts on the ColorMinus copy just added, so the legend starts with
                  // the last negative color, followed by the positive subset.
                  LegendColors.Clear();
                  LegendColors.AddRange(ColorMinus);
                  LegendColors.Reverse();
                  LegendColors.AddRange(subcol);

                  Values.Reverse();
                  Values.AddRange(newvalssub);


               }

            }
         return items;
      }


      /// <summary>
      /// Splits zmin..zmax into Clrs.Count equal bands, writes the boundaries to Values and returns
      /// one item for each pair of band and cell that overlap. zmin may exceed zmax, which gives
      /// descending boundaries. Example: 0..10 with 4 colors gives delta 2.5 and boundaries 0, 2.5,
      /// 5, 7.5, 10. Callers check a subset color list for emptiness before calling.
      /// </summary>
      private static List<ColorRangeMapItem> DrawMapOfRange(List<XYZ> PointValTab, List<List<int>> polys, double zmin, double zmax, List<Color> Clrs,List<double> Values)
      {
         List<ColorRangeMapItem> items = new List<ColorRangeMapItem>();
         List<double> tabVals = new List<double>();
         List<XYZ> newtab = new List<XYZ>();
         double delta = (zmax - zmin) / (Clrs.Count);
         tabVals.Add(zmin);
         for (int i = 1; i <= Clrs.Count; i++)
         {
            tabVals.Add(tabVals[tabVals.Count - 1] + delta);
         }

         // Values receives the exact boundaries before the outer ones are widened and scaled
         // below; the list holds copies of the doubles, so those later changes do not reach it.
         Values.Clear();
         Values.AddRange(tabVals);

         // Widening the outer bounds by a thousandth of a band, so that 0..10 becomes
         // -0.0025..10.0025, puts points lying exactly on zmin or zmax strictly inside, as in_
         // requires. This works for descending ranges too.
         tabVals[0] -= delta * 0.001;
         tabVals[tabVals.Count - 1] += delta * 0.001;
         // The boundaries are multiplied by eps here and poly_cut_by_planes_ext_ multiplies each Z
         // by the same eps, so the comparisons keep their order; eps is 1 when either bound's
         // magnitude already exceeds 1E+36.
         double max = max_of_two(Math.Abs(zmin), Math.Abs(zmax));
         double eps;
         if (max > 1E+36)
         {
            eps = 1;
         }
         else
         {
            eps = 1E+36;
         }
         scale_(tabVals, eps);

         // Band i gets Clrs[i]; its MinValue and MaxValue come from the widened, scaled
         // boundaries, not from Values.
         for (int i = 0; i < tabVals.Count - 1; i++)
         {
            double z1 = min_of_two(tabVals[i], tabVals[i + 1]);
            double z2 = max_of_two(tabVals[i], tabVals[i + 1]);
            foreach (List<int> poly in polys)
            {
               // Cells with any other vertex count are skipped.
               if ((poly.Count == 3) || (poly.Count == 4))
               {
                  newtab = new List<XYZ>();
                  // The index list is copied because poly_cut_by_planes_ext_ appends the first
                  // index to close the ring, which would otherwise grow the shared cell on every
                  // band.
                  List<int> point1 = new List<int>();
                  point1.AddRange(poly);
                  if (poly_cut_by_planes_ext_(PointValTab, point1,  z1 , z2 , newtab , eps))
                  {
                     ColorRangeMapItem contourRange = new ColorRangeMapItem();
                     contourRange.Contour = newtab;
                     contourRange.AssignedColor = Clrs[i];
                     contourRange.MaxValue = z2;
                     contourRange.MinValue = z1;
                     items.Add(contourRange);
                  }
               }
            }
         }
         return items;
      }



      /// <summary>
      /// Clips one closed cell against the band v1..v2 and appends the outline to subpoly. It adds
      /// each vertex strictly inside the band, then the points where the edge leaving that vertex
      /// crosses the band planes. Kept vertices keep their Z, while crossing points get Z 0.
      /// Returns false, with nothing appended, when no vertex lies inside and no edge crosses a
      /// plane.
      /// </summary>
      private static bool poly_cut_by_planes_ext_(List<XYZ> tab, List<int> poly, double v1, double v2, List<XYZ> subpoly, double eps)
      {
            poly.Add(poly[0]);
            bool FLAG = false;
            double[] tabv = new double[2];
            double x, y;
            for (int i = 0; i < poly.Count - 1; i++)
            {
               XYZ p1 = tab[poly[i]];
               XYZ p2 = tab[poly[i + 1]];
               if (in_(eps*p1.Z, v1, v2))
               {
                  FLAG = true;
                  subpoly.Add(p1);
                  // The planes are tested in the order the edge meets them, v1 then v2 for a
                  // rising edge and v2 then v1 for a falling one, so the crossings are appended in
                  // walking order. get_point_on_line_ rejects any plane the segment does not
                  // reach.
                  if (eps*p2.Z >= v2)
                  {
                     tabv[0] = v1;
                     tabv[1] = v2;
                  }
                  else if (eps * p2.Z <= v1)
                  {
                     tabv[0] = v2;
                     tabv[1] = v1;
                  }
               }
               else if (eps * p1.Z >= v2)
               {
                  tabv[0] = v2;
                  tabv[1] = v1;
               }
               else if (eps * p1.Z <= v1)
               {
                  tabv[0] = v1;
                  tabv[1] = v2;
               }

               if (get_point_on_line_(p1.X , p1.Y , p1.Z * eps, p2.X, p2.Y, p2.Z * eps, tabv[0], out x, out y))
               {
                  FLAG = true;
                  subpoly.Add(new XYZ(x, y, 0));
               }
               if (get_point_on_line_(p1.X, p1.Y , p1.Z * eps, p2.X, p2.Y , p2.Z * eps, tabv[1],  out  x,  out  y))
               {
                  FLAG = true;
                  subpoly.Add(new XYZ(x, y, 0));
               }
            }
            if (!FLAG) return false;
            // Repeats the first point, with Z forced to 0, to close the outline.
            subpoly.Add(new XYZ(subpoly[0].X, subpoly[0].Y,0));
            return FLAG;
      }

      /// <summary>
      /// Multiplies every entry in place.
      /// </summary>
      private static void scale_(List<double> v,double Coeff)
      {
         for (int i = 0; i < v.Count; i++)
         {
            v[i] = v[i] * Coeff;
         }
      }


      /// <summary>
      /// Returns the smallest entry; v must not be empty, because v[0] seeds the search.
      /// </summary>
      private static double min_(List < double> v)
      {
         double min = v[0];
         foreach (double t in v)
         {
            if (t < min) min = t;
         }
         return min;
      }

      private static double max_(List<double> v)
      {
         double max = v[0];
         foreach (double t in v)
         {
            if (t > max) max = t;
         }
         return max;
      }


      private static double max_of_two(double a, double b)
      {
         return ((a > b) ? a : b);
      }

      private static double min_of_two(double a, double b)
      {
         return ((a < b) ? a : b);
      }

      /// <summary>
      /// The bounds are strict: a Z exactly equal to v1 or v2 does not count as inside.
      /// </summary>
      private static bool in_(double z, double v1, double v2)
      {
         return ((z > v1) && (z < v2));
      }

      /// <summary>
      /// Finds where the segment's Z reaches v by linear interpolation and returns that X and Y.
      /// Example: z1=0, z2=10 and v=2.5 give coeff 0.25, a quarter of the way from the first point.
      /// Returns false, with X and Y set to zero, when the segment is nearly level (a Z change
      /// under 1E-06) or v lies outside its Z span.
      /// </summary>
      private static bool get_point_on_line_(double x1 , double y1 , double z1 , double x2, double y2, double z2, double v, out double x, out double y)
      {
            double coeff;
         double[] dv = new double[2];
            x = 0;
            y = 0;
            if (Math.Abs(z2 - z1) < 1E-06) return false;
            coeff = (v - z1) / (z2 - z1);
            if ((coeff >= 0) && (coeff <= 1))
            {
            dv[1] = (y2 - y1);
            dv[0] = (x2 - x1);
            x = x1 + dv[0] * coeff;
            y = y1 + dv[1] * coeff;
               return true;
            }
            return false;
      }

      /// <summary>
      /// Fills both ramps with count colors, starting at (245, 244, 243). The positive ramp lowers
      /// blue, then green, then red; the negative ramp lowers red, then green, then blue. Each
      /// channel is clamped at 0 before the next color is built, so the byte casts never wrap. pas
      /// uses integer division, so a count of 0 throws DivideByZeroException. Example with
      /// count=10: pas=52, and blue steps 243, 191, 139, 87, 35, then clamps to 0 while green drops
      /// to 192 in the same step.
      /// </summary>
      public static void InitColors(List<Color> ColorPlus, List<Color> ColorMinus, int count)
      {
         int pas = 520 / count;
         int R = 245;
         int G = 244;
         int B = 243;
         ColorPlus.Clear();
         ColorMinus.Clear();

         for (int i = 0; i < count; i++)
         {
            ColorPlus.Add(new Color((byte)R, (byte)G ,(byte)B));
            if (B > 0) { B -= pas; };
            if (B < 0)
            {
               B = 0;
            }
            if ((B == 0) && (G > 0))
            {
               G -= pas;
            }
            if (G <= 0)
            {
               G = 0;
            }
            if ((B == 0) && (G == 0) && (R > 0))
            {
               R -= pas;
            }
            if (R <= 0)
            {
               R = 0;
            }
         }
         pas = 520 / count;
         R = 245;
         G = 244;
         B = 243;
         for (int i = 0; i < count; i++)
         {
            ColorMinus.Add(new Color((byte)R, (byte)G, (byte)B));
            if (R > 0) { R -= pas; };
            if (R < 0)
            {
               R = 0;
            }
            if (R <= 0)
            {
               R = 0;
            }
            if ((R == 0) && (G > 0))
            {
               G -= pas;
            }
            if (G <= 0)
            {
               G = 0;
            }
            if ((R == 0) && (G == 0) && (B > 0))
            {
               B -= pas;
            }
            if (B <= 0)
            {
               B = 0;
            }
         }
         
      }
   }
}
