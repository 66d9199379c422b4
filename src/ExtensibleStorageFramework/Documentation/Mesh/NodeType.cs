namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Mesh
{
    /// <summary>
    /// Specifies node type of the mesh. 
    /// </summary>
    internal enum NodeType
    {
        /// <summary>
        /// belongs to triangle
        /// </summary>
        Main = 0,
        Internal,
        /// <summary>
        /// for nodes , which forms initial triangle
        /// </summary>
        Initial
    }

    /// <summary>
    /// Represents a position of a point/node reference to the mesh geometry.
    /// </summary>
    internal enum Location
    {
        /// <summary>
        /// A point which is located outside the mesh.
        /// </summary>
        outside = 0,

        inside,
        node,
        edge

    }
}
