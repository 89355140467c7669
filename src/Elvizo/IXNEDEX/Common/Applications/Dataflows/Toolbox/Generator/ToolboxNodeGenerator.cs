/*
 * Spring.NET factory object that builds one toolbox node for a configured name and built-in flag.
 * On the first GetObject call, it picks the first populator in Populators whose Applies accepts
 * the name, or a new SimpleNodePopulator when none does. That populator supplies the node's
 * strategy and label. The node is then kept and returned on every later call.
 */
using System;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator.Populators;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Spring.Objects.Factory;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator
{
	public class ToolboxNodeGenerator : IFactoryObject
	{
		G1Node node = null;
		string name = string.Empty;
		bool builtIn;
		IToolboxNodePopulator[] populators;
		/// <summary>
		/// Order matters, since the first match wins. Set this before the first GetObject call,
		/// because later changes do not affect the cached node.
		/// </summary>
		public IToolboxNodePopulator[] Populators
		{
			get { return populators; }
			set { populators = value; }
		}

		public ToolboxNodeGenerator( string name, bool builtIn )
		{
			if ( name == null )
				throw new ArgumentNullException( "name" );
				
			this.name = name;
			this.builtIn = builtIn;
		}

		void CreateNode()
		{
			IToolboxNodePopulator populator = this.GetPopulator();
			INodeStrategy strategy = populator.CreateStrategy( name, builtIn );

			// Create node with strategy object
			this.node = new G1Node( strategy );

			// Create label
			this.node.Text = populator.CreateNodeLabel( name, builtIn );
		}

		// Spring.Net FactoryObject implementation
		#region IFactoryObject Members

		private IToolboxNodePopulator GetPopulator()
		{
			IToolboxNodePopulator populator = null;
			if ( populators != null )
			{
				foreach ( IToolboxNodePopulator p in populators )
				{
					if ( p.Applies( name, builtIn ) )
					{
						populator = p;
						break;
					}
				}
			}

			// if still none are found, then use the default
			if ( populator == null )
				populator = new SimpleNodePopulator();

			return populator;
		}
		
		public object GetObject()
		{
			if ( node == null )
				CreateNode();

			return this.node;
		}

		public Type ObjectType
		{
			get { return typeof( G1Node ); }
		}

		/// <summary>
		/// Matches the cached node: the same instance is returned each time.
		/// </summary>
		public bool IsSingleton
		{
			get { return true; }
		}

		#endregion
    }
}
