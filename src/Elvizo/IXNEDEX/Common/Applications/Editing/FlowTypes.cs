namespace Elvizo.IXNEDEX.Common.Applications.Editing
{
  /// <summary>
  /// Flow kinds; the numeric values start at zero, with Dataflow first, so existing stored or
  /// compared values depend on this order.
  /// </summary>
  public class FlowTypes
  {
    /// <summary>
    /// The Flow enumeration to define the flow type.
    /// </summary>
    public enum Flow
    {
      Dataflow = 0, 
      ProcessFlow
    }
  }
}
