// Stand-in for AvalonEdit's ICSharpCode.AvalonEdit.Highlighting.Xshd.HighlightingLoader (written from Urwigo's callers):
// reads an XSHD 2.0 file (the 2008 namespace) into a definition: its name, named colours, rule sets, keywords,
// rules and spans. References "Definition/Name" to other definitions go through the resolver.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd
{
	/// <summary>
	/// Loads highlighting definitions from XSHD files.
	/// </summary>
	public static class HighlightingLoader
	{
		private static readonly XNamespace s_ns = "http://icsharpcode.net/sharpdevelop/syntaxdefinition/2008";

		/// <summary>
		/// Reads a definition from an XSHD document.
		/// </summary>
		/// <param name="reader">The reader positioned at the start of the XSHD document.</param>
		/// <param name="resolver">Finds the definitions named by cross-definition references; may be null.</param>
		/// <exception cref="HighlightingDefinitionInvalidException">The document is not a valid XSHD 2.0 definition.</exception>
		public static IHighlightingDefinition Load(XmlReader reader, IHighlightingDefinitionReferenceResolver resolver)
		{
			if (reader == null)
				throw new ArgumentNullException("reader");
			XElement root = XDocument.Load(reader, LoadOptions.SetLineInfo).Root;
			// This stub accepts only the XSHD 2.0 namespace and rejects any other root, unlike
			// AvalonEdit, whose loader also reads the older namespace-less XSHD 1.x format and
			// converts it.
			if (root == null || root.Name != s_ns + "SyntaxDefinition")
				throw new HighlightingDefinitionInvalidException("The document is not an XSHD 2.0 SyntaxDefinition.");
			return new Loader(root, resolver).Definition;
		}

		private sealed class Definition : IHighlightingDefinition
		{
			public readonly Dictionary<string, HighlightingColor> Colors = new Dictionary<string, HighlightingColor>();
			public readonly Dictionary<string, HighlightingRuleSet> RuleSets = new Dictionary<string, HighlightingRuleSet>();

			public string Name { get; set; }

			public HighlightingRuleSet MainRuleSet { get; set; }

			public HighlightingRuleSet GetNamedRuleSet(string name)
			{
				if (string.IsNullOrEmpty(name))
					return MainRuleSet;
				HighlightingRuleSet ruleSet;
				return RuleSets.TryGetValue(name, out ruleSet) ? ruleSet : null;
			}

			public HighlightingColor GetNamedColor(string name)
			{
				HighlightingColor color;
				return name != null && Colors.TryGetValue(name, out color) ? color : null;
			}
		}

		private sealed class Loader
		{
			private readonly IHighlightingDefinitionReferenceResolver m_resolver;
			public readonly Definition Definition = new Definition();

			public Loader(XElement root, IHighlightingDefinitionReferenceResolver resolver)
			{
				m_resolver = resolver;
				Definition.Name = (string)root.Attribute("name");

				foreach (XElement element in root.Elements(s_ns + "Color"))
				{
					HighlightingColor color = ReadColor(element);
					if (color.Name == null)
						throw Invalid(element, "A Color needs a name.");
					Definition.Colors[color.Name] = color;
				}

				// Create every rule set first, so that spans may name rule sets defined after them.
				List<KeyValuePair<XElement, HighlightingRuleSet>> ruleSets = new List<KeyValuePair<XElement, HighlightingRuleSet>>();
				foreach (XElement element in root.Elements(s_ns + "RuleSet"))
				{
					HighlightingRuleSet ruleSet = new HighlightingRuleSet { Name = (string)element.Attribute("name") };
					if (ruleSet.Name == null)
					{
						if (Definition.MainRuleSet != null)
							throw Invalid(element, "There may be only one main (unnamed) RuleSet.");
						Definition.MainRuleSet = ruleSet;
					}
					else
					{
						Definition.RuleSets[ruleSet.Name] = ruleSet;
					}
					ruleSets.Add(new KeyValuePair<XElement, HighlightingRuleSet>(element, ruleSet));
				}
				if (Definition.MainRuleSet == null)
					throw new HighlightingDefinitionInvalidException("The definition has no main (unnamed) RuleSet.");

				foreach (KeyValuePair<XElement, HighlightingRuleSet> pair in ruleSets)
					FillRuleSet(pair.Key, pair.Value);
			}

			private void FillRuleSet(XElement element, HighlightingRuleSet ruleSet)
			{
				bool ignoreCase = (bool?)element.Attribute("ignoreCase") ?? false;
				// Only Keywords, Rule and Span children are read here, and any other child, such
				// as Import, is skipped without error, unlike AvalonEdit, where an Import element
				// adds the rules of the rule set it names.
				foreach (XElement child in element.Elements())
				{
					if (child.Name == s_ns + "Keywords")
					{
						string[] words = child.Elements(s_ns + "Word").Select(w => w.Value.Trim()).Where(w => w.Length > 0).ToArray();
						if (words.Length == 0)
							throw Invalid(child, "Keywords need at least one Word.");
						string prefix = words.All(w => IsWordChar(w[0])) ? @"\b" : "";
						string suffix = words.All(w => IsWordChar(w[w.Length - 1])) ? @"\b" : "";
						string pattern = prefix + "(?>" + string.Join("|", words.Select(Regex.Escape)) + ")" + suffix;
						ruleSet.Rules.Add(new HighlightingRule { Regex = CreateRegex(child, pattern, ignoreCase), Color = ReadColorReference(child) });
					}
					else if (child.Name == s_ns + "Rule")
					{
						ruleSet.Rules.Add(new HighlightingRule { Regex = CreateRegex(child, child.Value.Trim(), ignoreCase), Color = ReadColorReference(child) });
					}
					else if (child.Name == s_ns + "Span")
					{
						ruleSet.Spans.Add(ReadSpan(child, ignoreCase));
					}
				}
			}

			private HighlightingSpan ReadSpan(XElement element, bool ignoreCase)
			{
				string begin = (string)element.Attribute("begin") ?? (string)element.Element(s_ns + "Begin");
				string end = (string)element.Attribute("end") ?? (string)element.Element(s_ns + "End");
				if (string.IsNullOrEmpty(begin))
					throw Invalid(element, "A Span needs a begin expression.");
				if (!((bool?)element.Attribute("multiline") ?? false))
					end = string.IsNullOrEmpty(end) ? "$" : "(?:" + end + ")|$";

				HighlightingSpan span = new HighlightingSpan
				{
					StartExpression = CreateRegex(element, begin, ignoreCase),
					EndExpression = string.IsNullOrEmpty(end) ? null : CreateRegex(element, end, ignoreCase),
					SpanColor = ReadColorReference(element)
				};

				string ruleSetName = (string)element.Attribute("ruleSet");
				XElement inline = element.Element(s_ns + "RuleSet");
				if (ruleSetName != null)
				{
					span.RuleSet = Resolve(element, ruleSetName, (d, n) => d.GetNamedRuleSet(n));
				}
				else if (inline != null)
				{
					span.RuleSet = new HighlightingRuleSet();
					FillRuleSet(inline, span.RuleSet);
				}
				return span;
			}

			private HighlightingColor ReadColorReference(XElement element)
			{
				string name = (string)element.Attribute("color");
				if (name != null)
					return Resolve(element, name, (d, n) => d.GetNamedColor(n));
				return element.Attribute("foreground") != null ? ReadColor(element) : null;
			}

			private static HighlightingColor ReadColor(XElement element)
			{
				HighlightingColor color = new HighlightingColor();
				if (element.Name == s_ns + "Color")
					color.Name = (string)element.Attribute("name");
				// Only the foreground attribute is read in this stub, so background, fontWeight,
				// fontStyle and underline are dropped, unlike AvalonEdit, where a colour carries
				// all of these.
				string foreground = (string)element.Attribute("foreground");
				if (foreground != null)
				{
					try
					{
						color.Foreground = (Color)ColorConverter.ConvertFromString(foreground);
					}
					catch (FormatException ex)
					{
						throw new HighlightingDefinitionInvalidException(Describe(element) + ": invalid colour '" + foreground + "'.", ex);
					}
				}
				return color;
			}

			/// <summary>
			/// Resolves "Name" in this definition or "Definition/Name" in another one found through the resolver.
			/// </summary>
			private T Resolve<T>(XElement element, string reference, Func<IHighlightingDefinition, string, T> get) where T : class
			{
				IHighlightingDefinition definition = Definition;
				string name = reference;
				int slash = reference.LastIndexOf('/');
				if (slash >= 0)
				{
					string definitionName = reference.Substring(0, slash);
					name = reference.Substring(slash + 1);
					definition = definitionName == Definition.Name ? Definition : (m_resolver == null ? null : m_resolver.GetDefinition(definitionName));
					if (definition == null)
						throw Invalid(element, "Unknown highlighting definition '" + definitionName + "'.");
				}
				T found = get(definition, name);
				if (found == null)
					throw Invalid(element, "Unknown reference '" + reference + "'.");
				return found;
			}

			private static Regex CreateRegex(XElement element, string pattern, bool ignoreCase)
			{
				RegexOptions options = RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.Multiline;
				if (ignoreCase)
					options |= RegexOptions.IgnoreCase;
				try
				{
					return new Regex(pattern, options);
				}
				catch (ArgumentException ex)
				{
					throw new HighlightingDefinitionInvalidException(Describe(element) + ": invalid regular expression '" + pattern + "'.", ex);
				}
			}

			private static bool IsWordChar(char c)
			{
				return char.IsLetterOrDigit(c) || c == '_';
			}

			private static HighlightingDefinitionInvalidException Invalid(XElement element, string message)
			{
				return new HighlightingDefinitionInvalidException(Describe(element) + ": " + message);
			}

			private static string Describe(XElement element)
			{
				IXmlLineInfo info = element;
				return info.HasLineInfo() ? element.Name.LocalName + " at line " + info.LineNumber : element.Name.LocalName;
			}
		}
	}
}
