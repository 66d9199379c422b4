namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
    /// <summary>
    /// Represents a level of detail for the documentation.
    /// </summary>
    public enum DetailLevel
    {
        /// <summary>
        /// General/abstract/brief.
        /// </summary>
        General = 0,

        /// <summary>
        /// More detailed then general.
        /// </summary>
        Medium,

        /// <summary>
        /// Deeper than medium.
        /// </summary>
        Detail
    }
}
