using Elvizo.IXNEDEX.ApplicationShell.Docking;
using Elvizo.IXNEDEX.CM;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Validation
{
  /// <summary>
  /// Shows a flow's validation results in the Validation pane (a dock pane whose control is a
  /// <see cref="ValidationResultsViewer"/>).
  /// </summary>
  public static class ValidationDisplay
  {
    /// <summary>
    /// Puts the results into the pane's viewer and shows the pane; the row of the path, when given,
    /// becomes the active one. A valid flow is also told in a message when asked.
    /// </summary>
    public static void Show(IDockPane pane, FlowValidationResults results, string path, bool showVerifyOkDialog, string flowName)
    {
      var viewer = pane == null ? null : pane.Control as ValidationResultsViewer;
      if (viewer != null)
      {
        viewer.Results = results;
        if (!string.IsNullOrEmpty(path))
        {
          viewer.SetActiveRow(path);
        }
        pane.Visible = true;
      }
      if (showVerifyOkDialog && results.Success)
      {
        MessageBox.Show(string.Format("{0} is valid.", flowName), "Validate", MessageButtons.OK, MessageIcon.Information);
      }
    }
  }
}
