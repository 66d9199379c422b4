/*
 * Data-free marker telling page-splitting builders to start a new page.
 */
namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
   public class DocumentPageBreak : DocumentElement
   {
   }
}
