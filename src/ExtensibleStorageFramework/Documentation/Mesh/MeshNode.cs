/*
 * Stores a mesh vertex: its coordinates, its position in the input point list (−1 for the outer
 * triangle's corners), its NodeType and the edges registered with it. IsMyNeighbour searches only
 * those registered edges, so edges created without add2Nodes, such as the outer triangle's sides,
 * do not make nodes neighbours.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Mesh
{
    //--------NODE CLASS-------------------------------------------------
    class MeshNode
    {
        public MeshNode(XYZ coords, Mesh mesh, int index)
        {
            Coords = coords;
            EdgeList = new List<MeshEdge>();
            Index = index;
        }
        //================Properties========================
        public XYZ Coords { get; set; }

        public List<MeshEdge> EdgeList { get; set; }

        public int Index { get; set; }

        public NodeType NodeType { get; set; }

        public bool IsPointTheSame2D(XYZ pt)
        {
            return GeometryFunctions.CheckTheSamePoint2D(pt, Coords);
        }

        public bool IsMyNeighbour(MeshNode mn)
        {
            foreach (MeshEdge ed in EdgeList)
            {
                if (mn == ed.Node1 || mn == ed.Node2) return true;
            }
            return false;
        }
        public override string ToString()
        {
            return Coords.ToString();
        }

    }
}
