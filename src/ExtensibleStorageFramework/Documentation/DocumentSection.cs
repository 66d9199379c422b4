using System;
using Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Properties;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
   public class DocumentSection : DocumentElement
   {
      /// <summary>
      /// Name of the section.
      /// </summary>
      public string Name { get; set; }

      public DocumentTitle Title { get; set; }

      public DocumentAnchor Anchor { get; set; }

      public DocumentBody Body { get; set; }

      public DocumentSection ParentSection { get; set; }

      /// <summary>
      /// Document that contains the section.
      /// </summary>
      public Document ParentDocument { get; set; }

      /// <summary>
      /// Attaches to the parent section's body if one is given, otherwise to the document's main
      /// body. A negative position appends; otherwise the section is inserted at that index. With
      /// addToParent false it is attached to neither.
      /// </summary>
      public DocumentSection(DocumentSection parentSection, Document parentDocument, string name, int position = -1, bool addToParent = true)
      {
         ParentSection = parentSection;
         ParentDocument = parentDocument;

         if (ParentSection != null && addToParent)
         {
            // Insert throws if position is greater than the current element count.
            if (position < 0)
               ParentSection.Body.Elements.Add(this);
            else
               ParentSection.Body.Elements.Insert(position, this);
         }
         else if (ParentDocument != null)
         {
            if (addToParent)
            {
               if (position < 0)
                  ParentDocument.Main.Elements.Add(this);
               else
                  ParentDocument.Main.Elements.Insert(position, this);
            }
         }

         Body = new DocumentBody();
         Name = name;

         // Section anchor is generated randomly, this allow us to use the same section in different documents,
         // and still generate an unique anchor for the section over all the documents..
         Anchor = new DocumentAnchor(Guid.NewGuid().ToString(), "");

         Title = new DocumentTitle();

         // Relies on ParentSection being set above. A top-level section gets size 1, its child 2,
         // and a grandchild 3.
         Title.Size = (short)GetLevel();
         Title.Text = name;
      }

      /// <summary>
      /// Leaves Body, Title and Anchor null, so GetSectionOfName throws until Body is set.
      /// </summary>
      public DocumentSection()
      {
      }

      /// <summary>
      /// Records no parent, so GetLevel returns 1 whatever titleSize is given.
      /// </summary>
      public DocumentSection(string name, short titleSize)
      {
         Body = new DocumentBody();
         Name = name;

         // Section anchor is generated randomly, this allow us to use the same section in different documents,
         // and still generate an unique anchor for the section over all the documents..
         Anchor = new DocumentAnchor(Guid.NewGuid().ToString(), "");

         Title = new DocumentTitle();

         Title.Size = titleSize;
         Title.Text = name;
      }

      public DocumentSection GetSectionOfName(string name)
      {
         return GetSectionOfName(name, Body);
      }

      /// <summary>
      /// Looks at direct children only, not nested sections. Returns the first match, or null when
      /// none is found.
      /// </summary>
      public static DocumentSection GetSectionOfName(string name, DocumentBody body)
      {
         foreach (DocumentElement e in body.Elements)
         {
            if (e is DocumentSection)
            {
               DocumentSection ds = e as DocumentSection;
               if (ds.Name == name) return ds;
            }
         }

         return null;
      }

      public int GetLevel()
      {
         // Equals the number of ParentSection links plus one.
         return (ParentSection == null) ? 1 : ParentSection.GetLevel() + 1;
      }

      public void SetAdditionalData(string key, object data)
      {
         // Inserts or replaces, so setting the same key twice keeps the last value instead of
         // throwing.
         if (AdditionalData.ContainsKey(key))
            AdditionalData[key] = data;
         else
            AdditionalData.Add(key, data);
      }
   }
}
