namespace Autodesk.Revit.DB.ExtensibleStorage.Framework
{
    /// <summary>
    /// Gives the localized texts of a schema class, such as the labels of its properties.
    /// </summary>
    public interface IResource
    {
        /// <summary>
        /// Returns the text of the given name, or null when there is none.
        /// </summary>
        string GetString(string name);
    }
}
