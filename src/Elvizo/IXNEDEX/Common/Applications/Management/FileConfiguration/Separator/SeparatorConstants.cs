using System.Drawing;

// The separator type is named under its former root; the alias points that name at its namespace.
using ESD = Elvizo.IXNEDEX;

namespace Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Separator
{
	/// <summary>
	/// Shared settings for separator editing: the kinds of separator, the persistence file names,
	/// the display format and the Unicode font.
	/// </summary>
	public class SeparatorConstants
	{
		public enum SeparatorType
		{
			FieldSeparator,
			TagSeparator,
			RecordSeparator,
			TextQualifier
		}

		public const string XML_PERSISTENCE_FIELD_SEPARATOR_FILENAME = "field_separators.xml";
		public const string XML_PERSISTENCE_RECORD_SEPARATOR_FILENAME = "record_separators.xml";
		public const string XML_PERSISTENCE_TEXT_QUALIFIER_FILENAME = "text_qualifiers.xml";
		public const string XML_PERSISTENCE_FILENAME = "separators.xml";
		/// <summary>
		/// Format string for the display name; {0} takes the hex code of the character.
		/// </summary>
		public const string CUSTOM_SEPARATOR	= "Custom ( U+{0} )";
		public const bool POPULATE = true;

		public static Font UnicodeFont
		{
			// This delegates to the shared Unicode font, so it matches the font set on the
			// separator text boxes.
			get { return ESD.Utilities.Fonts.UnicodeFont; }
		}
	}
}
