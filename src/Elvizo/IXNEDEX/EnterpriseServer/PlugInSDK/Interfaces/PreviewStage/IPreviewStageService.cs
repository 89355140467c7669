using System.Collections.Generic;
using System.Data;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewStage
{
    /// <summary>Runs a stage on the server over sample input tables and gives the records of its outputs.</summary>
    public interface IPreviewStageService
    {
        /// <summary>
        /// The stage's outputs, one DataSet each, for its settings and options run on the input
        /// tables; the columns named in filterColumns are not passed to the stage.
        /// </summary>
        ICollection<DataSet> PreviewStage(string stageName, string settings, ICollection<MapEntry> options, ICollection<DataTable> inputData, ICollection<string> filterColumns);
    }

    /// <summary>An option of a stage preview: its name and value.</summary>
    public class MapEntry
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
