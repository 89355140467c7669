namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// A notification that a flow sends, named by its id.
    /// </summary>
    public class NotificationDefinition
    {
        public string id;
    }
}
