// Stand-in for AvalonEdit's ICSharpCode.AvalonEdit.Highlighting.HighlightingManager (written from Urwigo's callers):
// the registry of highlighting definitions by name.
using System;
using System.Collections.Generic;

namespace ICSharpCode.AvalonEdit.Highlighting
{
	/// <summary>
	/// Keeps the known highlighting definitions.
	/// </summary>
	public class HighlightingManager : IHighlightingDefinitionReferenceResolver
	{
		private static readonly HighlightingManager s_instance = new HighlightingManager();

		private readonly object m_lock = new object();
		private readonly Dictionary<string, IHighlightingDefinition> m_byName = new Dictionary<string, IHighlightingDefinition>();

		/// <summary>
		/// Gets the application-wide manager.
		/// </summary>
		public static HighlightingManager Instance
		{
			get { return s_instance; }
		}

		/// <summary>
		/// Registers a definition under a name (nothing looks definitions up by file extension); a later registration replaces an earlier one.
		/// </summary>
		public void RegisterHighlighting(string name, string[] extensions, IHighlightingDefinition highlighting)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			if (highlighting == null)
				throw new ArgumentNullException("highlighting");
			lock (m_lock)
			{
				m_byName[name] = highlighting;
			}
		}

		/// <summary>
		/// Gets the definition registered under a name, or null.
		/// </summary>
		public IHighlightingDefinition GetDefinition(string name)
		{
			IHighlightingDefinition definition;
			lock (m_lock)
				return m_byName.TryGetValue(name, out definition) ? definition : null;
		}
	}
}
