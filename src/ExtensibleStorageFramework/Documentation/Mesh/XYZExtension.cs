using System;
using System.Linq;

using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Mesh
{
    internal static class XYZExtension
    {
        /// <summary>
        /// Returns the length of the vector
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static double GetLength(this XYZ pt)
        {
            // Uses all three components, unlike GetLength2D, which ignores Z.
            return Math.Sqrt(pt.X * pt.X + pt.Y * pt.Y + pt.Z * pt.Z);
        }

        /// <summary>
        /// Substracts vector vec from pt and return the resulted point.
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="vec"></param>
        /// <returns></returns>
        public static XYZ SubstractVector2D(this XYZ pt, XYZ vec)
        {
            // Z is ignored on both inputs, and the result always has Z = 0.
            return new XYZ(pt.X - vec.X, pt.Y - vec.Y,0);
        }

        /// <summary>
        /// Add vector vec to point ptN and return the result
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="vec"></param>
        /// <returns></returns>
        public static XYZ AddVector2D(this XYZ pt, XYZ vec)
        {
            return new XYZ(pt.X + vec.X, pt.Y + vec.Y, 0);
        }

        /// <summary>
        /// Return a Product of n direction vector in xy plane.
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="vec"></param>
        /// <returns></returns>
        public static double ProductVector2D(this XYZ pt, XYZ vec)
        {
            // This is the Z component of the cross product: positive when vec turns
            // counter-clockwise from pt. For example, (1,0) with (0,1) gives 1, and parallel
            // vectors give 0.
            return pt.X * vec.Y - pt.Y * vec.X;
        }

        /// <summary>
        /// returns the length of vector of xy plane.
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static double GetLength2D(this XYZ pt)
        {
            return Math.Sqrt(pt.X * pt.X + pt.Y * pt.Y);
        }

        /// <summary>
        /// returns unit vector in xy plane, vector must be in xy plane.
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static XYZ GetUnitVector2D(this XYZ pt)
        {
            double length = pt.GetLength2D();
            // A zero-length XY vector divides by zero and yields NaN components rather than an
            // exception. Z is always set to 0.
            return new XYZ(pt.X / length, pt.Y / length, 0);
        }

        /// <summary>
        /// returns dot product of 2 vectors of XY plane.
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="vec"></param>
        /// <returns></returns>
        public static double DotProduct2D(this XYZ pt, XYZ vec)
        {
            return pt.X * vec.X + pt.Y * vec.Y;
        }
    }
}
