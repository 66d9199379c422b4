using System;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
    /// <summary>
    /// Represents the header block of a document: an image beside a title and a subtitle.
    /// </summary>
    public class DocumentHeader : DocumentElement
    {
        /// <summary>
        /// Returns or sets the image source location.
        /// </summary>
        public Uri Image { get; set; }

        /// <summary>
        /// Returns or sets the title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Returns or sets the subtitle.
        /// </summary>
        public string SubTitle { get; set; }
    }
}
