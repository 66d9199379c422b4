using System;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
    /// <summary>
    /// Only the image location is stored. The constructor does not check source, so it may be null.
    /// </summary>
    public class DocumentImage : DocumentElement
    {
        /// <summary>
        /// Returns or sets the image source location.
        /// </summary>
        public Uri Source { get; set; }

        /// <summary>
        /// Constructs a new image document element.
        /// </summary>
        public DocumentImage(Uri source)
        {
            Source = source;
        }
    }
}
