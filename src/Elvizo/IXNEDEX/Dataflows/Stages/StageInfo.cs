using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Dataflows.Stages
{
    /// <summary>
    /// A stage the server offers: its name, its descriptor and the console item that shows it.
    /// </summary>
    public class StageInfo
    {
        public string Name { get; set; }

        public StageDescriptor Descriptor { get; set; }

        public ConsoleItem ConsoleItem { get; set; }

        /// <summary>Whether the toolbox's palette offers the stage.</summary>
        public bool PaletteItem
        {
            get { return Descriptor != null && Descriptor.paletteItem; }
        }
    }
}
