namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// An activity the server offers: its name, its type (the console item that shows it) and
    /// what it needs and gives.
    /// </summary>
    public class ActivityDescriptor
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public ActivityMetadata ActivityMetadata { get; set; }
    }
}
