using System;
using System.Globalization;
using System.Text;
using System.Reflection;
using Elvizo.IXNEDEX.Utilities.I18N;

namespace Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Separator
{
    /// <summary>
    /// Instances are stored with the settings, so the parameterless constructor and the plain
    /// fields must stay serializable.
    /// </summary>
    [Serializable]
    public class Separator
    {
        #region Constants
        /// <summary>
        /// Array of all numbers and letters used in hex value.
        /// </summary>
        private static readonly string[] hexValues = {"0", "1", "2", "3", "4", "5", "6",
            "7", "8", "9", "A", "B", "C", "D", "E", "F"};

        #region font fixes for unprintable delimiters
        /// <summary>
        /// These four-digit hex codes are the values that ConvertOldSettingsToHex maps older
        /// settings onto, one UTF-16 code unit each.
        /// </summary>
        private const String previewDelimiterHexPipe = "007C";
        private const String previewDelimiterHexComma = "002C";
        private const String previewDelimiterHexSpace = "0020";
        private const String previewDelimiterHexTab = "0009";
        #endregion
        #endregion  // Constants

        #region Data Members
        /// <summary>
        /// Localized resource manager used in order to translate default separator
        /// descriptions.
        /// </summary>
        private static LocalResourceManager resourceManager = new LocalResourceManager(
            "Elvizo.ESD.Common.Applications.Management.Management", Assembly.GetExecutingAssembly().GetName().FullName);

        /// <summary>
        /// The description of the separator.  This is what will be shown in the list when
        /// a list of separators is displayed in the GUI.  This might be either a
        /// well-known separator (i.e. space, comma, etc), or a custom character.
        /// </summary>
        private string description;

        /// <summary>
        /// The Unicode values of the separator.
        /// </summary>
        private string unicodeValues;
        #endregion  // Data Members

        #region Properties
        /// <summary>
        /// The description of the separator.
        /// </summary>
        public string Description
        {
            get
            {
                // Built-in separators store a resource key in description, so reading the property
                // yields translated text while the field keeps the key.
                return GetLocalizedDescription();
            }

            set
            {
                description = value;
            }
        }

        /// <summary>
        /// The hex representation of the Unicode values of the separator.
        /// </summary>
        public string UnicodeValuesHex
        {
            get
            {
                // Each UTF-16 code unit becomes four hex digits, so a tab gives "0009" and "|,"
                // gives "007C002C".
                return GetHex(unicodeValues);
            }

            set
            {
                // The value is expected to be a whole number of four-digit groups; see
                // SetUnicodeFromHex.
                SetUnicodeFromHex(value);
            }
        }

        /// <summary>
        /// The byte representation of the Unicode values of the separator.
        /// </summary>
        public byte[] UnicodeValuesBytes
        {
            get
            {
                return GetBytes(unicodeValues);
            }
        }

        /// <summary>
        /// The straight string representation of the Unicode values of the separator.
        /// </summary>
        public string UnicodeValues
        {
            get { return unicodeValues; }
        }

        private bool isCustom;
        /// <summary>
        /// Indicates whether or not this is a custom separator.  (It is custom if it was
        /// added by the user.)  This value is initialized based on the constructor
        /// used, and this is expected to be the only location that is used to track the
        /// type of the separator.
        /// </summary>
        public bool IsCustom
        {
            get { return isCustom; }
            // Changing this after construction also changes how Description is resolved and where
            // SeparatorComparer places the separator.
            set { isCustom = value; }
        }
        #endregion  // Properties

        #region Constructors
        /// <summary>
        /// Default constructor required for serialization.
        /// </summary>
        public Separator()
        {
        }

        /// <summary>
        /// Initializes the separator as a custom separator.
        /// </summary>
        /// <param name="description">The description of the separator.</param>
        /// <param name="unicodeValues">The unicode values for the separator.</param>
        public Separator(string description, string unicodeValues) : this(description, unicodeValues, true)
        {
        }

        /// <summary>
        /// Initializes the separator.
        /// </summary>
        /// <param name="description">The description of the separator.</param>
        /// <param name="unicodeValues">The unicode values for the separator.</param>
        /// <param name="custom">Indicates if it the separator is custom (i.e. added by
        /// the user).</param>
        public Separator(string description, string unicodeValues, bool custom)
        {
            this.description = description;
            this.unicodeValues = unicodeValues;
            this.isCustom = custom;
        }
        #endregion  // Constructors

        #region Methods
        /// <summary>
        /// Indicates if the separator is equal to another separator.
        /// </summary>
        /// <param name="otherSeparator">The other separator to compare to.</param>
        /// <returns>True if the separator is valid and is equal to the other separator.</returns>
        public bool Equals(Separator otherSeparator)
        {
            // Only the characters are compared, so a custom and a built-in separator with the same
            // characters count as equal. A null argument or an unset unicodeValues throws here.
            return unicodeValues.Equals(otherSeparator.UnicodeValues);
        }

        public override string ToString()
        {
            // Control characters such as tab cannot be shown in a list, so they are written as
            // code points instead, for example "Tab ( U+0009 )".
            if (IsNonEmpty(Description))
            {
                if (ContainsControlCharacter())
                {
                    return Description + " ( " + GetHex(UnicodeValues, true) + " )";
                }
                else
                {
                    return Description + " ( " + UnicodeValues + " )";
                }
            }
            else
            {
                if (ContainsControlCharacter())
                {
                    return GetHex(UnicodeValues, true);
                }
                else
                {
                    return UnicodeValues;
                }
            }
        }

		/// <summary>
		/// Gets the string that represents the "CUSTOM" separator in UI.
		/// </summary>
		/// <returns>The "CUSTOM" separator</returns>
        public static string GetCustom(string hexValue)
        {
            return String.Format("Custom ( U+{0} )", hexValue);
        }

        /// <summary>
        /// Gets the hex representation of a Unicode string.
        /// </summary>
        /// <param name="unicodeString">The unicode string.</param>
        /// <returns>The hex text of the string.</returns>
        public static string GetHex(string unicodeString)
        {
            return GetHex(unicodeString, false);
        }

        /// <summary>
        /// Gets the hex representation of a Unicode string.
        /// </summary>
        /// <param name="unicodeString">The unicode text.</param>
        /// <param name="prettyFormat">Prettify the output. </param>
        public static string GetHex(string unicodeString, bool prettyFormat)
        {
            byte[] asciiBytes = GetBytes(unicodeString);
            StringBuilder stringForOutput = new StringBuilder();
            // Big-endian UTF-16 gives two bytes per code unit, high byte first. The bound i <
            // Length - 1 keeps i + 1 inside the array.
            for (int i = 0; i < asciiBytes.Length - 1; i += 2)
            {
                if (prettyFormat)
                {
                    stringForOutput.Append("U+");
                }

                stringForOutput.Append(GetHexFromByte(asciiBytes[i]));
                stringForOutput.Append(GetHexFromByte(asciiBytes[i + 1]));

                if (prettyFormat)
                {
                    stringForOutput.Append(" ");
                }
            }

            // Trim removes the trailing space added after the last pretty group, giving "U+0009
            // U+0020" rather than "U+0009 U+0020 ".
            return stringForOutput.ToString().Trim();
        }

        /// <summary>
        /// Gets the string representation of the Unicode character from its Hex value.
        /// </summary>
        /// <param name="hex">The hex value as a string.</param>
        /// <returns>The unicode string.
        /// Returns null if the hex value is not valid.</returns>
        public static string GetStringFromHex(string hex)
        {
            if (IsHexValid(hex))
            {
                // IsHexValid has already limited the value to 0..FFFF, so it splits into a high
                // and a low byte. For example 0x007C gives 0 and 124, decoding to "|".
                int integerHex = GetDecimalFromHex(hex);
                return (new string(Encoding.BigEndianUnicode.GetChars(
                    new byte[] { (byte)(integerHex / 256), (byte)(integerHex % 256) })));
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Determines if a string is a valid hexadecimal representation.
        /// </summary>
        /// <param name="hex">The string to test.</param>
        /// <returns>True if the string is a valid hexadecimal representation, false otherwise.</returns>
        public static bool IsHexValid(string hex)
        {
            int integerHex = GetDecimalFromHex(hex);
            // Text that Convert.ToInt32 cannot parse comes back as -1 and fails the lower bound.
            // Values above FFFF, such as "10000", fail the upper bound.
            return (integerHex >= 0 && integerHex <= UInt16.MaxValue);
        }

        /// <summary>
        /// Converts the Old termination settings to the new Hex-based settings.
        /// </summary>
        /// <param name="oldValue">The string to convert.</param>
        /// <returns>The hex-based formatted string.</returns>
        /// <remarks>This fix is needed in order to properly map the default values
        /// of the old settings, which used the control characters, to the new settings,
        /// which use the Unicode character values.  Note that in order for this to work,
        /// we will need to check for the default values of "|", ",", "tab", and "space", and
        /// map those to the new values.</remarks>
        public static string ConvertOldSettingsToHex(string oldValue)
        {
            string newValue = oldValue;
            // Values that do not match any of the four old keywords pass through unchanged, so
            // settings already in hex form are returned as they are.
            switch (oldValue)
            {
                case "|":
                    newValue = previewDelimiterHexPipe;
                    break;

                case ",":
                    newValue = previewDelimiterHexComma;
                    break;

                case "space":
                    newValue = previewDelimiterHexSpace;
                    break;

                case "tab":
                    newValue = previewDelimiterHexTab;
                    break;
            }

            return newValue;
        }

        /// <summary>
        /// Converts a hex string to the corresponding decimal value.
        /// </summary>
        /// <param name="hex">The hex string to convert to decimal.</param>
        /// <returns>The decimal value.</returns>
        private static int GetDecimalFromHex(string hex)
        {
            int integerHex = -1;
            try
            {
                // Malformed, overflowing or empty input leaves the result at -1.
                integerHex = Convert.ToInt32(hex, 16);
            }
            catch (FormatException)
            {
                // FormatException can be safely ignored.
            }
            catch (OverflowException)
            {
            }
            catch (ArgumentOutOfRangeException)
            {
            }

            return integerHex;
        }

        /// <summary>
        /// Gets the hex representation of a byte.
        /// </summary>
        /// <param name="oneByte">The byte to convert.</param>
        /// <returns>The converted byte.</returns>
        private static string GetHexFromByte(byte oneByte)
        {
            // The low nibble comes from % 16 and the high nibble from / 16. For example 124 gives
            // 7 and 12, which is "7C".
            int decimalValue = oneByte % 16;
            int remainingValue = oneByte / 16;

            return hexValues[remainingValue] + hexValues[decimalValue];
        }

        private bool IsNonEmpty(string input)
        {
            return input != null && input.Length > 0;
        }

        private bool ContainsControlCharacter()
        {
            // The first control character found is enough to decide, so the loop stops there.
            CharEnumerator chars = unicodeValues.GetEnumerator();
            bool containsControlCharacter = false;
            while (chars.MoveNext())
            {
                if (CharUnicodeInfo.GetUnicodeCategory(chars.Current).Equals(UnicodeCategory.Control))
                {
                    containsControlCharacter = true;
                    break;
                }
            }

            return containsControlCharacter;
        }

        /// <summary>
        /// Sets the Unicode values from the hex string.
        /// </summary>
        /// <param name="hex">The hex string</param>
        private void SetUnicodeFromHex(string hex)
        {
            string temp = String.Empty;
            // Substring(i, 4) throws if the length is not a multiple of four. A group that is not
            // valid hex returns null, which concatenates as an empty string and is silently
            // dropped.
            for (int i = 0; i < hex.Length; i += 4) // Four characters per unicode value
            {
                temp += GetStringFromHex(hex.Substring(i, 4));
            }

            unicodeValues = temp;
        }

        /// <summary>
        /// Gets the big-endian Unicode bytes of a string.
        /// </summary>
        /// <param name="unicodeString">The string to convert.</param>
        /// <returns>The bytes of the string.</returns>
        private static byte[] GetBytes(string unicodeString)
        {
            return Encoding.BigEndianUnicode.GetBytes(unicodeString);
        }

        /// <summary>
        /// Gets the localized description string for the separator.
        /// </summary>
        /// <returns>The localized description string.</returns>
        private string GetLocalizedDescription()
        {
            if (IsCustom)
            {
                return description;
            }
            else
            {
                // For built-in separators description is a resource key. The result depends on
                // that key existing in the Management resources.
                return resourceManager.GetString(description);
            }
        }
        #endregion  // Methods
    }
}
