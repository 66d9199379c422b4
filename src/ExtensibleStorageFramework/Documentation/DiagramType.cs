namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
    /// <summary>
    /// Represents a diagram type.
    /// </summary>
    public enum DiagramType
    {
        /// <summary>
        /// Draws a line graph.
        /// </summary>
        Line = 0,
        
        /// <summary>
        /// Draws a point graph.
        /// </summary>
        Point,

        /// <summary>
        /// Draws a column graph.
        /// </summary>
        Column,
        
        /// <summary>
        /// Draws a bar graph.
        /// </summary>
        Bar,
        
        /// <summary>
        /// Draws an area graph.
        /// </summary>
        Area
    }
}
