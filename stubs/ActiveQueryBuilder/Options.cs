// Stand-in for the ActiveQueryBuilder control library: the control's option groups and the plain-text SQL builder's format settings, kept as set (the stand-in draws no design pane to apply them to).
using System;
using System.ComponentModel;
using System.Drawing;

namespace ActiveDatabaseSoftware.ActiveQueryBuilder
{
    /// <summary>How object names are shortened in generated SQL.</summary>
    public enum ObjectPrefixSkipping { Qualifiers, Schemas, SchemasAndQualifiers }

    public class AddObjectFormOptions
    {
        public Size MinimumSize { get; set; }
    }

    public class DatabaseSchemaTreeOptions
    {
        public Color BackColor { get; set; }
        public Font Font { get; set; }
        public bool SearchBoxVisible { get; set; }
        public bool ShowDescriptionTooltips { get; set; }
        public Color TextColor { get; set; }
    }

    public class ColumnColorOptions
    {
        public Color Color { get; set; }
        public Color PrimaryKeyColor { get; set; }
    }

    public class MarkColumnOptions
    {
        public Image PrimaryKeyIcon { get; set; }
    }

    public class DataSourceOptions
    {
        public Color BackgroundColor { get; set; }
        public Color FocusedBackgroundColor { get; set; }
        public Font Font { get; set; }
        public ColumnColorOptions DescriptionColumnOptions { get; } = new ColumnColorOptions();
        public ColumnColorOptions NameColumnOptions { get; } = new ColumnColorOptions();
        public ColumnColorOptions TypeColumnOptions { get; } = new ColumnColorOptions();
        public MarkColumnOptions MarkColumnOptions { get; } = new MarkColumnOptions();
    }

    public class DesignPaneOptions
    {
        public Color BackColor { get; set; }
    }

    public class MetadataLoadingOptions
    {
        /// <summary>The stand-in never loads metadata by itself: the container holds only what the caller adds.</summary>
        public bool DisableAutomaticMetadataLoading { get; set; }
    }

    public class MetadataStructureOptions
    {
        public string ProceduresFolderText { get; set; }
        public string SynonymsFolderText { get; set; }
        public string TablesFolderText { get; set; }
        public string ViewsFolderText { get; set; }
    }

    public class PanesConfigurationOptions
    {
        public bool LeftTreePaneVisible { get; set; }
        public bool RightTreePaneVisible { get; set; }
        public bool SubQueryTabsVisible { get; set; }
        public bool UnionNavBarVisible { get; set; }
    }

    public class QueryColumnListOptions
    {
        public Color AlternateRowColor { get; set; }
        public Color BackColor { get; set; }
        public Color EmptySpaceColor { get; set; }
        public Font Font { get; set; }
        public int InitialOrColumnsCount { get; set; }
        public Color TextColor { get; set; }
    }

    public class QueryStructureTreeOptions
    {
        public Color BackColor { get; set; }
        public Font Font { get; set; }
        public int QueriesImageIndex { get; set; }
        public Color TextColor { get; set; }
    }

    /// <summary>How SQL is written: QuoteAllIdentifiers is read by callers to decide whether to quote the names they build.</summary>
    public class SQLGenerationOptions
    {
        public ObjectPrefixSkipping ObjectPrefixSkipping { get; set; }
        public bool QuoteAllIdentifiers { get; set; }
    }

    public class FromClauseFormat
    {
        public bool NewLineAfterDatasource { get; set; } = true;
    }

    public class SubQueryFormat
    {
        public FromClauseFormat FromClauseFormat { get; } = new FromClauseFormat();
        public bool MainPartsFromNewLine { get; set; } = true;
    }

    /// <summary>Format settings for SQL written as plain text; it is attached to no query builder, so nothing reads them.</summary>
    public class PlainTextSQLBuilder : Component
    {
        public PlainTextSQLBuilder() { }
        public PlainTextSQLBuilder(IContainer container) { container?.Add(this); }

        public bool DynamicIndents { get; set; } = true;
        public bool DynamicRightMargin { get; set; } = true;
        public SubQueryFormat ExpressionSubqueryFormat { get; } = new SubQueryFormat();
    }
}
