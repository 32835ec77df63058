// Stand-in for AvalonEdit's highlighting model (ICSharpCode.AvalonEdit.Highlighting), written from Urwigo's callers:
// a definition's name, its rule sets, rules, spans and named colours, as read from an XSHD file.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Media;

namespace ICSharpCode.AvalonEdit.Highlighting
{
	/// <summary>
	/// The highlighting of one language.
	/// </summary>
	public interface IHighlightingDefinition
	{
		/// <summary>Gets the name of the definition.</summary>
		string Name { get; }

		/// <summary>Gets the rule set that applies to the text outside any span.</summary>
		HighlightingRuleSet MainRuleSet { get; }

		/// <summary>Gets a named rule set, the main one for an empty name, or null when there is none of that name.</summary>
		HighlightingRuleSet GetNamedRuleSet(string name);

		/// <summary>Gets a named colour, or null when there is none of that name.</summary>
		HighlightingColor GetNamedColor(string name);
	}

	/// <summary>
	/// Finds other definitions by name, for references of the form "Definition/Name".
	/// </summary>
	public interface IHighlightingDefinitionReferenceResolver
	{
		/// <summary>Gets the definition of the given name, or null.</summary>
		IHighlightingDefinition GetDefinition(string name);
	}

	/// <summary>
	/// How a piece of text is shown.
	/// </summary>
	public class HighlightingColor
	{
		/// <summary>Gets or sets the name of the colour (null for a colour given inline).</summary>
		public string Name { get; set; }

		/// <summary>Gets or sets the text colour, or null to keep the editor's.</summary>
		public Color? Foreground { get; set; }
	}

	/// <summary>
	/// Text matching <see cref="Regex"/> is shown in <see cref="Color"/>.
	/// </summary>
	public class HighlightingRule
	{
		/// <summary>Gets or sets the expression to match.</summary>
		public Regex Regex { get; set; }

		/// <summary>Gets or sets the colour of the matched text.</summary>
		public HighlightingColor Color { get; set; }
	}

	/// <summary>
	/// A stretch of text (a comment, a string) from a match of <see cref="StartExpression"/> to one of
	/// <see cref="EndExpression"/>, highlighted inside by <see cref="RuleSet"/>.
	/// </summary>
	public class HighlightingSpan
	{
		/// <summary>Gets or sets the expression that opens the span.</summary>
		public Regex StartExpression { get; set; }

		/// <summary>Gets or sets the expression that closes the span, or null when it runs to the end of the text.</summary>
		public Regex EndExpression { get; set; }

		/// <summary>Gets or sets the colour of the whole span.</summary>
		public HighlightingColor SpanColor { get; set; }

		/// <summary>Gets or sets the rules inside the span, or null for none.</summary>
		public HighlightingRuleSet RuleSet { get; set; }
	}

	/// <summary>
	/// Spans and rules that apply together.
	/// </summary>
	public class HighlightingRuleSet
	{
		private readonly List<HighlightingSpan> m_spans = new List<HighlightingSpan>();
		private readonly List<HighlightingRule> m_rules = new List<HighlightingRule>();

		/// <summary>Gets or sets the name of the set (null for the main or an inline set).</summary>
		public string Name { get; set; }

		/// <summary>Gets the spans of the set.</summary>
		public IList<HighlightingSpan> Spans
		{
			get { return m_spans; }
		}

		/// <summary>Gets the rules of the set.</summary>
		public IList<HighlightingRule> Rules
		{
			get { return m_rules; }
		}
	}

	/// <summary>
	/// Thrown when a highlighting definition is malformed.
	/// </summary>
	[Serializable]
	public class HighlightingDefinitionInvalidException : Exception
	{
		/// <summary>Creates the exception with a message.</summary>
		public HighlightingDefinitionInvalidException(string message) : base(message)
		{
		}

		/// <summary>Creates the exception with a message and its cause.</summary>
		public HighlightingDefinitionInvalidException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
