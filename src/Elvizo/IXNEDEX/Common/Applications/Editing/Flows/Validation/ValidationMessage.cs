using Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Properties;
using Elvizo.IXNEDEX.Common.Applications.Editing.Properties;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Validation
{
  /// <summary>
  /// Represents a validation message.
  /// </summary>
  public class ValidationMessage
  {
    /// <summary>
    /// The message type
    /// </summary>
    private ValidationMessageType messageType;

    /// <summary>
    /// The message.
    /// </summary>
    private string message;

    /// <summary>
    /// The data flow ID
    /// </summary>
    private string dataflowID;

    /// <summary>
    /// The object ID
    /// </summary>
    private string id;

    /// <summary>
    /// Gets the type of the message.
    /// </summary>
    /// <value>The type of the message.</value>
    public ValidationMessageType MessageType
    {
      get
      {
        return this.messageType;
      }
    }

    /// <summary>
    /// Gets the message.
    /// </summary>
    /// <value>The message.</value>
    public string Message
    {
      get
      {
        return this.message;
      }
    }

    /// <summary>
    /// Gets the validation level.
    /// </summary>
    /// <value>The level.</value>
    public ValidationLevel Level
    {
      get
      {
        return this.level;
      }
    }

    /// <summary>
    /// Gets the dataflow ID.
    /// </summary>
    /// <value>The dataflow ID.</value>
    public string DataflowID
    {
      get
      {
        return this.dataflowID;
      }
    }

    /// <summary>
    /// Gets the object ID.
    /// </summary>
    /// <value>The ID.</value>
    public string ID
    {
      get
      {
        return this.id;
      }
    }

    /// <summary>
    /// Initializes a new instance of the ValidationMessage class.
    /// </summary>
    /// <param name="validationMessage">The validation message.</param>
    /// <param name="dataflowID">The dataflow ID.</param>
    /// <param name="id">The id.</param>
    public ValidationMessage(string validationMessage, string dataflowID, string id)
      : this(validationMessage, dataflowID, id, ValidationLevel.Error, ValidationMessageType.Node)
    {
    }

    /// <summary>
    /// Initializes a new instance of the ValidationMessage class.
    /// </summary>
    /// <param name="validationMessage">The validation message.</param>
    /// <param name="dataflowID">The dataflow ID.</param>
    /// <param name="id">The id.</param>
    /// <param name="validationLevel">The validation level.</param>
    public ValidationMessage(string validationMessage, string dataflowID, string id, ValidationLevel validationLevel)
      : this(validationMessage, dataflowID, id, validationLevel, ValidationMessageType.Node)
    {
    }

    /// <summary>
    /// Default used before any constructor body runs; every constructor overwrites it.
    /// </summary>
    private ValidationLevel level = ValidationLevel.Error;

    /// <summary>
    /// Initializes a new instance of the ValidationMessage class.
    /// </summary>
    /// <param name="validationMessage">The validation message.</param>
    /// <param name="dataflowID">The dataflow ID.</param>
    /// <param name="objectID">The object ID.</param>
    /// <param name="validationLevel">The validation level.</param>
    /// <param name="validationMessageType">Type of the message.</param>
    public ValidationMessage(string validationMessage, string dataflowID, string objectID, ValidationLevel validationLevel, ValidationMessageType validationMessageType)
    {
      // Empty or null text is rejected, so every message has text to show.
      if (validationMessage == null || validationMessage == string.Empty)
      {
        throw new System.ArgumentNullException("validationMessage");
      }

      // A null object id is stored as an empty string, so ID never returns null.
      if(objectID == null)
      {
        id = string.Empty;
      }
      else
      {
        id = objectID;
      }


      this.dataflowID = dataflowID;
      this.message = validationMessage;
      this.level = validationLevel;
      this.messageType = validationMessageType;
    }

    /// <summary>
    /// Returns a <see cref="System.String"></see> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="System.String"></see> that represents this instance.</returns>
    public override string ToString()
    {
      // Formats id, message, level and type; the format string decides which of these appear.
      return string.Format(Resources.StringFormat, id, message, level, messageType);
    }
  }
}
