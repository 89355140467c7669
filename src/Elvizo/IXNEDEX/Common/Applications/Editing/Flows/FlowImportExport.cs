/*
 * Exports saved dataflows and process flows to files, and offers import dialogs and error
 * reporting. Export(List) asks the user for a directory and stores it in the application settings.
 * SaveExportedFiles then fetches each flow's export text from the matching service, checks for
 * overwrites through CanSaveFile and ShowOverwriteWarning, and writes the file with
 * SaveExportedFile. Failures are collected per flow and shown together at the end. The overwrite
 * choice is shared across the whole loop through a ref argument.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Text;

using log4net;

using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.CM;
using Elvizo.IXNEDEX.Controls.FileBrowser;
using Elvizo.IXNEDEX.Common.Applications.Editing.Configuration;
using Elvizo.IXNEDEX.Common.Applications.Editing.Events;
using Elvizo.IXNEDEX.Common.Applications.Editing.Events.Versioning;
using Elvizo.IXNEDEX.Common.Applications.Editing.Properties;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes.Versioning;
using Elvizo.IXNEDEX.SAL.Services;

using System.Windows.Forms;
using System.Collections.Generic;

using MessageBox = Elvizo.IXNEDEX.CM.MessageBox;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Flows
{
  public class FlowImportExport
  {
    private static readonly ILog log = LogManager.GetLogger(typeof(FlowImportExport));
    
    private IDataflowService dataflowService;
    private IProcessflowService processflowService;

    private const string MY_COMPUTER = "My Computer";

    /// <summary>
    /// Characters that MakeNameSafeForExport turns into underscores: backslash, slash, colon,
    /// asterisk, double quote, less-than, greater-than and pipe.
    /// </summary>
    private const string BAD_EXPORT_CHARS = "\\/:*\"<>|";
    protected const string SPACE = " ";
    protected const string NEWLINE = "\n";
    /// <summary>
    /// Markers used by CleanException, applied in this order; each cut drops the marker and
    /// everything before it.
    /// </summary>
    private string[] STRINGS_TO_REMOVE = new string[] { "Validation Results:\n", "Exception:" };

    public IEventMediator EventMediator { get; set; }

    /// <summary>
    /// Looked up from ServiceFacade on first use and reused after that; ProcessflowService works
    /// the same way.
    /// </summary>
    protected IDataflowService DataflowService
    {
      get 
      {
        if(dataflowService == null)
        {
          dataflowService = ServiceFacade.Instance.DataFlowService;
        }
        
        return dataflowService;
      }
    }

    protected IProcessflowService ProcessflowService
    {
      get
      {
        if (processflowService == null)
        {
          processflowService = ServiceFacade.Instance.ProcessflowService;
        }

        return processflowService;
      }
    }

    /// <summary>
    /// Empty in this class; because it is virtual, a derived class can supply export of a single
    /// flow by ID.
    /// </summary>
    public virtual void Export(string flowId)
    {
    }

    public void Export(List<FlowInfo> exportFlowInfos)
    {
      //obtain global resource settings
      Settings.Default.Reload();
      // Reload runs first so a DefaultPath saved earlier in this session is seen; an empty value
      // leaves the picker at its own start path.
      string defaultPath = Settings.Default.DefaultPath;

      OpenFileForm form = new OpenFileForm();
      form.OpenOrSaveMode = OpenOrSaveType.Directory;
      form.Host = MY_COMPUTER;

      ArrayList places = new ArrayList();
      LocalFilePlace place = new LocalFilePlace();      
      places.Add(place);

      IPlace[] arrayPlaces = places.ToArray(typeof(IPlace)) as IPlace[];
      form.Places = arrayPlaces;

      if(!string.IsNullOrEmpty(defaultPath))
      {
        form.Path = defaultPath;
      }

      // Cancelling the picker exports nothing and keeps the stored path.
      if (form.ShowDialog() == DialogResult.OK)
      {
        string selectedPath = PathFormatter.FormatFullPath(form.CurrentPlace.CurrentLocationDescriptor);

        //update global resource setting
        Settings.Default.DefaultPath = selectedPath;
        Settings.Default.Save();
        // The chosen directory is stored as the new default before any file is written, so it is
        // kept even if every export fails.
        SaveExportedFiles(exportFlowInfos, selectedPath);
      }
    }

    private void SaveExportedFiles(List<FlowInfo> exportFlowInfos, string selectedPath)
    {
      StringCollection errors = new StringCollection();
      // Shared overwrite answer. No means ask for each existing file, ApplyToAll overwrites the
      // rest without asking, and Cancel skips the rest.
      MessageResult applyOverrideToall = MessageResult.No;

      foreach (FlowInfo flowInfo in exportFlowInfos)
      {
        string exportedData = string.Empty;
        // Defaults to the dataflow extension; a process flow switches it below.
        string fileName = Resources.DFlowExtension;

        try
        {
          if (flowInfo.FlowType == FlowTypes.Flow.Dataflow)
          {
            exportedData = DataflowService.ExportDataflowByID(flowInfo.FlowId);
          }
          else if (flowInfo.FlowType == FlowTypes.Flow.ProcessFlow)
          {
            exportedData = ProcessflowService.ExportProcessFlowByID(flowInfo.FlowId);
            fileName = Resources.PFlowExtension;
          }

          string fullPath;
          bool isSave;

          // A flow whose export text is empty is skipped and reports no error.
          if (!string.IsNullOrEmpty(exportedData))
          {
            fullPath = selectedPath + "/" + flowInfo.FlowId + fileName;
            isSave = CanSaveFile(ref applyOverrideToall, fullPath);

            if (isSave)
            {
              SaveExportedFile(exportedData, fullPath);
            }
          }
        }
        catch (Exception ex)
        {
          log.ErrorFormat("Unknown exception!\nMessage: {0}\nStacktrace: {1}", ex.Message, ex.StackTrace);

          // The header is added only once. With two failing flows the list is the header followed
          // by both IDs, one per line.
          if (errors.Count == 0)
          {
            errors.Add(Resources.UnableToExport);
          }

          errors.Add(flowInfo.FlowId);
        }
      }

      if (errors.Count > 0)
      {
        DisplayErrorMessage(errors);
      }
    }

    private bool CanSaveFile(ref MessageResult applyOverrideToAll, string fileName)
    {
      bool isSave = true;

      // ApplyToAll matches no case, so it falls through and returns true without prompting.
      switch (applyOverrideToAll)
      {
        case MessageResult.Cancel:
          isSave = false;
          break;

        case MessageResult.No:
          MessageResult result = ShowOverwriteWarning(fileName);
          // Yes, like any answer other than No or Cancel, overwrites only this file.
          isSave = true;

          if (result == MessageResult.No)
          {
            isSave = false;
          }
          else if (result == MessageResult.ApplyToAll)
          {
            isSave = true;
            applyOverrideToAll = result;
          }
          else if (result == MessageResult.Cancel)
          {
            isSave = false;
            applyOverrideToAll = result;
          }

          break;
      }

      return isSave;
    }

    private MessageResult ShowOverwriteWarning(string fileName)
    {
      MessageResult result = MessageResult.Yes;

      if (File.Exists(fileName))
      {
        // Prompt only when the file already exists; otherwise Yes is returned. The text's {1} is the line break.
        result = MessageBox.Show(string.Format(Resources.FileExist, fileName, Environment.NewLine), null, MessageButtons.YesNoCancelApplyToAll, MessageIcon.Question);
      }

      return result;
    }

    public System.Windows.Forms.DialogResult DisplayExportDialog(System.Windows.Forms.SaveFileDialog saveDialog, string id)
    {
      saveDialog.AddExtension = true;
      saveDialog.CheckFileExists = false;

      // The flow ID, with unsafe characters replaced, becomes the suggested file name; the chosen
      // path stays on saveDialog.FileName.
      if (!string.IsNullOrEmpty(id))
      {
        saveDialog.FileName = MakeNameSafeForExport(id);
      }
      
      saveDialog.FilterIndex = 1;
      // The dialog itself asks before replacing an existing file.
      saveDialog.OverwritePrompt = true;
      saveDialog.RestoreDirectory = true;
      saveDialog.ShowHelp = false;

      return saveDialog.ShowDialog();
    }

    public void SaveExportedFile(string exportedData, string filename)
    {
      try
      {
        // File.Create replaces an existing file's contents; disposing the writer also closes the
        // stream.
        FileStream fs = File.Create(Path.GetFullPath(filename));
        if (fs == null)
        {
          throw new System.Exception(Resources.UnableToExport);
        }
        using (StreamWriter writer = new StreamWriter(fs) as StreamWriter)
        {
          writer.Write(exportedData);
          writer.Close();
        }
      }
      catch (System.UnauthorizedAccessException uae)
      {
        // Only access denial is handled here. Other I/O errors reach the caller, where
        // SaveExportedFiles records the flow ID.
        string message = uae.Message;
        log.ErrorFormat("Not authorized to write a file to that location: {0}", uae);
        MessageBox.Show(message, "Error");
      }
    }

    private string MakeNameSafeForExport(string name)
    {
      foreach (char badChar in BAD_EXPORT_CHARS.ToCharArray())
      {
        // Example: "Sales/Q1:Draft" becomes "Sales_Q1_Draft".
        name = name.Replace(badChar, '_');
      }

      return name;
    }

    public DialogResult DisplayImportDialog(OpenFileDialog openDialog)
    {
      openDialog.AddExtension = false;
      openDialog.CheckFileExists = true;
      // Cleared so no earlier selection is suggested. With Multiselect on, several files can be
      // picked in one dialog.
      openDialog.FileName = "";
      openDialog.FilterIndex = 1;
      openDialog.RestoreDirectory = true;
      openDialog.ShowHelp = false;
      openDialog.Multiselect = true;

      return openDialog.ShowDialog();
    }

    public static string ReadImportFile(string filename, StringCollection errors)
    {
      // FileShare.None keeps other processes from opening the file until the reader is disposed.
      FileStream fs = File.Open(Path.GetFullPath(filename), FileMode.Open, FileAccess.Read, FileShare.None);
      if (fs == null)
      {
        errors.Add(string.Format(Resources.UnableToExport + " " + Resources.UnableToImportFileNotFound, filename));
      }

      string result = string.Empty;
      using (StreamReader reader = new StreamReader(fs) as StreamReader)
      {
        result = reader.ReadToEnd();
      }

      return result;
    }

    public void DisplayErrorMessage(StringCollection errors)
    {
      StringBuilder sb = new StringBuilder();
      foreach (string error in errors)
      {
        sb.Append(error);
        
        sb.AppendLine();
      }

      // All entries go into a single error box, each on its own line.
      MessageBox.ShowError(sb.ToString());
    }

    public string CleanException(string message)
    {
      // Example: "Failed.\nValidation Results:\nBad link" becomes "Bad link". For "Failed.
      // Exception: timeout", the second marker leaves " timeout" with its leading space.
      foreach (string toRemove in STRINGS_TO_REMOVE)
      {
        message = RemoveString(message, toRemove);
      }

      return message;
    }

    protected VersionHistory GetSelectedVersion()
    {
      GetSelectedVersionEvent requestEvent = new GetSelectedVersionEvent();
      // Version is read as soon as FireEvent returns, so it holds whatever a handler set during
      // that call.
      EventMediator.FireEvent(requestEvent);

      return requestEvent.Version;
    }

    private string RemoveString(string message, string stringToRemove)
    {
      // Only the first occurrence counts, and the text before it is dropped along with the marker;
      // with no match the message is returned unchanged.
      int idx = message.IndexOf(stringToRemove);
      if (idx >= 0)
      {
        return message.Substring(idx + stringToRemove.Length);
      }

      return message;
    }
  }
}
