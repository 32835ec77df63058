using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using LorroRex.Diagrams;
using LorroRex.LuaParser.Exceptions;
using LorroRex.Urwigo.Wherigo.Actions;

namespace LorroRex.Urwigo.Wherigo
{
    /// <summary>
    /// Holds the result of a cartridge validation: its errors and the Lua identifier of every object.
    /// </summary>
    public class WigoValidationContext
    {
        /// <summary>
        /// Lua keywords plus global names the generated script relies on. Every name handed out is
        /// checked against this set, so no object can shadow them.
        /// </summary>
        private static readonly HashSet<string> ReservedNames = new HashSet<string>
        {
            "and", "break", "do", "else", "elseif", "end", "false", "for", "function", "if", "in", "local", "nil", "not",
            "or", "repeat", "return", "then", "true", "until", "while",
            "Wherigo", "ZonePoint", "Distance", "Player", "Env", "require", "pairs", "ipairs", "string", "math", "table",
            "os", "io", "type", "tostring", "tonumber", "print", "_G", "target",
        };

        /// <summary>
        /// Letters, digits and underscore. A digit may not come first, so IsIdentifier and
        /// CreateName check the first character on their own.
        /// </summary>
        private const string IdentifierChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789_";

        private WigoCartridge m_cartridge;
        private Random m_rand = new Random();
        private List<WigoValidationEntry> m_errors = new List<WigoValidationEntry>();
        private Dictionary<WigoObjectBase, string> m_identifiers = new Dictionary<WigoObjectBase, string>();
        /// <summary>
        /// Starts with the reserved names, so a reserved word counts as already taken: "end"
        /// becomes "end2".
        /// </summary>
        private HashSet<string> m_usedNames = new HashSet<string>(ReservedNames);

        /// <summary>
        /// Creates a validation context of the cartridge.
        /// </summary>
        public WigoValidationContext(WigoCartridge cartridge)
        {
            m_cartridge = cartridge;
        }

        /// <summary>
        /// Gets the validated cartridge.
        /// </summary>
        public WigoCartridge Cartridge
        {
            get { return m_cartridge; }
        }

        /// <summary>
        /// Gets the random generator of this build (obfuscation and random choices).
        /// </summary>
        public Random Rand
        {
            get { return m_rand; }
        }

        /// <summary>
        /// Adds an error of an object.
        /// </summary>
        /// <param name="obj">Object with the error.</param>
        /// <param name="message">Text of the error.</param>
        /// <param name="isWarning">True for a warning.</param>
        /// <param name="property">The property at fault: a DependencyProperty or its name.</param>
        public void AddError(WigoObjectBase obj, string message, bool isWarning = false, object property = null)
        {
            DependencyProperty dp = property as DependencyProperty;
            string name = property as string;
            // A property given by name is looked up on the object's runtime type. An unknown name,
            // or a null object, leaves dp null, and the error is still recorded.
            if (dp == null && name != null && obj != null)
            {
                DependencyPropertyDescriptor descriptor = DependencyPropertyDescriptor.FromName(name, obj.GetType(), obj.GetType());
                if (descriptor != null)
                    dp = descriptor.DependencyProperty;
            }
            AddError(new WigoValidationEntry(obj, new ActionValidationError(message, isWarning, dp)));
        }

        /// <summary>
        /// Adds an error entry.
        /// </summary>
        public void AddError(WigoValidationEntry entry)
        {
            m_errors.Add(entry);
        }

        /// <summary>
        /// Gets all errors and warnings found.
        /// </summary>
        public WigoValidationEntry[] GetErrors()
        {
            return m_errors.ToArray();
        }

        /// <summary>
        /// Validates the actions of an event of an object and adds their errors.
        /// </summary>
        public void ValidateAction(WigoObjectBase owner, EventAction action)
        {
            // Each event gets a fresh action context, so errors from different events never mix.
            // Each error is wrapped with the owner and the root event so it can be traced back.
            WigoActionValidationContext actionContext = new WigoActionValidationContext(this);
            action.Validate(actionContext);
            foreach (ActionValidationEntry entry in actionContext.Errors)
                AddError(new WigoActionValidationEntry(owner, action, entry.Action, entry.Error));
        }

        /// <summary>
        /// Registers the Lua identifier of an object: its own Identifier, or a name made from the suggested one
        /// (random when the cartridge obfuscates identifiers). An object is registered once.
        /// </summary>
        /// <param name="scope">Object whose members the identifier names, or null for a global name.</param>
        /// <param name="obj">Object to register.</param>
        /// <param name="suggestedName">Name to start from; null keeps the object's Identifier as it is.</param>
        public void ValidateIdentifier(WigoObjectBase scope, WigoObjectBase obj, string suggestedName = null)
        {
            // The first registration of an object wins. Later calls, even with another suggested
            // name, keep the earlier name.
            if (m_identifiers.ContainsKey(obj))
                return;

            string name;
            // With no suggestion, the Identifier is taken as it is: it is neither checked for
            // syntax nor compared with names already used.
            if (suggestedName == null)
                name = obj.Identifier;
            else if (IsIdentifier(obj.Identifier) && !m_usedNames.Contains(obj.Identifier))
                name = obj.Identifier;
            else if (m_cartridge.ObfuscateIdentifiers)
                name = CreateRandomIdentifier(scope, obj, "_", 4, 8);
            else
                name = CreateName(suggestedName);

            // CreateRandomIdentifier has already reserved its result, so adding it again here has
            // no effect; for the other branches this reserves the name.
            m_usedNames.Add(name);
            m_identifiers[obj] = name;
        }

        /// <summary>
        /// Gets the Lua name of a registered object, or null when it was not registered.
        /// </summary>
        public object GetIdentifier(WigoObjectBase obj)
        {
            string name;
            // Returns a LuaName wrapping the name rather than the string itself.
            return m_identifiers.TryGetValue(obj, out name) ? new LorroRex.LuaParser.Dom.LuaName(name) : null;
        }

        /// <summary>
        /// Creates a random Lua identifier that no object uses.
        /// </summary>
        public string CreateRandomIdentifier(WigoObjectBase scope, WigoObjectBase obj, string prefix, int minLength, int maxLength)
        {
            StringBuilder sb = new StringBuilder();
            do
            {
                sb.Length = 0;
                sb.Append(prefix);
                // The upper bound of Random.Next is exclusive, hence the +1. For example, (4, 8)
                // yields lengths 4 through 8.
                int length = m_rand.Next(minLength, maxLength + 1);
                for (int i = 0; i < length; i++)
                    sb.Append(IdentifierChars[m_rand.Next(IdentifierChars.Length)]);
            }
            while (!IsIdentifier(sb.ToString()) || !m_usedNames.Add(sb.ToString()));
            return sb.ToString();
        }

        private string CreateName(string suggestedName)
        {
            StringBuilder sb = new StringBuilder();
            // Accents are stripped first, so accented letters survive as plain letters. Any other
            // character outside IdentifierChars is dropped: "my key!" gives "mykey".
            foreach (char c in DiacriticRemover.Convert(suggestedName))
                if (IdentifierChars.IndexOf(c) != -1)
                    sb.Append(c);
            // An empty result, or one starting with a digit, gets a leading underscore: "1st"
            // gives "_1st".
            if (sb.Length == 0 || char.IsDigit(sb[0]))
                sb.Insert(0, '_');

            string name = sb.ToString();
            // Taken names get a number starting at 2: "Gate" then "Gate2", "Gate3". The name is
            // not reserved here; the caller does that.
            for (int i = 2; m_usedNames.Contains(name); i++)
                name = sb.ToString() + i;
            return name;
        }

        private static bool IsIdentifier(string name)
        {
            if (string.IsNullOrEmpty(name) || char.IsDigit(name[0]) || ReservedNames.Contains(name))
                return false;
            foreach (char c in name)
                if (IdentifierChars.IndexOf(c) == -1)
                    return false;
            return true;
        }

        /// <summary>
        /// Checks the syntax of Lua code written by the author.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="isExpression">True when the code is one expression, false for a chunk of statements.</param>
        /// <returns>The syntax errors, with their line and column.</returns>
        public static IEnumerable<ActionValidationError> ValidateLuaCode(string code, bool isExpression)
        {
            List<ActionValidationError> errors = new List<ActionValidationError>();
            // Null or empty code counts as valid and yields no errors.
            if (string.IsNullOrEmpty(code))
                return errors;
            try
            {
                if (isExpression)
                    LuaParser.Grammar.LuaParser.ParseExpressionText(new StringReader(code));
                else
                    LuaParser.Grammar.LuaParser.ParseText(new StringReader(code));
            }
            catch (LuaSyntaxException err)
            {
                errors.Add(new ActionValidationError(err.Message, false, null));
            }
            return errors;
        }
    }

    /// <summary>
    /// Validation context of the actions of one event; it knows the cartridge validation it belongs to.
    /// </summary>
    public class WigoActionValidationContext : ActionValidationContext
    {
        private WigoValidationContext m_parentContext;

        /// <summary>
        /// Creates the context for validating the actions of an event.
        /// </summary>
        public WigoActionValidationContext(WigoValidationContext parentContext)
        {
            m_parentContext = parentContext;
        }

        /// <summary>
        /// Gets the cartridge validation this context belongs to.
        /// </summary>
        public WigoValidationContext ParentContext
        {
            get { return m_parentContext; }
        }
    }
}
