namespace Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Validation
{
   /// <summary>
   /// The level of alert for a validation message: Info, Warning, Error
   /// </summary>
   public enum ValidationLevel
   {
      /// <summary>
      /// The values rise with severity, so levels can be compared numerically.
      /// </summary>
      Info=0,
      Warning=1,
      Error=2
   }
}
