using System.Linq;
using System.IO;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
    /// <summary>
    /// Utility to detect and convert a stream into a memory stream.
    /// </summary>
    internal static class StreamHelper
    {
        /// <summary>
        /// Returns a memory stream starting from any given stream.
        /// Any position info about the previous stream is lost.
        /// </summary>
        public static MemoryStream ToMemoryStream(this Stream stream)
        {
            // Null input gives an empty stream. After writing, the position is left at the end, so
            // callers must seek to 0 before reading.
            MemoryStream stmOutput = new MemoryStream();

            if (stream != null)
            {
                byte[] buffer = ReadAll(stream);
                
                if (buffer != null)
                {
                    BinaryWriter writer = new BinaryWriter(stmOutput);
                    writer.Write(buffer);
                }
            }
            return stmOutput;

        }
        /// <summary>
        /// Read the complete contents of the given stream and return an 
        /// array of bytes containing a copy of all the stream data.
        /// </summary>
        public static byte[] ReadAll(this Stream input)
        {
            if (input == null)
            {
                return null;
            }
            
            // Reading always starts from the beginning, whatever the current position is. A stream
            // that cannot seek throws NotSupportedException here.
            input.Seek(0, SeekOrigin.Begin);
            
            // Data is copied in 16 KB chunks until Read returns 0, so an empty stream yields an
            // empty array.
            byte[] buffer = new byte[16 *1024];

            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }
    }
}
