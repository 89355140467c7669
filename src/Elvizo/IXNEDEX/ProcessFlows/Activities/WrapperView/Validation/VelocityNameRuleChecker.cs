using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Validation
{
    /// <summary>
    /// A simple class that will check the validity of a name sent into the Check method.
    /// </summary>
    public class VelocityNameRuleChecker : IVelocityNameRuleChecker
    {
        private const string VALIDATION_MESSAGE = "The name '{0}' is not a valid name.\n" +
            "Valid names start with an alphabetic character and then may have any number\n" +
            "of characters that use A-Z, a-z, 0-9, '_', or '-'.";
        private const string VALIDATION_CAPTION = "Invalid Name";
        private Regex regex;

        /// <summary>
        /// Constructor.
        /// </summary>
        public VelocityNameRuleChecker()
        {
            // Names start with an ASCII letter, then letters, digits, '_', '-' or a soft hyphen
            // (U+00AD); for example "a1-b" passes and "1a" fails. The message text does not list
            // the soft hyphen.
            regex = new Regex(@"^[A-Za-z][A-Za-z0-9_\u00AD-]*$");
        }

        /// <summary>
        /// Checks the name given.
        /// </summary>
        /// <param name="name">The name to check.</param>
        /// <returns>True if the name is valid; otherwise false.</returns>
        public bool Check( string name )
        {
            // A null name throws rather than failing the check, so callers must pass a string.
            if ( name == null )
            {
                throw new ArgumentNullException("name");
            }

            return regex.IsMatch( name );
        }

        /// <summary>
        /// Show a warning to the user that this name is not valid.
        /// </summary>
        /// <param name="name">The name that was checked.</param>
        public void ShowMessage( string name )
        {
            MessageBox.Show(
                String.Format( VALIDATION_MESSAGE, name ),
                VALIDATION_CAPTION,
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand );
        }
    }
}
