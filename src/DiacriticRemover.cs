/*
 * Strips diacritics. FormD splits a letter like "é" into "e" plus a combining accent, the accent
 * marks are dropped, and FormC recomposes the rest. Letters with no decomposition, such as "ł",
 * pass through unchanged.
 */
using System.Globalization;
using System.Text;

namespace LorroRex.Urwigo
{
    public static class DiacriticRemover
    {
        public static string Convert(string Text)
        {
            var normalized = Text.Normalize(NormalizationForm.FormD);
            var builder = new StringBuilder(normalized.Length);

            foreach (var c in normalized)
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    builder.Append(c);
            return builder.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
