/*
 * A binding validation rule that accepts coordinate text when it parses with the binding's
 * culture, and otherwise reports ErrorMessage.
 */
using System;
using System.Windows.Controls;
using LorroRex.Urwigo.Wherigo;
using System.Globalization;

namespace LorroRex.Urwigo.Controls
{
	public class CoordinateEditorValidationRule : ValidationRule
	{
		public string ErrorMessage { get; set; }

		public bool AllowNull { get; set; }

		public override ValidationResult Validate( object value, CultureInfo cultureInfo )
		{
			string v = value as string;
			// Non-string, null or whitespace-only input counts as empty and is valid only when
			// AllowNull is set.
			if( v == null || v.Trim().Length == 0 )
			{
				if( AllowNull )
					return ValidationResult.ValidResult;
				return new ValidationResult( false, ErrorMessage );
			}

			WigoCoordinate coord;
			// The parsed coordinate is discarded; only whether parsing succeeds matters.
			if( !WigoCoordinate.TryParse( v, cultureInfo, out coord ) )
				return new ValidationResult( false, ErrorMessage );

			return ValidationResult.ValidResult;
		}
	}
}
