/*
 * Provides the planar geometry behind the mesh: the functions work in the XY plane (GetLength
 * alone includes Z), and their tolerance tests use the shared static Epsilon. Det2, SameSide2D,
 * AngleAlpha and CheckTheSamePoint2D feed the segment tests LineIntersection2D and PointOnLine2D
 * and the side test InSideLineXY. InsideObjectXY combines those to decide whether a point lies in
 * a polygon, and GetAngleBetweenVectors2D and GetMinAngle measure triangle angles in radians.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Mesh
{
    /// <summary>
    /// Helper geometry functions using Revit geometry entities.
    /// </summary>
    class GeometryFunctions
    {
        /// <summary>
        /// Both points are taken relative to a and paired with b−a through ProductVector2D.
        /// Multiplying the two results gives true for equal signs, and also whenever either result
        /// is zero.
        /// </summary>
        public static Boolean SameSide2D(XYZ p1, XYZ p2, XYZ a, XYZ b)
        {
            XYZ cp1 = XYZExtension.SubstractVector2D(b, a);
            XYZ p1u = XYZExtension.SubstractVector2D(p1, a);
            XYZ p2u = XYZExtension.SubstractVector2D(p2, a);
            

            double cp1p1 = XYZExtension.ProductVector2D(cp1, p1u);
            double cp1p2 = XYZExtension.ProductVector2D(cp1, p2u);
            return (cp1p1 * cp1p2 >= 0);
        }

        
        /// <summary>
        /// p passes when it is on the same side of each edge as the opposite vertex. Since a zero
        /// product from SameSide2D passes, such boundary cases count as inside.
        /// </summary>
        public static bool PointInTriangle2D(XYZ p, XYZ n1, XYZ n2, XYZ n3)
        {
            if (SameSide2D(p, n1, n2, n3) && SameSide2D(p, n2, n1, n3) && SameSide2D(p, n3, n1, n2))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Intersects the infinite lines through v1–v2 and v3–v4 using 2×2 determinants, with Z set
        /// to 0. Example: v1=(0,0), v2=(2,2), v3=(0,2), v4=(2,0) give dDET1=−8, dDETUOg1=0 and
        /// dDETUOg2=−4, so dx=dy=−8/−8=1.
        /// </summary>
        public static bool LineIntersection2D(XYZ v1, XYZ v2, XYZ v3, XYZ v4, Boolean CheckCommonLine1, Boolean CheckCommonLine2, out XYZ PtCross)
        {
            PtCross = null;
            //----------------------------------
            double hyEps = Epsilon;
            double dDET1, dx, dy;
            //----------------------------------
            dDET1 = Det2((v1.X - v2.X), (v1.Y - v2.Y), (v3.X - v4.X), (v3.Y - v4.Y));
            // Only an exactly zero determinant, meaning parallel or identical lines, stops here,
            // and PtCross stays null.
            if (Math.Abs(dDET1) < Double.Epsilon) return false;
            //----------------------------------
            double dDETUOg1 = Det2(v1.X, v1.Y, v2.X, v2.Y);
            //----------------------------------
            double dDETUOg2 = Det2(v3.X, v3.Y, v4.X, v4.Y);
            //----------------------------------
            dx = Det2(dDETUOg1, (v1.X - v2.X), dDETUOg2, (v3.X - v4.X)) / dDET1;
            // PtCross is assigned before the bounds checks, so a false return from them still
            // hands back the line intersection.
            dy = Det2(dDETUOg1, (v1.Y - v2.Y), dDETUOg2, (v3.Y - v4.Y)) / dDET1;
            //----------------------------------
            PtCross = new XYZ(dx, dy, 0.0);
            //==================================
            if (CheckCommonLine1)
            {
                //Line 1
                if (dx < (Math.Min(v1.X, v2.X) - hyEps) || dx >(Math.Max(v1.X, v2.X) + hyEps))
                    return false;
                if (dy < (Math.Min(v1.Y, v2.Y) - hyEps) || dy >(Math.Max(v1.Y, v2.Y) + hyEps))
                    return false;
                //------------------------
                //Line 2
                if (dx < (Math.Min(v3.X, v4.X) - hyEps) || dx >(Math.Max(v3.X, v4.X) + hyEps))
                    return false;
                // With CheckCommonLine1 set, the point must lie in both segments' bounding boxes
                // widened by Epsilon.
                if (dy < (Math.Min(v3.Y, v4.Y) - hyEps) || dy >(Math.Max(v3.Y, v4.Y) + hyEps))
                    return false;
            }
            //----------------------------------
            return true;
        }

        /// <summary>
        /// Determinant of rows (x1, x2) and (y1, y2): Det2(1, 2, 3, 4) = 1·4 − 3·2 = −2.
        /// </summary>
        public static Double Det2(Double x1, Double x2, Double y1, Double y2)
        {
            return (x1 * y2 - (y1 * x2));
        }

        /// <summary>
        /// Endpoints are matched first, then the vertical case is handled. After that, the slopes
        /// from endPoint1 are compared within Epsilon and the bounding box is checked. For
        /// (0,0)–(2,2), point (1,1) matches slope 1 and passes; (3,3) matches the slope but exceeds
        /// the X range.
        /// </summary>
        public static bool PointOnLine2D(XYZ endPoint1, XYZ endPoint2, XYZ checkPoint)
        {
            //checkPoint on endPoint1 or endPoint2 of line
            if (CheckTheSamePoint2D(endPoint1, checkPoint)) return true;
            if (CheckTheSamePoint2D(endPoint2, checkPoint)) return true;
            //-------------------------------------
            //two line are vertical, are same
            if ((Math.Abs(checkPoint.X - endPoint1.X) < Epsilon) || Math.Abs(endPoint2.X - endPoint1.X) < Epsilon)
            {
                // checkPoint can lie on the segment only when it and the segment are both vertical
                // at endPoint1's X, with its Y between the endpoints (product ≤ 0). This also
                // keeps the slope divisions below away from near-zero denominators.
                if ((Math.Abs(checkPoint.X - endPoint1.X) < Epsilon) && Math.Abs(endPoint2.X - endPoint1.X) < Epsilon)
                {
                    //if checkPoint.X is on section endPoint1.y - endPoint2.y
                    if (((checkPoint.Y - endPoint1.Y) * (checkPoint.Y - endPoint2.Y)) <= 0) return true;
                    else return false;
                }
                else return false;
            }
            //-------------------------------------
            bool bStatus = Math.Abs(((checkPoint.Y - endPoint1.Y) / (checkPoint.X - endPoint1.X)) -
                                    ((endPoint2.Y - endPoint1.Y) / (endPoint2.X - endPoint1.X))) < Epsilon;
            //-------------------------------
            if (bStatus)
            {
                //X
                if ((checkPoint.X < (Math.Min(endPoint1.X, endPoint2.X) - Epsilon)) ||
                    (checkPoint.X > (Math.Max(endPoint1.X, endPoint2.X) + Epsilon)))
                    return false;
                //Y
                if ((checkPoint.Y < (Math.Min(endPoint1.Y, endPoint2.Y) - Epsilon)) ||
                    (checkPoint.Y > (Math.Max(endPoint1.Y, endPoint2.Y) + Epsilon)))
                    return false;
            }
            //-------------------------------
            return bStatus;
        }
        /// <summary>
        /// Return angle between OX axis and vector from P1 to P2, angle increase in CW
        /// </summary>
        /// <param name="P1"></param>
        /// <param name="P2"></param>
        /// <returns></returns>
        public static double AngleAlpha(XYZ P1, XYZ P2)
        {
            // hyY holds the X difference and hyX the Y difference. Traced for P2−P1: (1,0) gives
            // 0, (1,1) gives π/4, (0,1) gives π/2, (−1,1) gives 3π/4, (1,−1) gives −π/4 and (−1,0)
            // gives −π; coincident points give 0.
            double hyY = P2.X - P1.X;
            double hyX = P2.Y - P1.Y;
            double hyAbs = Math.Sqrt(hyX * hyX + hyY * hyY);
            double hySinAlpha;
            double hyAlpha = 0;
            if (hyAbs == 0) return hyAlpha;
            //Compute angle
            if (hyY != 0.0)
            {
                // The computed cos equals |Y difference|/length, so the angle is
                // atan(−sin/cos)+π/2, negated below for a negative Y difference. When cos is
                // within Epsilon the angle snaps to 0 or −π.
                hySinAlpha = hyY / hyAbs;
                double hyCos = Math.Sqrt(-hySinAlpha * hySinAlpha + 1);
                if (Math.Abs(hyCos) > Epsilon)
                {
                    hyAlpha = Math.Atan(-hySinAlpha / hyCos) + 2 * Math.Atan(1);
                }
                else
                {
                    hyAlpha = hyY < -Epsilon ? -Math.PI : 0;
                }
                if (hyX < -Epsilon) hyAlpha = -hyAlpha;
            }
            else
            {
                // A zero X difference makes sin exactly ±1 and cos 0, so the result is ±π/2.
                if (hyX != 0.0)
                {
                    hySinAlpha = hyX / hyAbs;
                    double hyCos = Math.Sqrt(-hySinAlpha * hySinAlpha + 1);
                    if (Math.Abs(hyCos) > Epsilon)
                    {
                        hyAlpha = Math.Atan(-hySinAlpha / hyCos);
                    }
                    else
                    {
                        hyAlpha = (Math.PI / 2) * (hyX) / Math.Abs(hyX);
                    }
                    if (hyY < -Epsilon) hyAlpha = -hyAlpha;
                }
            }
            //--------------------------------
            return hyAlpha;
        }

        /// <summary>
        /// Pt, taken relative to pt1Line, is rotated by minus the line's AngleAlpha, which makes
        /// hyx its signed offset across the line. For line (0,0)→(1,0), Pt=(0,1) returns 1,
        /// Pt=(0,−1) returns −1, and a Pt within Epsilon of the infinite line returns 0.
        /// </summary>
        public static int InSideLineXY(XYZ pt1Line, XYZ pt2Line, XYZ Pt)
        {
            double hyAlpha = AngleAlpha(pt1Line, pt2Line);
            XYZ PtU = new XYZ(Pt.X - pt1Line.X, Pt.Y - pt1Line.Y, pt1Line.Z);
            hyAlpha = -hyAlpha;
            double hyCos = Math.Cos(hyAlpha);
            double hySin = Math.Sin(hyAlpha);
            double hyx = hySin * PtU.X + hyCos * PtU.Y;
            int iStatus;
            if (Math.Abs(hyx) < Epsilon)
            {
                iStatus = 0;
                return iStatus;
            }
            //Left side
            if (hyx < 0.0)
            {
                iStatus = -1;
                return iStatus;
            }
            //RIGHT
            iStatus = 1;
            return iStatus;
        }

        /// <summary>
        /// Public, static and writable, so a change affects every tolerance test that reads it.
        /// </summary>
        public static double Epsilon = 0.00001;

        /// <summary>
        /// Called when the current edge starts at the vertex where the last counted crossing ended.
        /// If that vertex is the crossing point, its neighbours (wrapping around the list) are
        /// classified against the test line. Opposite sides mean the crossing was already counted,
        /// so it returns false; the same side means a touch, which counts again.
        /// </summary>
        private static bool CheckPointInLine2D(int lastIndx, List<XYZ> Object, XYZ pt1Line, XYZ pt2Line, XYZ PtCorss)
        {
            if (CheckTheSamePoint2D(Object[lastIndx], PtCorss))
            {
                int Indx1, Indx2;
                Indx1 = lastIndx - 1;
                Indx2 = lastIndx + 1;
                //-------------------------------
                if (Indx1 < 0)
                {
                    Indx1 = Object.Count - 1;
                }
                //-------------------------------
                if (Indx2 == Object.Count)
                {
                    Indx2 = 0;
                }
                //-------------------------------
                XYZ p1 = Object[Indx1];
                XYZ p2 = Object[Indx2];
                double iStatus = InSideLineXY(pt1Line, pt2Line, p1);
                double iStatus2 = InSideLineXY(pt1Line, pt2Line, p2);
                if (iStatus != iStatus2)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            //------------------
            return true;
        }

        /// <summary>
        /// Intersects every edge, closing from last to first, with the whole horizontal line
        /// through InsrtPt, and counts on which side of each crossed edge the point lies. For the
        /// square (0,0),(1,0),(1,1),(0,1), point (0.5,0.5) meets the edges at x=1 and x=0 on the
        /// same side, giving counts 2 and 0, so it is inside; (2,0.5) gives 1 and 1, so it is
        /// outside.
        /// </summary>
        public static Boolean InsideObjectXY(List<XYZ> Object, XYZ InsrtPt)
        {
            XYZ p1, p2;
            XYZ PtCros = new XYZ();
            //-------------------------------
            XYZ PtEnd = new XYZ(1.0, InsrtPt.Y, InsrtPt.Z);
            XYZ PtU = new XYZ(0.0, InsrtPt.Y, InsrtPt.Z);
            //-------------------------------
            int iSLeft = 0;
            int iSRight = 0;
            // End vertex of the last counted edge, or −1 before any, so that a crossing at a
            // shared vertex is judged by CheckPointInLine2D.
            int lastIndx = -1;
            //-------------------------------
            for (int iI = 0; iI < Object.Count; iI++)
            {
                int iJ;
                if (iI == Object.Count - 1)
                {
                    iJ = 0;
                }
                else
                {
                    iJ = iI + 1;
                }
                p1 = new XYZ(Object[iI].X, Object[iI].Y, InsrtPt.Z);
                p2 = new XYZ(Object[iJ].X, Object[iJ].Y, InsrtPt.Z);
                //-------------
                if (GetLength2D(p1, p2) > Epsilon)
                {
                    // The line intersection is unbounded, so PointOnLine2D confirms that it lies
                    // on this edge.
                    if (LineIntersection2D(p1, p2, PtEnd, PtU, false, false, out PtCros))
                    {
                        if (PointOnLine2D(p1, p2, PtCros) && ((lastIndx != iI) || ((lastIndx == iI) && (CheckPointInLine2D(lastIndx, Object, PtEnd, PtU, PtCros)))))
                        {
                            switch (InSideLineXY(p1, p2, InsrtPt))
                            {
                                case 1//right
                                    : iSRight++;
                                    break;
                                case -1//left
                                    : iSLeft++;
                                    break;
                                default:
                                    // A zero side means InsrtPt lies on both this edge's line and
                                    // the test line, so it is the crossing point itself. That
                                    // point is on the boundary, which counts as inside.
                                    return true;
                            }
                            //-----------------------
                            if (iI == Object.Count - 1)
                            {
                                lastIndx = 0;
                            }
                            else
                            {
                                lastIndx = iI + 1;
                            }
                            //-----------------------
                        }
                    }
                    else
                    {
                        //Parallel or Same line, so not included intersection, include:
                        if (PointOnLine2D(p1, p2, InsrtPt))
                        {
                            // A horizontal edge meets the test line either nowhere or everywhere;
                            // only InsrtPt lying on it decides anything.
                            return true;
                        }
                    }
                }
            }
            //--------------------
            double hymod = (iSLeft + iSRight) / 2.0;
            // An odd total lowers the larger count by one. For example, (2,1) becomes (1,1), which
            // is outside, and (3,0) becomes (2,0), which is inside.
            if (hymod != (int)hymod)
            {
                if (iSLeft > iSRight) iSLeft--;
                if (iSLeft < iSRight) iSRight--;
            }
            //-------------------------
            if (iSRight != iSLeft)
            {
                return true;
            }
            //--------------
            return false;
        }
        public static Double GetLength(XYZ p1, XYZ p2)
        {
            Double dx = p1.X - p2.X;
            Double dy = p1.Y - p2.Y;
            Double dz = p1.Z - p2.Z;

            Double a = Math.Sqrt(dx * dx + dy * dy + dz * dz);

            return a;
        }

        public static Double GetLength2D(XYZ p1, XYZ p2)
        {
            Double dx = p1.X - p2.X;
            Double dy = p1.Y - p2.Y;

            Double a = Math.Sqrt(dx * dx + dy * dy);

            return a;
        }

        public static Boolean CheckTheSamePoint2D(XYZ pt1, XYZ pt2)
        {
            // Each axis is compared separately, so (0,0) and (0.000009,0.000009) match although
            // their distance is about 0.0000127.
            if ((Math.Abs(pt1.X - pt2.X) < Epsilon) && (Math.Abs(pt1.Y - pt2.Y) < Epsilon)) return true;
            return false;
        }

        //2D

        /// <summary>
        /// Gets angle between two vectors. Angle increase anti-clockwise.
        /// </summary>
        /// <param name="vec1"></param>
        /// <param name="vec2"></param>
        /// <param name="repairCW">Return positive values for angles between 0 and 360 degrees from vec1 to vec2</param>
        /// <returns></returns>
        public static double GetAngleBetweenVectors2D(XYZ vec1, XYZ vec2, Boolean repairCW)
        {
            // The angle is the acos of the normalised dot product, from 0 to π; a zero-length
            // vector leaves cos at 1 and yields 0.
            double l1 = vec1.GetLength2D();
            double l2 = vec2.GetLength2D();
            double cos = 1.0;
            double pseudoCross = vec2.ProductVector2D(vec1);

            if (l1 * l2 > 0)
            {
                cos = vec1.DotProduct2D(vec2) / (l1 * l2);
            }

            // Clamping stops rounding just past ±1 from making Math.Acos return NaN.
            double result = Math.Acos(Math.Max(-1.0, Math.Min(1.0, cos)));
            // With repairCW set, a negative ProductVector2D of vec2 and vec1 turns the angle into
            // 2π minus it, e.g. π/2 into 3π/2.
            if (repairCW && pseudoCross < 0)
            {
                return Math.PI * 2 - result;
            }
            else
            {
                return result;
            }
        }
        public static double GetMinAngle(XYZ n1, XYZ n2, XYZ n3)
        {
            // Measures the angle at each vertex between the two edges leaving it.
            // (0,0),(1,0),(0,1) gives π/2, π/4 and π/4 and returns π/4, and a degenerate triangle
            // gives 0.
            double alfa1 = Math.Abs(GetAngleBetweenVectors2D(n2.SubstractVector2D(n1), n3.SubstractVector2D(n1), false));
            double alfa2 = Math.Abs(GetAngleBetweenVectors2D(n1.SubstractVector2D(n2), n3.SubstractVector2D(n2), false));
            double alfa3 = Math.Abs(GetAngleBetweenVectors2D(n1.SubstractVector2D(n3), n2.SubstractVector2D(n3), false));
            return Math.Min(alfa1, Math.Min(alfa2, alfa3));
        }
    }
}
