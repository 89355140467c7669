/*
 * Holds one tool menu entry as read by ConsoleFileHelper: its caption and icon, a ToolType, and
 * the Spring object ids and type names for either a plugin tool (view and model) or an analysis
 * tool. Which of these fields are filled depends on ToolType, and the rest stay null.
 */
using System.Drawing;


namespace Common.Applications.Console
{
    public class EDMenuToolDefinition
    {
        /// <summary>
        /// The two values ConsoleFileHelper assigns to ToolType, which its plugin and analysis
        /// getters compare against when filtering.
        /// </summary>
        public static readonly string ANALYSIS_TOOL = "ANALYSIS-TOOL";
        public static readonly string PLUGIN_TOOL = "PLUGIN-TOOL";

        private string toolType;
        /// <summary>
        /// Spring object id of the plugin's view, registered with the type name held in viewType.
        /// </summary>
        private string viewDefinition;
        /// <summary>
        /// Spring object id of the plugin's model, registered with the type name held in modelType.
        /// </summary>
        private string modelDefinition;
        /// <summary>
        /// Spring object id of an analysis tool, registered with analysisToolType as a
        /// non-singleton.
        /// </summary>
        private string analysisToolDefinition;
        private string analysisToolType;
        private string viewType;
        private string modelType;
        private string caption;
        private Image image;
        private string imageString;
        private string imageAssembly;

        public string Caption
        {
            get { return this.caption; }
            set { this.caption = value; }
        }

        public Image Image
        {
            get { return this.image; }
            set { this.image = value; }
        }

        public string ImageString
        {
            get { return this.imageString; }
            set { this.imageString = value; }
        }

        public string ImageAssembly
        {
            get { return this.imageAssembly; }
            set { this.imageAssembly = value; }
        }

        public string ToolType
        {
            get { return this.toolType; }
            set { this.toolType = value; }
        }

        public string ViewDefinition
        {
            get { return this.viewDefinition; }
            set { this.viewDefinition = value; }
        }

        public string ModelDefinition
        {
            get { return this.modelDefinition; }
            set { this.modelDefinition = value; }
        }

        public string AnalysisToolDefinition
        {
            get { return this.analysisToolDefinition; }
            set { this.analysisToolDefinition = value; }
        }

        public string AnalysisToolType
        {
            get { return this.analysisToolType; }
            set { this.analysisToolType = value; }
        }

       public string ViewType
        {
            get { return this.viewType; }
            set { this.viewType = value; }
        }

        public string ModelType
        {
            get { return this.modelType; }
            set { this.modelType = value; }
        }
    }
}
