using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Mesh
{
    /// <summary>
    /// A split triangle stays on as parent of its pieces, so MainTriangle roots a tree used to
    /// locate points. Mesh.TriangleList holds only the current leaves.
    /// </summary>
    internal class MeshTriangle
    {
        public MeshNode[] Nodes { get; private set; }

        public MeshNode Node1
        {
            get
            {
                return Nodes[0];
            }
            set
            {
                Nodes[0] = value;
            }
        }

        public MeshNode Node2
        {
            get
            {
                return Nodes[1];
            }
            set
            {
                Nodes[1] = value;
            }
        }

        public MeshNode Node3
        {
            get
            {
                return Nodes[2];
            }
            set
            {
                Nodes[2] = value;
            }
        }

        MeshEdge[] _Edges;

        public MeshEdge Edge1
        {
            get
            {
                return _Edges[0];
            }
            set
            {
                _Edges[0] = value;
            }
        }

        public MeshEdge Edge2
        {
            get
            {
                return _Edges[1];
            }
            set
            {
                _Edges[1] = value;
            }
        }

        public MeshEdge Edge3
        {
            get
            {
                return _Edges[2];
            }
            set
            {
                _Edges[2] = value;
            }
        }

        /// <summary>
        /// child triangles of this
        /// </summary>
        List<MeshTriangle> _ChildTriangles = null;

        /// <summary>
        /// parent triangles of this
        /// </summary>
        List<MeshTriangle> _ParentTriangles = null;

        /// <summary>
        /// Bool which is true, if this triangle is branched
        /// </summary>
        bool _IsBranch = false;

        /// <summary>
        /// Boxed cache for GetMinAngle, where null means not yet computed. It is never reset, so
        /// changing nodes later leaves the old value.
        /// </summary>
        object _MinAngle = null;

        Mesh _Mesh = null;

        public MeshTriangle(Mesh mesh)
        {
            this.Nodes = new MeshNode[3] ;
            this._Edges = new MeshEdge[3] ;
            this._ChildTriangles = new List<MeshTriangle>();
            this._ParentTriangles = new List<MeshTriangle>();
            this._Mesh = mesh;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="node1">node 1</param>
        /// <param name="node2">node 2</param>
        /// <param name="node3">node 3</param>
        /// <param name="ed1">edge 1 - node1 - node 2</param>
        /// <param name="ed2">edge 2 - node2 - node 3</param>
        /// <param name="ed3">edge 3 - node3 - node 1</param>
        /// <param name="mesh">the relative mesh</param>
        /// <param name="add2Edges">if true, specify that this Tringle is added in the list of triangles in its edges objects</param>
        public MeshTriangle(MeshNode node1, MeshNode node2, MeshNode node3, MeshEdge ed1, MeshEdge ed2, MeshEdge ed3, Mesh mesh, bool add2Edges = false)
        {
            this.Nodes = new MeshNode[3] { node1, node2, node3};
            this._Edges = new MeshEdge[3] {ed1, ed2, ed3 };
            this._ChildTriangles = new List<MeshTriangle>();
            this._ParentTriangles = new List<MeshTriangle>();
            // With add2Edges false, which is the default, the caller must link the edges to this
            // triangle.
            if (add2Edges)
            {
                foreach (MeshEdge ed in this._Edges)
                {
                    ed.SetTriangle(this);
                }                
            }
            this._Mesh = mesh;
        }

        /// <summary>
        /// Add triangle as a child in this triangle. 
        /// </summary>
        public void AddChild(MeshTriangle trian)
        {
            // Once branched, a triangle with no children is treated as removed by
            // GetTriangleWithPointInside.
            this._IsBranch = true;
            this._ChildTriangles.Add(trian);
            trian._ParentTriangles.Add(this);
        }

        /// <summary>
        /// Find and return triangle which contain the point is xy plane.
        /// </summary>
        /// <param name="pt"> Point in XY like in DWG the Z coordinate is set lik 0</param>
        /// <returns>Returns triangle which contains the point in XY plane (projection in Z)</returns>
        public Location GetTriangleWithPointInside(XYZ pt, ref MeshTriangle triangle)
        {
            // Descends to the deepest child that contains pt, and on a shared edge or node the
            // first child in list order wins. Check the returned Location first: on outside,
            // triangle may still refer to a visited triangle.
            Location loc = this.GetPointLocation(pt);
            if (loc == Location.inside || loc == Location.edge || loc == Location.node)
            {
                triangle = this;
                if (this._ChildTriangles.Count > 0)
                {
                    bool InTrian = false;
                    Location loca1;
                    
                    foreach (MeshTriangle trian in this._ChildTriangles)
                    {
                        loca1 = trian.GetTriangleWithPointInside(pt, ref triangle);
                        if (loca1 == Location.inside || loca1 == Location.edge || loca1 == Location.node)
                        {
                            InTrian = true;
                            loc = loca1;
                            break;
                        }
                    }
                    if (!InTrian)
                    {
                        loc = Location.outside;
                    }
                }
                else if (triangle._IsBranch)
                {                    
                    // The triangle does not have any child triangles and the mesh is branched
                    // this means that this triangle was removed.
                    loc = Location.outside;

                }
            }

            return loc;
        }

        /// <summary>
        /// Return the location of a point if is on edge, in triangle, in a node.
        /// </summary>
        /// <param name="pt">Point to check</param>
        /// <returns></returns>
        public Location GetPointLocation(XYZ pt)
        {
            // Nodes are tested before edges, and edges before the interior, because
            // PointInTriangle2D also accepts boundary points.
            foreach (MeshNode nd in this.Nodes)
            {
                if (nd.IsPointTheSame2D(pt))
                {
                    return Location.node;
                }
            }
            MeshEdge ed = this.GetEdgeOfPointInside(pt);
            
            if (ed != null)
            {
                return Location.edge;
            }
            else if (this.IsPointInsideMe(pt))
            {
                return Location.inside;
            }
            else
            {
                return Location.outside;
            }
        }

        /// <summary>
        /// check if point is in this triangle. If yes it return the edge, otherwise return null.
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public MeshEdge GetEdgeOfPointInside(XYZ pt)
        {
            foreach (MeshEdge ed in this._Edges)
            {
                if (ed.IsPointOnMe(pt))
                {
                    return ed;
                }
            }
            return null;
        }

        /// <summary>
        /// check if point is in this triangle.
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public virtual bool IsPointInsideMe(XYZ pt)
        {
            if (GeometryFunctions.PointInTriangle2D(pt, Node1.Coords, Node2.Coords, Node3.Coords))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Return the center of the circle inscribed into the triangle
        /// </summary>
        /// <returns></returns>
        public XYZ GetCenter()
        {
            // The incenter is where the bisectors at Node1 and Node2 meet, and the sum of a node's
            // two unit side vectors points along its bisector. a only has to move the second point
            // off the node, because the lines are unbounded. Example: (0,0), (4,0), (0,3) give
            // (1,1). If the bisectors are parallel, Node1 is returned.
            double a = 10000000000000;
            XYZ unitDir1Side2 = XYZExtension.GetUnitVector2D(XYZExtension.SubstractVector2D(Node2.Coords, Node1.Coords));
            XYZ unitDir1Side3 = XYZExtension.GetUnitVector2D(XYZExtension.SubstractVector2D(Node3.Coords, Node1.Coords));
            XYZ vecX = new XYZ((unitDir1Side2.X + unitDir1Side3.X) *a, (unitDir1Side2.Y + unitDir1Side3.Y) *a, 0);
            XYZ unitDir2Side3 = XYZExtension.GetUnitVector2D(XYZExtension.SubstractVector2D(Node3.Coords, Node2.Coords));
            XYZ unitDir2Side1 = new XYZ(-unitDir1Side2.X, -unitDir1Side2.Y, -unitDir1Side2.Z);
            XYZ vecY = new XYZ((unitDir2Side1.X + unitDir2Side3.X) * a, (unitDir2Side1.Y + unitDir2Side3.Y) * a, 0);
            XYZ ptOnVecX = XYZExtension.AddVector2D(Node1.Coords, vecX);
            XYZ ptOnVecY = XYZExtension.AddVector2D(Node2.Coords, vecY);
            XYZ ptret;
            if (!GeometryFunctions.LineIntersection2D(Node1.Coords, ptOnVecX, Node2.Coords, ptOnVecY, false, false, out ptret))
            {
                ptret = Node1.Coords;
            }
           
            return ptret;
        }

        /// <summary>
        /// Return the minimum angle of the triangle
        /// </summary>
        /// <returns></returns>
        public double GetMinAngle()
        {
            if (this._MinAngle == null)
            {
                double minAngle = GeometryFunctions.GetMinAngle(Node1.Coords, Node2.Coords, Node3.Coords);
                this._MinAngle = minAngle;

                return minAngle;
            }
            else
            {
                return (double)this._MinAngle;
            }
        }

        /// <summary>
        /// Return a node of triangle which is not n1 or n2
        /// </summary>
        /// <param name="n1"></param>
        /// <param name="n2"></param>
        /// <returns></returns>
        public MeshNode GetNodeOtherThan(MeshNode n1, MeshNode n2)
        {
            // Assumes n1 and n2 are two of this triangle's nodes. Otherwise it returns the first
            // node equal to neither, or Node3 unchecked.
            if (!n1.Equals(this.Node1) && !n2.Equals(this.Node1))
            {
                return this.Node1;
            }
            else if (!n1.Equals(this.Node2) && !n2.Equals(this.Node2))
            {
                return this.Node2;
            }
            else
            {
                return this.Node3;
            }
        }

        /// <summary>
        /// Return a node of triangle which pt coords
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public MeshNode GetNode(XYZ pt)
        {
            foreach (MeshNode nd in this.Nodes)
            {
                if (nd.IsPointTheSame2D(pt))
                {
                    return nd;
                }
            }
            return null;
        }

        /// <summary>
        /// Return edges of a triangle, which not the same as ed
        /// </summary>
        /// <param name="ed"></param>
        /// <returns></returns>
        public List<MeshEdge> GetEdgesOtherThan(MeshEdge ed)
        {
            List<MeshEdge> eds = new List<MeshEdge>();
            
            // Returns two edges when ed belongs to this triangle, and three otherwise.
            if (!ed.Equals(this.Edge1))
            {
                eds.Add(Edge1);
            }
            if (!ed.Equals(this.Edge2))
            {
                eds.Add(Edge2);
            }
            if (!ed.Equals(this.Edge3))
            {
                eds.Add(Edge3);
            }
            return eds;
        }

        /// <summary>
        /// Return edges between to nodes
        /// </summary>
        /// <param name="n1"></param>
        /// <param name="n2"></param>
        /// <returns></returns>
        public MeshEdge GetEdgeOf(MeshNode n1, MeshNode n2)
        {
            foreach (MeshEdge ed in this._Edges)
            {
                // Matches an edge in either direction, and returns null when no edge here joins n1
                // and n2.
                if ( (ed.Node1.Equals(n1)  && ed.Node2.Equals(n2) )
                   ||(ed.Node1.Equals(n2) && ed.Node2.Equals(n1)))
                {
                    return ed;
                }
            }
            return null;
        }

        /// <summary>
        /// Add new node into the triangle, create new 3 triangles in this triangle
        /// </summary>
        /// <param name="mn">new mesh node which is inserted into the triangle</param>
        /// <returns></returns>
        public virtual bool AddPointInside(MeshNode mn)
        {
            // Splits this triangle into three around mn. Every side Nodes[i]–Nodes[k] must be one
            // of _Edges, or GetEdgeOf returns null.
            List<MeshEdge> newEdge = new List<MeshEdge>();

            for (int i = 0; i < this.Nodes.Length; i++)
            {
                MeshEdge ed1 = new MeshEdge(mn, this.Nodes[i], true, this._Mesh);
                newEdge.Add(ed1);
            }

            for (int i = 0; i < this.Nodes.Length; i++)
            {
                int k;
                if (i < this.Nodes.Length - 1)
                {
                    k = i + 1;
                }
                else
                {
                    k = 0;
                }
                MeshEdge edCurr = this.GetEdgeOf(this.Nodes[i], this.Nodes[k]);

                // Child i is built from side i→k and spokes i and k, where spoke i joins mn to
                // Nodes[i].
                MeshTriangle trian1 = new MeshTriangle(edCurr.Node1, edCurr.Node2, mn, newEdge[i], newEdge[k], edCurr, this._Mesh, false);

                this.AddChild(trian1);

                edCurr.SetNewTriangle(this, trian1);

                // Spoke i borders child i as Triangle1 and child i-1 as Triangle2. For example,
                // spoke 0 gets children 0 and 2.
                newEdge[i].Triangle1 = trian1;
                newEdge[k].Triangle2 = trian1;

                this._Mesh.TriangleList.Add(trian1);
            }

            // This triangle leaves TriangleList but stays reachable as a parent for point
            // location.
            this._Mesh.TriangleList.Remove(this);

            this._Mesh.EdgeList.AddRange(newEdge);

            foreach (MeshEdge ed in this._Edges)
            {
                // Runs only after all three children exist and each side has been relinked from
                // this triangle to its child.
                ed.LegalizeMe();
            }
            return true;
        }

        /// <summary>
        ///  Add new node onto the edge of the triangle, create new 4 triangles in this triangle ( 2 in this, 2 in this neighboard)
        /// </summary>
        /// <param name="mn">new mesh node which is inserted into the triangle</param>
        /// <returns></returns>
        public bool AddPointOnEdge(MeshNode mn)
        {
            // Splits the edge holding mn into newEdge2 (Node1–mn) and newEdge3 (mn–Node2), and
            // joins mn to the opposite node with newEdge1. The neighbour across the edge is split
            // the same way with newEdge4. Returns false only when mn lies on none of this
            // triangle's edges.
            MeshEdge edCurr = GetEdgeOfPointInside(mn.Coords);
            if (edCurr == null)
            {
                return false;
            }
            MeshTriangle thisTriang = this;

            MeshNode otherNode = thisTriang.GetNodeOtherThan(edCurr.Node1, edCurr.Node2);
            MeshEdge newEdge1 = new MeshEdge(otherNode, mn, true, this._Mesh);
            MeshEdge newEdge2 = new MeshEdge(edCurr.Node1, mn, true, this._Mesh);
            MeshEdge newEdge3 = new MeshEdge(mn, edCurr.Node2, true, this._Mesh);

            thisTriang.GetEdgesOtherThan(edCurr);

            MeshEdge ed1 = thisTriang.GetEdgeOf(edCurr.Node1, otherNode);
            MeshTriangle trian1 = new MeshTriangle(otherNode, mn, edCurr.Node1, ed1, newEdge1, newEdge2, this._Mesh, false);

            MeshEdge ed2 = thisTriang.GetEdgeOf(edCurr.Node2, otherNode);
            MeshTriangle trian2 = new MeshTriangle(otherNode, mn, edCurr.Node2, ed2, newEdge3, newEdge1, this._Mesh, false);

            ed1.SetNewTriangle(thisTriang, trian1);
            ed2.SetNewTriangle(thisTriang, trian2);

            thisTriang.AddChild(trian1);
            thisTriang.AddChild(trian2);

            this._Mesh.TriangleList.Remove(thisTriang);
            this._Mesh.TriangleList.AddRange(new MeshTriangle[] { trian1, trian2 });

            newEdge2.Triangle1 = trian1;
            newEdge3.Triangle1 = trian2;

            newEdge1.Triangle1 = trian1;
            newEdge1.Triangle2 = trian2;

            this._Mesh.RemoveEdge(edCurr);

            this._Mesh.EdgeList.Add(newEdge2);
            this._Mesh.EdgeList.Add(newEdge1);
            this._Mesh.EdgeList.Add(newEdge3);

            edCurr.Node1.EdgeList.Remove(edCurr);
            edCurr.Node2.EdgeList.Remove(edCurr);

            // edCurr is never relinked to the new triangles, so it still names thisTriang and the
            // neighbour here, even after removal from the lists.
            MeshTriangle Trianother = edCurr.GetTriangleOtherThen(thisTriang);

            // With no neighbour, newEdge2 and newEdge3 keep only Triangle1.
            if (Trianother != null)
            {
                MeshNode otherNode2 = Trianother.GetNodeOtherThan(edCurr.Node1, edCurr.Node2);
                MeshEdge newEdge4 = new MeshEdge(mn, otherNode2, true, this._Mesh);

                Trianother.GetEdgesOtherThan(edCurr);
                MeshEdge ed5 = Trianother.GetEdgeOf(edCurr.Node1, otherNode2);
                MeshTriangle trian5 = new MeshTriangle(otherNode2, mn, edCurr.Node1, ed5, newEdge4, newEdge2, this._Mesh, false);

                MeshEdge ed6 = Trianother.GetEdgeOf(edCurr.Node2, otherNode2);
                MeshTriangle trian6 = new MeshTriangle(otherNode2, mn, edCurr.Node2, ed6, newEdge3, newEdge4, this._Mesh, false);

                ed5.SetNewTriangle(Trianother, trian5);
                ed6.SetNewTriangle(Trianother, trian6);

                Trianother.AddChild(trian5);
                Trianother.AddChild(trian6);

                this._Mesh.TriangleList.Remove(Trianother);
                this._Mesh.TriangleList.AddRange(new MeshTriangle[] { trian5, trian6 });

                newEdge2.Triangle2 = trian5;
                newEdge3.Triangle2 = trian6;

                newEdge4.Triangle1 = trian5;
                newEdge4.Triangle2 = trian6;

                this._Mesh.EdgeList.Add(newEdge4);

                // Only the four outer sides of the quadrilateral around the split edge are
                // legalized, after both halves are built.
                ed5.LegalizeMe();
                ed6.LegalizeMe();
            }

            ed1.LegalizeMe();
            ed2.LegalizeMe();

            return true;
        }
    }
}
