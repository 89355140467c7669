using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI;
using Elvizo.IXNEDEX.ProcessFlows.Properties;
using UIResources = Elvizo.IXNEDEX.ProcessFlows.Properties.Resources;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Targets
{
    /// <summary>
    /// A file target for a temp file.
    /// </summary>
    public class TempFileTarget : ConcreteFileTarget
    {
        private static readonly string TEMP_HOST = "tempHost";
        private static readonly int TEMP_PORT = -1;
        private static readonly string TEMP_PATH = "tempPath";

        /// <summary>
        /// Constructor.
        /// </summary>
        public TempFileTarget() : base( TEMP_HOST, TEMP_PORT, TEMP_PATH )
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="path">The path where the temp file is located on the server.</param>
        public TempFileTarget(string path) : base(TEMP_HOST, TEMP_PORT, path)
		{
        }

        /// <summary>
        /// Temp file target with an ID specified.
        /// </summary>
        /// <param name="concretePath">The path to the temp file.</param>
        /// <param name="concreteID">The ID of the variable.</param>
        public TempFileTarget(string concretePath, string concreteID) : base(TEMP_HOST, TEMP_PORT, concretePath, concreteID)
		{
		}

        /// <summary>
        /// Gets the text to display in the UI.
        /// </summary>
        public override string Text
        {
            get 
            {
                // Every temp target shows the same resource text, whatever its path.
                return UIResources.ServerManageFile; 
            }
        }
    }
}
