using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;

using Elvizo.IXNEDEX.Common.Applications.Editing.Events;
using Elvizo.IXNEDEX.Common.Applications.Editing.Properties;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Flows
{
  /// <summary>
  /// Export of the flows of one kind to <c>&lt;id&gt;.DFlow</c> or <c>&lt;id&gt;.PFlow</c> files
  /// of a chosen folder, and import of such files of either kind into the server.
  /// </summary>
  public class FlowFileImportExport : FlowImportExport
  {
    private const string IMPORT_FILTER = "Flows (*.DFlow;*.PFlow)|*.DFlow;*.PFlow|All files (*.*)|*.*";

    private readonly FlowTypes.Flow flowType;

    public FlowFileImportExport(FlowTypes.Flow flowType)
    {
      this.flowType = flowType;
    }

    /// <summary>Exports the stored flow of this kind with the ID to the folder the user chooses.</summary>
    public override void Export(string flowId)
    {
      Export(new List<FlowInfo> { new FlowInfo { FlowId = flowId, FlowType = flowType } });
    }

    /// <summary>Asks for flow files and imports them; the flows stored, or none when cancelled.</summary>
    public List<FlowInfo> Import()
    {
      using (OpenFileDialog dialog = new OpenFileDialog { Filter = IMPORT_FILTER })
      {
        if (DisplayImportDialog(dialog) != DialogResult.OK)
        {
          return new List<FlowInfo>();
        }

        return Import(dialog.FileNames);
      }
    }

    /// <summary>
    /// Stores the flow of each file on the server, a process flow for a .PFlow file and a dataflow
    /// otherwise; the files that can't be read or aren't flows are listed in one message.
    /// </summary>
    public List<FlowInfo> Import(string[] fileNames)
    {
      List<FlowInfo> imported = new List<FlowInfo>();
      StringCollection errors = new StringCollection();

      foreach (string fileName in fileNames)
      {
        try
        {
          string text = ReadImportFile(fileName, errors);
          bool processFlow = fileName.EndsWith(Resources.PFlowExtension, StringComparison.OrdinalIgnoreCase);
          string id = processFlow ? ProcessflowService.ImportProcessFlow(text) : DataflowService.ImportDataflow(text);
          imported.Add(new FlowInfo { FlowId = id, FlowType = processFlow ? FlowTypes.Flow.ProcessFlow : FlowTypes.Flow.Dataflow });
        }
        catch (Exception ex)
        {
          if (!(ex is ArgumentException || ex is IOException || ex is UnauthorizedAccessException || ex is InvalidOperationException))
          {
            throw;
          }

          errors.Add(Path.GetFileName(fileName) + ": " + CleanException(ex.Message));
        }
      }

      if (errors.Count > 0)
      {
        DisplayErrorMessage(errors);
      }

      return imported;
    }
  }
}
