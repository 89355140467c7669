namespace Elvizo.IXNEDEX.Common.Applications.Editing
{
  /// <summary>
  /// The results of running a flow.
  /// </summary>
  public class RunResults
  {
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="RunResults"/> is success.
    /// </summary>
    /// <value><c>true</c> if success; otherwise, <c>false</c>.</value>
    public bool Success { get; set; }

    /// <summary>
    /// Gets or sets the execution ID.
    /// </summary>
    /// <value>The execution ID.</value>
    public string ExecutionID { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is process flow. Returns false is not a ProcessFlow.
    /// </summary>
    /// <value><c>true</c> if this instance is process flow; otherwise, <c>false</c>.</value>
    public bool IsProcessFlow { get; set; }
  }
}
