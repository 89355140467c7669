/*
 * Holds the shared logic for filters that fill a toolbox tree with stage nodes. A subclass calls
 * Intitialize in its constructor to store the stage map and node generator and to take the view
 * archive list from the map's retriever. FilterNodeChildren then walks the stages and hands each
 * one to one of the AddStageNode overloads. Both overloads admit a stage only if it has no
 * dataflow, is not in FilterNames, is a palette item and has a console item without errors, and
 * then build the node through the generator. Module folders are found or created by key under the
 * given node, so repeated calls reuse one folder per name.
 */
using System.Collections.Generic;
using log4net;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator;
using Elvizo.IXNEDEX.Common.Applications.Trees.Generators.Filter;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Elvizo.IXNEDEX.Common.Applications.Console;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.Managers.Painters;
using Infragistics.Win.UltraWinTree;
using System;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator.Filter
{
	public abstract class  AbstractStageFilter : IChildrenNodeFilter
	{
		protected static readonly ILog log = LogManager.GetLogger( typeof( DeployedStagesFilter ) );

		/// <summary>
		/// Exact, case-sensitive stage names to leave out; null means nothing is filtered.
		/// </summary>
		public string[] FilterNames { get { return filterNames; } set { filterNames = value; } }
		public ViewArchiveMap ViewArchiveMap { get { return viewArchiveMap; } set { viewArchiveMap = value; } }

		protected StageInfoMap stageInfoMap;
		protected StageNodeGenerator generator;
		protected string[] filterNames;
		protected ViewArchiveMap viewArchiveMap;
		/// <summary>
		/// Filled by Intitialize from the map's retriever, and IsViewArchiveStage scans it, so
		/// Intitialize must run before any filtering.
		/// </summary>
		protected List<ViewArchive> viewArchives;

		/// <summary>
		/// A stage counts as deployed when its descriptor names no dataflow, either null or only
		/// whitespace.
		/// </summary>
		protected static bool IsDeployedStage( StageInfo stageInfo )
		{
			return stageInfo.Descriptor.dataflow == null || stageInfo.Descriptor.dataflow.Trim().Length == 0;
		}

		protected void Intitialize( StageInfoMap map, StageNodeGenerator stageNodeGenerator )
		{
			if ( map == null )
				throw new System.ArgumentNullException( "map" );

			if ( stageNodeGenerator == null )
				throw new System.ArgumentNullException( "stageNodeGenerator" );

			this.stageInfoMap = map;
			this.generator = stageNodeGenerator;

			IViewArchiveRetriever retriever = stageInfoMap.ViewArchiveRetriever;
			viewArchives = retriever.ViewArchives;
		}

		abstract public void FilterNodeChildren( G1Node node );

		protected bool IsFilteredStage( string name )
		{
			bool skip = false;
			if ( filterNames != null )
			{
				foreach ( string filterName in filterNames )
				{
					if ( name == filterName )
					{
						skip = true;
						break;
					}
				}
			}

			return skip;
		}

		protected bool IsViewArchiveStage( string stageName )
		{
			bool result = false;
			foreach ( ViewArchive viewArchive in viewArchives )
			{
				foreach ( string name in viewArchive.stages )
				{
					if ( name.Equals( stageName ) )
					{
						result = true;
						break;
					}
				}

				if ( result )
					break;
			}

			return result;
		}

		protected void AddStageNode( StageInfo stageInfo, string archiveName, UltraTreeNode node, UltraTreeNode moduleNode )
		{
			// Rejected stages are dropped silently, except that a console item with errors is
			// logged as a warning.
			if ( !IsDeployedStage( stageInfo ) || IsFilteredStage( stageInfo.Name ) || !stageInfo.PaletteItem || stageInfo.ConsoleItem.HasErrors )
			{
				if ( stageInfo.ConsoleItem.HasErrors )
					log.Warn( "Error with stage console item " + stageInfo.Name );
					
				return;
			}

			StageDescriptor descriptor = stageInfo.Descriptor;

			UltraTreeNode root = null;
			IPainter painter = generator.GetPainter( stageInfo );
			string folder = painter.Folder;
			// The painter's folder decides placement: its module name (for example "core!x" gives
			// "core") gets its own folder node, unless that name matches the archive being filled.
			if ( !string.IsNullOrEmpty( folder ) )
			{
				folder = GetModuleName( folder );
				if ( !folder.Equals( archiveName ) )
					root = GetModuleNode( node, folder );
			}

			// A painter folder node takes precedence over the module node; when there is neither,
			// the stage is skipped.
			UltraTreeNode parent = null;
			if ( root != null )
				parent = root;
			else if ( moduleNode != null )
				parent = moduleNode;

			string name = stageInfo.Name;

			string label = painter.Label;
			string typeName = descriptor.typeName;
			// When the stage name extends its type name, the suffix is kept: painter label "Sort",
			// type "sort" and name "sort2" give "Sort2". A name that does not contain the type
			// name becomes the label unchanged.
			if ( !string.IsNullOrEmpty( typeName ) && !typeName.Equals( name ) )
			{
				if ( name.Contains( typeName ) )
					label = painter.Label + name.Substring( typeName.Length );
				else
					label = name;
			}

			// Labels are unique per parent, so a second stage with the same label is not added.
			if ( parent != null && !this.IsNodeExisting( parent.Nodes, label ) )
			{
				G1Node gNode = generator.CreateNode( name );
				gNode.Text = label;
				parent.Nodes.Add( gNode );
			}
		}

		/// <summary>
		/// Flat variant: it admits stages by the same rules and appends the generator's node
		/// directly under node, with no folder and no duplicate check.
		/// </summary>
		protected void AddStageNode( StageInfo stageInfo, UltraTreeNode node )
		{
			if ( IsDeployedStage( stageInfo ) && !IsFilteredStage( stageInfo.Name ) && stageInfo.PaletteItem && !stageInfo.ConsoleItem.HasErrors )
			{
				G1Node gNode = generator.CreateNode( stageInfo.Name );
				node.Nodes.Add( gNode );
			}
			else if ( stageInfo.ConsoleItem.HasErrors )
				log.Warn( "Error with stage console item " + stageInfo.Name );
		}

		/// <summary>
		/// Compares each child's Text by case-sensitive equality and stops at the first match.
		/// </summary>
		protected bool IsNodeExisting( TreeNodesCollection nodes, string name )
		{
			bool result = false;
			foreach ( UltraTreeNode node in nodes )
			{
				if ( node.Text.Equals( name ) )
				{
					result = true;
					break;
				}
			}

			return result;
		}

		protected string GetModuleName( string archiveName )
		{
			// can have a '!' so take the first non-empty string.
			string name = archiveName;
			// "!core" splits into "" and "core", which gives "core"; a string made only of '!' and
			// spaces comes back unchanged.
			foreach ( string result in archiveName.Split( '!' ) )
			{
				if ( !string.IsNullOrEmpty( result.Trim() ) )
				{
					name = result.Trim();
					break;
				}
			}

			return name;
		}

		protected UltraTreeNode GetModuleNode( UltraTreeNode node, string folderName )
		{
			UltraTreeNode moduleNode = null;
			// Folder nodes are created with Key equal to the folder name, so this key lookup finds
			// them on later calls.
			if ( node.Nodes.Exists( folderName ) )
				moduleNode = node.Nodes[ folderName ];
			else
			{
				moduleNode = CreateModuleGroupNode( folderName );
				node.Nodes.Add( moduleNode );
			}
			return moduleNode;
		}

		protected G1Node CreateModuleGroupNode( string archiveName )
		{
			// The children of a folder node are sorted ascending by its folder strategy.
			G1Node n = new G1Node( new FolderNodeStrategy( archiveName )
				{
					Sort = SortType.Ascending
				} )
			{
				Text = archiveName,
				Key = archiveName
			};
			return n;
		}
	}
}
