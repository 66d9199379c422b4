/*
 * Writes count br tags at once. Dispose is empty, so no closing tag is rendered, and a count of
 * zero or less writes nothing.
 */
namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
   internal class LineBreak : Tag
   {
      public LineBreak(HTMLWriter writer, int count = 1)
         : base(writer)
      {

         for (int i = 0; i < count; i++)
         {
            writer.WriteFullBeginTag("br");
         }

      }

      public override void Dispose()
      {
         //nothing, defined in the empty tag
      }

   }
}
