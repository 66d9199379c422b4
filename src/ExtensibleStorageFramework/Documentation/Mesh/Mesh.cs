/*
 * Builds a triangulation incrementally from a point list and a contour given as indexes into it.
 * GenerateMesh creates one large outer triangle of three Initial nodes, then passes each point to
 * AddNode. AddNode finds, starting from MainTriangle, the triangle, edge or node the point falls
 * on, and splits the triangle or the edge; MeshEdge.AddPointOnEdge follows its split with
 * LegalizeMe flips. MeshEdge edits NodeList, EdgeList, TriangleList and EdgesTempBufor in place.
 * GetFilteredTriangles then keeps only triangles clear of the Initial nodes whose center lies
 * inside the contour polygon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Mesh
{
    /// <summary>
    /// Creates a Delanauy triangulation for test purposes.
    /// </summary>
    class Mesh
    {
        /// <summary>
        /// Triangle covering a space beyond desired model area.
        /// </summary>
        public MeshTriangle MainTriangle { get; set; }

        /// <summary>
        /// List of nodes in the mesh.
        /// </summary>
        public List<MeshNode> NodeList { get; set; }

        /// <summary>
        /// List of edges between nodes.
        /// </summary>
        public List<MeshEdge> EdgeList { get; set; }

        /// <summary>
        /// List of triangles formed by edges.
        /// </summary>
        public List<MeshTriangle> TriangleList { get; set; }

        /// <summary>
        /// Edges already flipped during the current AddNode call; LegalizeMe returns early on them,
        /// and AddNode clears the list before each insertion.
        /// </summary>
        public List<MeshEdge> EdgesTempBufor { get; set; }

        /// <summary>
        /// Contour points in contour order, used as the polygon for InsideObjectXY when filtering.
        /// </summary>
        public List<XYZ> MainPolygon { get; set; }

        private Mesh()
        {
            NodeList = new List<MeshNode>();
            EdgeList = new List<MeshEdge>();
            EdgesTempBufor = new List<MeshEdge>();
            TriangleList = new List<MeshTriangle>();
            MainPolygon = new List<XYZ>();
        }

        /// <summary>
        /// Generates instance of the class.
        /// </summary>
        /// <param name="points">List of points to be triangulated.</param>
        /// <param name="contour">List of indexes of these points which form the edge.</param>
        /// <returns></returns>
        public static Mesh GenerateMesh(List<XYZ> points, List<int> contour)
        {
            Mesh result = new Mesh();
            // The outer triangle is scaled from contour points only. An internal point beyond it
            // makes AddNode return null, and that point is not meshed. Example: a largest |X| or
            // |Y| of 10 gives corners (30,0), (0,30) and (−30,−30).
            double maxValue = GetMaxAbs(points,contour);
            result.Initialize(new XYZ(3 * maxValue, 0, 0), new XYZ(0, 3 * maxValue, 0), new XYZ(-3 * maxValue, -3 * maxValue, 0), false);

            for (int i = 0; i < points.Count; i++)
            {
                // Each point's position in points becomes its Index, so output triangles refer
                // back to the input list.
                NodeType nt= contour.Contains(i) ? NodeType.Main : NodeType.Internal;
                result.AddNode(points[i], i, nt);
            }

            foreach (var pointIndex in contour)
            {
                result.MainPolygon.Add(points[pointIndex]);
            }
            return result;
        }

        private static double GetMaxAbs(List<XYZ> points, List<int> contour)
        {
            double result = 0;
            foreach (var pointIndex in contour)
            {
                var p = points[pointIndex];
                result = Math.Max(Math.Abs(p.X), result);
                result = Math.Max(Math.Abs(p.Y), result);
            }
            return result;
        }

        /// <summary>
        /// Keeps a triangle only when none of its nodes is an Initial corner and its center is
        /// inside MainPolygon. This drops the outer scaffold and any triangles outside a concave
        /// contour.
        /// </summary>
        public List<MeshTriangle> GetFilteredTriangles()
        {
            List<MeshTriangle> result = new List<MeshTriangle>();
            foreach (var triangle in TriangleList)
            {
                if (triangle.Node1.NodeType != NodeType.Initial
                    && triangle.Node2.NodeType != NodeType.Initial
                    && triangle.Node3.NodeType != NodeType.Initial
                    && GeometryFunctions.InsideObjectXY(MainPolygon, triangle.GetCenter()))
                {
                    result.Add(triangle);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the same filtered triangles as triples of node Index; Initial nodes carry −1 but
        /// are already excluded by the filter.
        /// </summary>
        public List<List<int>> GetFilteredTrianglesIndexRepresentation()
        {
            List<List<int>> result = new List<List<int>>();
            List<MeshTriangle> trianglesInMesh = GetFilteredTriangles();
            foreach (var triangle in trianglesInMesh)
            {
                result.Add(new List<int>()
                {
                    triangle.Node1.Index,
                    triangle.Node2.Index,
                    triangle.Node3.Index
                });
            }
            return result;
        }

        /// <summary>
        /// Creates three Initial nodes with Index −1 and three edges whose only triangle is
        /// MainTriangle, so their Triangle2 stays null and LegalizeMe and AddNode leave them alone.
        /// These edges are not added to the nodes' EdgeList. With clearNodes false, the existing
        /// NodeList is kept and the corners are appended.
        /// </summary>
        private void Initialize(XYZ pt1, XYZ pt2, XYZ pt3, bool clearNodes)
        {
            MeshNode n1 = new MeshNode(pt1, this, -1);
            n1.NodeType = NodeType.Initial;
            MeshNode n2 = new MeshNode(pt2, this ,-1);
            n2.NodeType = NodeType.Initial;
            MeshNode n3 = new MeshNode(pt3, this, -1);
            n3.NodeType = NodeType.Initial;

            MeshEdge e1 = new MeshEdge(n1, n2, this);
            MeshEdge e2 = new MeshEdge(n2, n3, this);
            MeshEdge e3 = new MeshEdge(n3, n1, this);

            MainTriangle = new MeshTriangle(n1, n2, n3, e1, e2, e3, this, false);

            e1.Triangle1 = MainTriangle;
            e2.Triangle1 = MainTriangle;
            e3.Triangle1 = MainTriangle;

            EdgeList = new List<MeshEdge>(new MeshEdge[] { e1, e2, e3 });
 
            if (clearNodes)
                NodeList = new List<MeshNode>();
            NodeList.AddRange(new MeshNode[] { n1, n2, n3 });
            TriangleList = new List<MeshTriangle>();
            TriangleList.Add(MainTriangle);
        }

        public MeshNode AddNode(XYZ pt, int index, NodeType type)
        {
            MeshTriangle triangleIn = null;
            MeshNode result = null;
            Location where = MainTriangle.GetTriangleWithPointInside(pt, ref triangleIn);
            
            EdgesTempBufor.Clear();

            if (where == Location.outside) return null; // Out of scope
            if (where == Location.inside)
            {
                result = new MeshNode(pt, this, index);
                if (triangleIn.AddPointInside(result))
                    NodeList.Add(result);
            }
            else if (where == Location.edge)
            {
                result = new MeshNode(pt, this, index);
                MeshEdge laEdge = triangleIn.GetEdgeOfPointInside(pt);
                // A point on an edge with a single triangle, such as a side of the outer triangle,
                // is not inserted, but the node is still returned.
                if (laEdge.Triangle1 != null && laEdge.Triangle2 != null && laEdge.AddPointOnEdge(result))
                    NodeList.Add(result);
            }
            else if (where == Location.node)
            {
                // A point coinciding with an existing node returns that node; its Index is kept
                // while its NodeType is overwritten below.
                result = triangleIn.GetNode(pt);
            }
            result.NodeType = type;
            return result;
        }
        #region Remove
        /// <summary>
        /// Only drops the edge from EdgeList; callers update the node edge lists and triangle links
        /// themselves.
        /// </summary>
        public void RemoveEdge(MeshEdge ed)
        {
            EdgeList.Remove(ed);
        }
        #endregion
    }
}
