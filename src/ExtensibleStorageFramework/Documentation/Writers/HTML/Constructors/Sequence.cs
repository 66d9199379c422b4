using System;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
	//This class addresses the chars apparition between brace as super and inferior chars
	internal class Sequence : IDisposable
	{
		protected HTMLWriter writer;

		/// <summary>
		/// Opens a sequence level. Dispose first closes any sequence tag still open, then pops the
		/// level.
		/// </summary>
		public Sequence(HTMLWriter writer)
		{
			this.writer = writer;
			this.writer.PushSequence();
		}

		public virtual void Dispose()
		{
			writer.PopSequence();
		}
	}
}
