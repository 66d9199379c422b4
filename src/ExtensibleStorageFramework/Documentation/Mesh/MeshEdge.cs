/*
 * Represents one mesh edge: two nodes and up to two adjacent triangles, with slot 1 filled first.
 * AddPointOnEdge splits the edge and its one or two triangles around a new node. LegalizeMe
 * replaces the edge with the other diagonal of its two triangles when that raises the smallest
 * angle. Both rewire neighbouring edges to the new triangles, add the new triangles as children of
 * the replaced ones, and update the owning Mesh's lists and the nodes' edge lists. They then call
 * LegalizeMe on the surrounding edges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;


namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Mesh
{
    //--------EDGE CLASS------------------------------------------------------------
    class MeshEdge
    {
        private MeshNode[] _Nodes;
        private Mesh _Mesh;
        /// <summary>
        /// Index 0 backs Triangle1 and index 1 backs Triangle2; an empty slot is null, which marks
        /// an edge bordering only one triangle.
        /// </summary>
        private MeshTriangle[] _Triangles { get; set; }

        //================ constructors====================
        public MeshEdge(Mesh mesh)
        {
            _Triangles = new MeshTriangle[2];
            _Nodes = new MeshNode[2];
            _Mesh = mesh;
        }
        /// <summary>
        /// With add2Nodes set, the edge registers in both nodes' EdgeList; the overloads without it
        /// leave the nodes unaware of the edge.
        /// </summary>
        public MeshEdge(MeshNode Node1, MeshNode Node2, bool add2Nodes, Mesh mesh, bool Split)
        {
            _Triangles = new MeshTriangle[2];
            _Nodes = new MeshNode[] { Node1, Node2 };
            if (add2Nodes)
            {
                Node1.EdgeList.Add(this);
                Node2.EdgeList.Add(this);
            }
            _Mesh = mesh;
        }
        public MeshEdge(MeshNode Node1, MeshNode Node2,Mesh mesh, bool Split) : this(Node1, Node2, false,mesh, Split) { }
        public MeshEdge(MeshNode Node1, MeshNode Node2, bool add2Nodes, Mesh mesh) : this(Node1, Node2, add2Nodes,mesh, false) { }
        public MeshEdge(MeshNode Node1, MeshNode Node2, Mesh mesh) : this(Node1, Node2,mesh, false) { }

        public MeshNode Node1 { get { return _Nodes[0]; } set { _Nodes[0] = value; } }
        public MeshNode Node2 { get { return _Nodes[1]; } set { _Nodes[1] = value; } }
        public MeshTriangle Triangle1 { get { return _Triangles[0]; } set { _Triangles[0] = value; } }
        public MeshTriangle Triangle2 { get { return _Triangles[1]; } set { _Triangles[1] = value; } }

        //==========================================================
        #region Add
        public bool IsPointOnMe(XYZ pt)
        {
            return GeometryFunctions.PointOnLine2D(Node1.Coords, Node2.Coords, pt);
        }
        public bool IsEdgeCrossingMe(XYZ pt1, XYZ pt2, bool includeNodes)
        {
            XYZ pt;
            return IsEdgeCrossingMe(pt1, pt2, includeNodes, out pt);
        }

        public bool IsEdgeCrossingMe(XYZ pt1, XYZ pt2, bool includeNodes, out XYZ pt)
        {
            // Both segments must meet within their Epsilon-widened bounding boxes; parallel
            // segments also give false.
            bool result = GeometryFunctions.LineIntersection2D(pt1, pt2, Node1.Coords, Node2.Coords, true, true, out pt);
            // Protection for corners
            if (!result) return false;
            // With includeNodes false, a crossing at either of this edge's nodes does not count,
            // so segments meeting only at a corner are not reported.
            if (!includeNodes)
            {
                if (Node1.IsPointTheSame2D(pt) || Node2.IsPointTheSame2D(pt))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces whichever slot holds oldTriangle; if neither slot holds it, nothing changes.
        /// </summary>
        public void SetNewTriangle(MeshTriangle oldTriangle, MeshTriangle newTriangle)
        {
            if (Triangle1 == oldTriangle) Triangle1 = newTriangle;
            else if (Triangle2 == oldTriangle) Triangle2 = newTriangle;
        }
        #endregion

        /// <summary>
        /// Fills slot 1 if it is empty, otherwise overwrites slot 2 whatever it holds.
        /// </summary>
        public void SetTriangle(MeshTriangle newTriangle)
        {
            if (Triangle1 == null) Triangle1 = newTriangle;
            else Triangle2 = newTriangle;
        }

        /// <summary>
        /// Returns Triangle1 whenever the argument is not Triangle1, so a triangle that is in
        /// neither slot still gives Triangle1.
        /// </summary>
        public MeshTriangle GetTriangleOtherThen(MeshTriangle triangle)
        {
            if (Triangle1 == triangle) return Triangle2;
            return Triangle1;
        }


        #region Conditional Delaunay triangulation
        /// <summary>
        /// Flip test for the quadrilateral formed by this edge's two triangles. An edge with one
        /// triangle returns false, and an edge already flipped in this insertion returns true at
        /// once. Otherwise the candidate triangles n1-n2-Node1 and n1-n2-Node2 are built. The flip
        /// is applied only when their smaller minimum angle exceeds the current one.
        /// </summary>
        public bool LegalizeMe()
        {
            // Jezeli krawedz ujeta, to wyjdz
            if (Triangle2 == null || Triangle1 == null) return false;

            // Jezeli kwadrat niepotrzebny badz juz sprawdzany to wyjdz
            if (_Mesh.EdgesTempBufor.Contains(this)) return true;

            // Kat min. w pierwszym trojkacie
            double alfa1 = Triangle1.GetMinAngle();
            // Kat min. w drugim trojacie
            double alfa2 = Triangle2.GetMinAngle();
            // Kat min w duecie tr
            double alfa = Math.Min(alfa1, alfa2);
            // Wierzcholki
            MeshNode n1 = Triangle1.GetNodeOtherThan(Node1, Node2);
            MeshNode n2 = Triangle2.GetNodeOtherThan(Node1, Node2);
            // Czy jest to kwadrat czy figura wypukla? false - ja da sie wypukla zrobic
            if (!IsEdgeCrossingMe(n1.Coords, n2.Coords, true)) return false;

            // The crossing test above rejects quadrilaterals whose other diagonal would pass
            // outside them. The new edge is created without registering in the node lists, so a
            // rejected candidate leaves no trace; nodes receive it only after a flip.
            MeshEdge newEdge = new MeshEdge(n1, n2, _Mesh);

            Triangle1.GetEdgesOtherThan(this);
            Triangle2.GetEdgesOtherThan(this);

            // podkreslenie jest przekatna. Zadnie znaczek to boki dwoch trojkatow
            MeshEdge edge_e1__1 = Triangle1.GetEdgeOf(Node1, n1);
            MeshEdge edge_e2__1 = Triangle2.GetEdgeOf(Node1, n2);
            MeshTriangle newTr1 = new MeshTriangle(n1, n2, Node1, edge_e1__1, edge_e2__1, newEdge, _Mesh);

            MeshEdge edge_e1__2 = Triangle1.GetEdgeOf(Node2, n1);
            MeshEdge edge_e2__2 = Triangle2.GetEdgeOf(Node2, n2);
            MeshTriangle newTr2 = new MeshTriangle(n1, n2, Node2, edge_e1__2, edge_e2__2, newEdge, _Mesh);

            // Kat min w duecie
            alfa1 = newTr1.GetMinAngle();
            alfa2 = newTr2.GetMinAngle();
            // czy zamachnac sie na ten ujecie?
            double Mio = Math.Min(alfa1, alfa2);
            // The strict comparison keeps the current diagonal on ties. For a unit square, either
            // diagonal gives a minimum of π/4, so no flip happens.
            if (alfa < Mio)
            {
                // Podpeiecie
                edge_e1__1.SetNewTriangle(Triangle1, newTr1);
                // Each outer edge now points at the new triangle on its side instead of the
                // replaced one.
                edge_e2__1.SetNewTriangle(Triangle2, newTr1);
                edge_e1__2.SetNewTriangle(Triangle1, newTr2);
                edge_e2__2.SetNewTriangle(Triangle2, newTr2);

                // Both replaced triangles record both new triangles as children.
                Triangle1.AddChild(newTr1);
                Triangle1.AddChild(newTr2);
                Triangle2.AddChild(newTr1);
                Triangle2.AddChild(newTr2);

                newEdge.Triangle1 = newTr1;
                newEdge.Triangle2 = newTr2;
                // This edge leaves the mesh and its nodes' lists, while its Triangle slots still
                // hold the old triangles.
                _Mesh.RemoveEdge(this);

                Node1.EdgeList.Remove(this);
                Node2.EdgeList.Remove(this);

                n1.EdgeList.Add(newEdge);
                n2.EdgeList.Add(newEdge);
                _Mesh.EdgeList.Add(newEdge);


                _Mesh.TriangleList.Remove(Triangle1);
                _Mesh.TriangleList.Remove(Triangle2);
                _Mesh.TriangleList.Add(newTr1);
                _Mesh.TriangleList.Add(newTr2);

                // Each outer edge now borders a new triangle, so each is retested, possibly
                // flipping further.
                edge_e1__1.LegalizeMe();
                edge_e2__1.LegalizeMe();
                edge_e1__2.LegalizeMe();
                edge_e2__2.LegalizeMe();

                // From here on, any further LegalizeMe call on this removed edge within the same
                // insertion returns true without work.
                _Mesh.EdgesTempBufor.Add(this);

                return true;
            }
            return false;
        }

        #endregion

        #region AddPointOnEdge
        /// <summary>
        /// Splits this edge at mn. The triangle on one side becomes two, around the new edge n3–mn
        /// and the halves Node1–mn and mn–Node2. If a second triangle exists, it is split the same
        /// way with mn–n4 and reuses both halves in slot 2. The outer edges are then legalized,
        /// those of the second triangle first.
        /// </summary>
        public bool AddPointOnEdge(MeshNode mn)
        {
            MeshEdge edge = this;
            if (edge == null) return false;
            //--------------pozyskanie trojkata------
            MeshTriangle triangle_1 = edge.Triangle1 != null ? edge.Triangle1 : edge.Triangle2;
            // Without an adjacent triangle there is nothing to split.
            if (triangle_1 == null) return false;
            //---------------Formowanie trojkatow-------
            MeshNode n3 = triangle_1.GetNodeOtherThan(edge.Node1, edge.Node2);

            // These three edges register in their nodes' lists immediately.
            MeshEdge e1 = new MeshEdge(n3, mn, true,_Mesh);
            MeshEdge e2__1 = new MeshEdge(edge.Node1, mn, true, _Mesh);
            MeshEdge e3__2 = new MeshEdge(mn, edge.Node2, true, _Mesh);
            triangle_1.GetEdgesOtherThan(edge);

            MeshEdge n3n1 = triangle_1.GetEdgeOf(edge.Node1, n3);
            MeshTriangle newTriangle_1 = new MeshTriangle(n3, mn, edge.Node1, n3n1, e1, e2__1,_Mesh);

            MeshEdge n3n2 = triangle_1.GetEdgeOf(edge.Node2, n3);
            MeshTriangle newTriangle_2 = new MeshTriangle(n3, mn, edge.Node2, n3n2, e3__2, e1,_Mesh);
            //-----------------------zmiana krawedzi trojkatow---------
            n3n1.SetNewTriangle(triangle_1, newTriangle_1);
            n3n2.SetNewTriangle(triangle_1, newTriangle_2);
            //--------------------Informacja o podzale trojkatow:-------
            triangle_1.AddChild(newTriangle_1);
            triangle_1.AddChild(newTriangle_2);
            //------------------aktualizacja trojkatow w siatce--------
            _Mesh.TriangleList.Remove(triangle_1);
            _Mesh.TriangleList.AddRange(new MeshTriangle[] { newTriangle_1, newTriangle_2 });
            //------------------nowe trojkaty kraweziom nowym oraz inne parametry kraweiz-----
            e2__1.Triangle1 = newTriangle_1;
            // Slot 1 of each half belongs to the first triangle's side; slot 2 is filled below
            // only when a second triangle exists.
            e3__2.Triangle1 = newTriangle_2;
            e1.Triangle1 = newTriangle_1;       //nowa krawedz
            e1.Triangle2 = newTriangle_2;       //nowa krawedz
            //----------------usuwanie podzielonej krawedzi--------------
            _Mesh.RemoveEdge(edge);
            // RemoveEdge only drops the edge from EdgeList, so its Triangle slots stay readable
            // for finding the second triangle below.
            _Mesh.EdgeList.Add(e2__1);
            _Mesh.EdgeList.Add(e1);
            _Mesh.EdgeList.Add(e3__2);
            edge.Node1.EdgeList.Remove(edge);
            edge.Node2.EdgeList.Remove(edge);
            //--------------------------Drugi trojkat----------
            MeshTriangle triangle_2 = edge.GetTriangleOtherThen(triangle_1);
            // triangle_2 is null when the edge had one triangle, which leaves each half with a
            // single triangle.
            if (triangle_2 != null)
            {
                MeshNode n4 = triangle_2.GetNodeOtherThan(edge.Node1, edge.Node2);
                MeshEdge e1__triangle_2 = new MeshEdge(mn, n4, true, _Mesh);
                triangle_2.GetEdgesOtherThan(edge);
                MeshEdge n4n1 = triangle_2.GetEdgeOf(edge.Node1, n4);
                MeshTriangle newTriangle2_1 = new MeshTriangle(n4, mn, edge.Node1, n4n1, e1__triangle_2, e2__1,_Mesh);
                MeshEdge n4n2 = triangle_2.GetEdgeOf(edge.Node2, n4);
                MeshTriangle newTriangle2_2 = new MeshTriangle(n4, mn, edge.Node2, n4n2, e3__2, e1__triangle_2,_Mesh);

                n4n1.SetNewTriangle(triangle_2, newTriangle2_1);
                n4n2.SetNewTriangle(triangle_2, newTriangle2_2);

                triangle_2.AddChild(newTriangle2_1);
                triangle_2.AddChild(newTriangle2_2);

                _Mesh.TriangleList.Remove(triangle_2);
                _Mesh.TriangleList.AddRange(new MeshTriangle[] { newTriangle2_1, newTriangle2_2 });

                e2__1.Triangle2 = newTriangle2_1;
                e3__2.Triangle2 = newTriangle2_2;
                e1__triangle_2.Triangle1 = newTriangle2_1;
                e1__triangle_2.Triangle2 = newTriangle2_2;
                _Mesh.EdgeList.Add(e1__triangle_2);
                n4n1.LegalizeMe();
                n4n2.LegalizeMe();
            }
            n3n1.LegalizeMe();
            n3n2.LegalizeMe();
            return true;
        }
        #endregion

        public override string ToString()
        {
            return "n1=" + Node1.ToString() + "; n2=" + Node2.ToString();
        }
    }

}
