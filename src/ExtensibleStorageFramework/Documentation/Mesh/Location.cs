namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Mesh
{
    /// <summary>
    /// Represents a position of a point/node reference to the mesh geometry.
    /// </summary>
    internal enum Location
    {
        /// <summary>
        /// A point which is located outside the mesh.
        /// </summary>
        outside = 0,

        /// <summary>
        /// A point strictly within a triangle, away from its nodes and edges.
        /// </summary>
        inside,
        node,
        edge

    }
}
