using System.Collections.ObjectModel;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflow.Preview
{
    /// <summary>What a preview shows: the columns of a data source and its first records.</summary>
    public class PreviewData
    {
        private readonly PreviewRecords previewRecords = new PreviewRecords();
        private readonly PreviewColumns previewColumns = new PreviewColumns();

        public PreviewRecords PreviewRecords
        {
            get { return this.previewRecords; }
        }

        public PreviewColumns PreviewColumns
        {
            get { return this.previewColumns; }
        }
    }

    /// <summary>The records of a preview, in the order read.</summary>
    public class PreviewRecords : Collection<PreviewRecord>
    {
    }

    /// <summary>The columns of a preview, in the order shown.</summary>
    public class PreviewColumns : Collection<PreviewColumn>
    {
    }

    /// <summary>A column of a preview, by name.</summary>
    public abstract class PreviewColumn
    {
        protected PreviewColumn(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>A column of delimited records: the value at its number (from 1) in the record.</summary>
    public class PreviewDelimitedColumn : PreviewColumn
    {
        public PreviewDelimitedColumn(string name, int colNo)
            : base(name)
        {
            this.ColumnNumber = colNo;
        }

        public int ColumnNumber { get; private set; }
    }

    /// <summary>A column of fixed-width records: its start (from 1) and length in the record.</summary>
    public class PreviewFixColumn : PreviewColumn
    {
        public PreviewFixColumn(string name, int start, int length)
            : base(name)
        {
            this.StartPosition = start;
            this.Length = length;
        }

        public int StartPosition { get; private set; }

        public int Length { get; private set; }
    }
}
