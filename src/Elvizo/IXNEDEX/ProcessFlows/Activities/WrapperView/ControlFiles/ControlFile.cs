using System;

using Elvizo.IXNEDEX.ProcessFlows.Properties;
using UI = Elvizo.IXNEDEX.ProcessFlows.Properties.Resources;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.ControlFiles
{
    /// <summary>
    /// A ControlFile object.
    /// </summary>
    public class ControlFile : IControlFile
    {
        #region Variables
        private string contents = string.Empty;
        private string name = string.Empty;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fileName">The name of the control file.</param>
        public ControlFile( string fileName )
        {
            // An empty name is rejected the same way as null, both here and in the Name setter.
            if ( fileName == null || fileName == string.Empty)
            {
                throw new ArgumentNullException("fileName");
            }
            this.name = fileName;
        }

        #endregion
        #region IControlFile Members

        /// <summary>
        /// The name of the control file.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if ( value == null || value == string.Empty )
                {
                    throw new ArgumentNullException("value");
                }
                this.name = value;
            }
        }

        /// <summary>
        /// The contents of the control file.
        /// </summary>
        public string Contents
        {
            get
            {
                return this.contents;
            }
            set
            {
                string contents = value;

                // Null contents are stored as an empty string, so Contents never returns null.
                if ( contents == null )
                {
                    contents = string.Empty;
                }

                this.contents = contents;
            }
        }
        #endregion
        /// <summary>
        /// Gets the string to display in the list item.
        /// </summary>
        /// <returns>The formatted string for the list items.</returns>
        public override string ToString()
        {
            return string.Format( Resources.ControlFileNameMsg, this.Name );
        }
    }
}
