using System;

using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context
{
    /// <summary>
    /// A null dataflow type conversion options
    /// </summary>
    public class NullDataflowTypeConversionOptions : IDataflowTypeConversionOptions, ITypeConversionOptions
    {
        /// <summary>
        /// Gets the date format.
        /// </summary>
        /// <value>
        /// The date format.
        /// </value>
        public string DatePattern
        {
            // Every pattern and option on this class returns null rather than a default, so
            // callers have to treat null as meaning no setting was made.
            get { return null; }
        }

        /// <summary>
        /// Gets the time format.
        /// </summary>
        /// <value>
        /// The time format.
        /// </value>
        public string TimePattern
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the date time format.
        /// </summary>
        /// <value>
        /// The date time format.
        /// </value>
        public string DateTimePattern
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the locale.
        /// </summary>
        /// <value>
        /// The locale.
        /// </value>
        public Locale Locale
        {
            // Locale is also null, so any conversion that needs a culture has to fall back on its
            // own default.
            get { return null; }
        }

        /// <summary>
        /// Gets the whole pattern.
        /// </summary>
        /// <value>
        /// The whole pattern.
        /// </value>
        public string WholesPattern
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the decimals pattern.
        /// </summary>
        /// <value>
        /// The decimals pattern.
        /// </value>
        public string DecimalsPattern
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the String type null conversion option. Always returns <c>null</c>.
        /// </summary>
        /// <value>
        /// Always <c>null</c>.
        /// </value>
        public string NullActionString
        {
            // The null-action options carry no value either, so no null-handling choice for
            // strings, booleans, numbers or dates is ever supplied.
            get { return null; }
        }

        /// <summary>
        /// Gets the Boolean type null conversion option. Always returns <c>null</c>.
        /// </summary>
        /// <value>
        /// Always <c>null</c>.
        /// </value>
        public string NullActionBoolean
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the Numeric type null conversion option. Always returns <c>null</c>.
        /// </summary>
        /// <value>
        /// Always <c>null</c>.
        /// </value>
        public string NullActionNumeric
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the Date/Time type null conversion option. Always returns <c>null</c>.
        /// </summary>
        /// <value>
        /// Always <c>null</c>.
        /// </value>
        public string NullActionDates
        {
            get { return null; }
        }
    }
}
