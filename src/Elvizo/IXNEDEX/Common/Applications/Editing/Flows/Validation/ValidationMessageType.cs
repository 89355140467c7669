/*
 * Kind of flow element a validation message refers to: Node is 0, Port 1, Channel 2.
 */
namespace  Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Validation
{
   public enum ValidationMessageType
   {
      Node = 0,
      Port,
      Channel
   }
}
