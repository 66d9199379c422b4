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
        /// <summary>
        /// Numbered 1 by position, so Initial follows as 2.
        /// </summary>
        Internal,
        /// <summary>
        /// for nodes , which forms initial triangle
        /// </summary>
        Initial
    }
}
