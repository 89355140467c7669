using System;
using System.Collections;
using System.Collections.Generic;

using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Validation
{
  /// <summary>
  /// Provides information about the result of the validation process.
  /// </summary>
  public class FlowValidationResults
  {
    /// <summary>
    /// This stores messages for display
    /// </summary>
    private ArrayList validationMessages;

    /// <summary>
    /// This stores the Validation Errors
    /// </summary>
    public List<ValidationError> ValidationErrors { get; set; }

    /// <summary>
    /// Gets the validation messages.
    /// </summary>
    /// <value>Validation messages</value>
    public ValidationMessage[] Messages
    {
      get
      {
        // Returns a copy; changing the array does not change the stored messages.
        return (ValidationMessage[])validationMessages.ToArray(typeof(ValidationMessage));
      }
    }

    /// <summary>
    /// The success flag of the validation process.
    /// </summary>
    private bool success = true;

    /// <summary>
    /// Gets the success flag of the validation process.
    /// </summary>
    /// <value><c>true</c> if the validation is success; otherwise, <c>false</c>.</value>
    public bool Success
    {
      get
      {
        return success;
      }
    }

    /// <summary>
    /// Initializes a new instance of the FlowValidationResults class.
    /// </summary>
    public FlowValidationResults()
    {
      validationMessages = new ArrayList();
      ValidationErrors = new List<ValidationError>();
    }

    /// <summary>
    /// Initializes a new instance of the FlowValidationResults class.
    /// </summary>
    /// <param name="flowID">The name of the target flow.</param>
    /// <param name="validationResults">The validation results.</param>
    public FlowValidationResults(string flowID, ValidationResults validationResults)
      : this()
    {
      Add(flowID, validationResults);
    }

    /// <summary>
    /// Adds the success flag, messages and errors of the specified results.
    /// </summary>
    /// <param name="results">FlowValidationResults to copy from</param>
    public void Add(FlowValidationResults results)
    {
      if (results != null)
      {
        // AND-ed, so one failure keeps the combined result failed.
        success &= results.Success;

        if (results.Messages != null)
        {
          foreach (ValidationMessage message in results.Messages)
          {
            validationMessages.Add(message);
          }
        }

        if (results.ValidationErrors != null)
        {
          foreach (ValidationError error in results.ValidationErrors)
          {
            ValidationErrors.Add(error);
          }
        }
      }
    }

    /// <summary>
    /// Parses the specified <paramref name="validationResults"/> into <see cref="ValidationMessage"/>s and adds them to the validation messages list.
    /// </summary>
    /// <param name="flowID">The flow ID.</param>
    /// <param name="validationResults">The validation results.</param>
    public void Add(string flowID, ValidationResults validationResults)
    {
      if (validationResults == null)
      {
        return;
      }

      // Success can only go from true to false, never back.
      success &= validationResults.Success;

      Hashtable messages = new Hashtable();
      if (validationResults.Errors != null)
      {
        foreach (string error in validationResults.Errors)
        {
          // Duplicate and null error strings are dropped within one call; duplicates across calls
          // are kept.
          if (error != null && !messages.Contains(error))
          {
            // Each message gets the Error level and Node type by default, with an empty object id.
            ValidationMessage validationMessage = new ValidationMessage(error, flowID, string.Empty);
            validationMessages.Add(validationMessage);
            messages[error] = true;
          }
        }
      }

      if (validationResults.ValidationErrors != null)
      {
        foreach (ValidationError validationError in validationResults.ValidationErrors)
        {
          ValidationErrors.Add(validationError);
        }
      }
    }

    /// <summary>
    /// Adds the specified <see cref="ValidationMessage"/> to the validation messages list.
    /// </summary>
    /// <param name="validationMessage"> <see cref="ValidationMessage"/>s</param>
    /// <returns>The index at which the message was added.</returns>
    public int Add(ValidationMessage validationMessage)
    {
      if (validationMessage == null)
      {
        throw new ArgumentNullException("validationMessage");
      }

      // Only Error messages clear success; warnings and info leave it unchanged.
      if(validationMessage.Level == ValidationLevel.Error)
      {
        success = false;
      }

      // Index in the message list, as returned by ArrayList.Add.
      return validationMessages.Add(validationMessage);
    }
  }
}
