using Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator.Populators;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Elvizo.IXNEDEX.Dataflows.Reports;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator
{
	/// <summary>
	/// Builds the palette entry of a report of the report map: a draggable node named after it.
	/// </summary>
	public class ReportNodeGenerator
	{
		private readonly ReportNodePopulator populator;

		public ReportNodeGenerator( ReportInfoMap map )
		{
			populator = new ReportNodePopulator( map );
		}

		public G1Node CreateNode( string reportName )
		{
			return new G1Node( populator.CreateStrategy( reportName, false ) ) { Text = populator.CreateNodeLabel( reportName, false ) };
		}
	}
}
