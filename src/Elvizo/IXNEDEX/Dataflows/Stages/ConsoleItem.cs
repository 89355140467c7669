namespace Elvizo.IXNEDEX.Dataflows.Stages
{
    /// <summary>
    /// A plug-in item of a view archive (a stage or an activity) by name, with the type names of
    /// its model, view and painter.
    /// </summary>
    public class ConsoleItem
    {
        public string Name { get; set; }

        public string ModelDefinition { get; set; }

        public string ViewDefinition { get; set; }

        public string PainterDefinition { get; set; }

        /// <summary>Whether the item shows a report (console-items.xml: report="true").</summary>
        public bool IsReport { get; set; }

        /// <summary>Whether the item's plug-in could not be loaded (a type it names is missing).</summary>
        public bool HasErrors { get; set; }
    }
}
