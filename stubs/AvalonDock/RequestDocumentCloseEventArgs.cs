// Stand-in for AvalonDock 1.2's RequestDocumentCloseEventArgs (written from Urwigo's callers).
using System.ComponentModel;

namespace AvalonDock
{
	/// <summary>
	/// Arguments of <see cref="DockingManager.RequestDocumentClose"/>: the document the user or the code wants to close.
	/// </summary>
	public class RequestDocumentCloseEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Creates the arguments for the given document.
		/// </summary>
		public RequestDocumentCloseEventArgs(DocumentContent documentToClose)
		{
			DocumentToClose = documentToClose;
		}

		/// <summary>
		/// Gets the document to close.
		/// </summary>
		public DocumentContent DocumentToClose { get; private set; }
	}
}
