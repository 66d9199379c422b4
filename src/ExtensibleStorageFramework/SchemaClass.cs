namespace Autodesk.Revit.DB.ExtensibleStorage.Framework
{
    /// <summary>
    /// Base of the classes whose properties marked with SchemaAttribute are stored and documented.
    /// </summary>
    public abstract class SchemaClass
    {
    }
}
