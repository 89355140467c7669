/*
 * Supplies toolbox nodes for names found in the report map: a report spec to drag, a document
 * icon, the name itself as the label and a report node strategy.
 */
using System;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.NodeSpecs;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Elvizo.IXNEDEX.Dataflows.Reports;
using Elvizo.IXNEDEX.Managers.Painters;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator.Populators
{
	public class ReportNodePopulator : IToolboxNodePopulator
	{
		ReportInfoMap reportInfoMap;

		public ReportNodePopulator( ReportInfoMap map )
		{
			if ( map == null )
				throw new ArgumentNullException( "map" );

			this.reportInfoMap = map;
		}

		private ReportInfo GetReportInfo( string name )
		{
			// Indexer lookup by name; Applies treats a null result as meaning the name is not a
			// report.
			return reportInfoMap[ name ];
		}

		public bool Applies( string name, bool builtIn )
		{
			return GetReportInfo( name ) != null;
		}

		public object CreateDraggingObject( string name, bool builtIn )
		{
			return new ReportSpec( name );
		}

		public IPainter CreateNodePainter( string name, bool builtIn )
		{
			return new DefaultPainter( "document.png" );
		}

		public string CreateNodeLabel( string name, bool builtIn )
		{
			return name;
		}

		public INodeStrategy CreateStrategy( string name, bool builtIn )
		{
			return new ReportNodeStrategy( this.CreateDraggingObject( name, false ) )
			{
				Name = name,
				Painter = CreateNodePainter( name, false )
			};
		}
	}
}
