/*
 * Formats an array of WigoCoordinate values as text with one coordinate per line in the given
 * culture, and parses such text back into an array. Parsing skips blank lines. Any line that fails
 * to parse makes the whole result DependencyProperty.UnsetValue, and the validation rule reports
 * that as an error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Controls {
	public class ZonePointsValidationRule : ValidationRule {
		public string ErrorText { get; set; }

		public override ValidationResult Validate(object value, CultureInfo cultureInfo) {
			// The rule reuses the shared converter, so it accepts exactly the text ConvertBack can
			// parse; null input yields null, not UnsetValue, and so passes.
			if (ZonePointsConverter.Instance.ConvertBack(value, null, null, cultureInfo) == DependencyProperty.UnsetValue)
				return new ValidationResult(false, this.ErrorText);
			return ValidationResult.ValidResult;
		}
	}

	[ValueConversion(typeof(WigoCoordinate[]), typeof(string))]
	public class ZonePointsConverter : IValueConverter {
		public static readonly ZonePointsConverter Instance = new ZonePointsConverter();

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			var points = value as WigoCoordinate[];
			if (points == null)
				return null;
			var builder = new StringBuilder();
			foreach (var point in points)
				builder.AppendLine(point.ToString(culture));
			return builder.ToString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			var text = value as string;
			if (text == null)
				return null;
			var points = new List<WigoCoordinate>();
			using (var reader = new StringReader(text)) {
				string line;
				while ((line = reader.ReadLine()) != null) {
					// Trimming lets surrounding spaces and whitespace-only lines through without
					// failing the parse.
					line = line.Trim();
					if (line.Length == 0)
						continue;
					WigoCoordinate point;
					if (!WigoCoordinate.TryParse(line, culture, out point))
						return DependencyProperty.UnsetValue;
					points.Add(point);
				}
			}
			return points.ToArray();
		}
	}
}
