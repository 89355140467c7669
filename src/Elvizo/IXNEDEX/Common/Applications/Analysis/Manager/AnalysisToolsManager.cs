using System;
using System.Collections.Generic;
using Common.Applications.Analysis.Interfaces;
using Elvizo.IXNEDEX.Common.Applications.Analysis;
using Elvizo.IXNEDEX.Common.Applications.Console;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Factory;
using Elvizo.ESDCommonUI;
using Spring.Context;
using Spring.Objects.Factory;
using Common.Applications.Console;

namespace Elvizo.IXNEDEX.Common.Applications.Analysis.Manager
{
	/// <summary>
	/// Responsible for managing and creating the analysis tools.
	/// </summary>
	public class AnalysisToolsManager : IApplicationContextAware
	{
		private const string ErrorMsg = "Tried to add analysis tool '{0}', but the key '{1}' has already been registered by '{2}'";

		/// <summary>
		/// analysisTools and descriptorsByKey stay null until ApplicationContext is set.
		/// AnalysisTools and GetTool fail before that.
		/// </summary>
		List<IAnalysisTool> analysisTools;
		Dictionary<string, AnalysisToolDescriptor> descriptorsByKey;
		
		private List<AnalysisToolDescriptor> toolDescriptors;

		/// <summary>
		/// Returns the analysis tools.
		/// </summary>
		public IAnalysisTool[] AnalysisTools
		{
			get { return analysisTools.ToArray(); }
		}


		private IApplicationContext applicationContext;

		private ConsoleFileHelper consoleFileHelper;
		/// <summary>
		/// Helper for console file retrieval
		/// </summary>
		public ConsoleFileHelper ConsoleFileHelper
		{
			get { return consoleFileHelper; }
			set 
			{ 
				consoleFileHelper = value; 
			}
		}

		/// <summary>
		/// This is the constructor that builds the list of analysis tool descriptors
		/// from the analysis tool menu definitions of the view archives.
		/// </summary>
		/// <param name="analysisToolDescriptors">Analysis tool descriptors</param>
		/// <param name="helper">A ConsoleFileHelper for the application</param>
		/// <param name="viewArchiveRetriever">An object used to retrieve view archive info</param>
		public AnalysisToolsManager(AnalysisToolDescriptor[] analysisToolDescriptors, ConsoleFileHelper helper, ViewArchiveRetriever viewArchiveRetriever)
		{
			if (analysisToolDescriptors == null)
			{
				throw new ArgumentNullException("analysisToolDescriptors");
			}

			if (viewArchiveRetriever == null)
			{
				throw new ArgumentNullException("viewArchiveRetriever");
			}

			// helper must not be null, since the loop below calls it.
			this.ConsoleFileHelper = helper;

			toolDescriptors = new List<AnalysisToolDescriptor>();
			foreach (EDMenuToolDefinition def in this.consoleFileHelper.GetAnalysisToolMenuDefinitions(viewArchiveRetriever.ViewArchives))
			{
				// Every tool is paired with the same session object id, so each tool gets a
				// "SessionAnalysis" session control.
				AnalysisToolDescriptor descriptor = new AnalysisToolDescriptor(def.AnalysisToolDefinition, "SessionAnalysis");
				toolDescriptors.Add(descriptor);
			}
		}	

		/// <summary>
		/// Sets the Spring application context being created
		/// </summary>
		public IApplicationContext ApplicationContext
		{
			get { return this.applicationContext; }
			set
			{
				// Spring sets the context through IApplicationContextAware. Tools are built here
				// and not in the constructor, because CreateTool needs the context. Initialize
				// runs its work only once.
				this.applicationContext = value;
				Initialize();
			}
		}

		bool initialized;
		private void Initialize()
		{
			if (!initialized)
			{
				analysisTools = new List<IAnalysisTool>();
				descriptorsByKey = new Dictionary<string, AnalysisToolDescriptor>();
				foreach (AnalysisToolDescriptor descriptor in toolDescriptors)
				{
					IAnalysisTool tool = CreateTool(descriptor);
					analysisTools.Add(tool);
					string key = tool.ToolKey;
					// A duplicate ToolKey throws and names the new tool, the key and the existing
					// tool's caption. initialized stays false, so a later context assignment
					// retries from scratch.
					if (!descriptorsByKey.ContainsKey(key))
					{
						descriptorsByKey.Add(key, descriptor);
					}
					else
					{
						IAnalysisTool current = this.GetTool(key);
						string existing = current != null ? current.Caption : string.Empty;
						throw new Exception(string.Format(ErrorMsg, tool.Caption, key, existing));
					}
				}

				initialized = true;
			}
		}

		private IAnalysisTool CreateTool(AnalysisToolDescriptor descriptor)
		{
			// Each call builds a new interface factory, shared by the tool and its session
			// control.
			IPlugInInterfaceFactory interfaceFactory = new PlugInInterfaceFactory(applicationContext.GetObject("CommonEditorDialogFactory") as CommonEditorDialogFactory);

			IAnalysisTool tool = (IAnalysisTool)applicationContext.GetObject(descriptor.ToolObjectId);
			tool.InterfaceFactory = interfaceFactory;

			IAnalysisSessionControl sessionControl = (IAnalysisSessionControl)applicationContext.GetObject(descriptor.SessionObjectId);
			sessionControl.InterfaceFactory = interfaceFactory;

			return new CompositeTool(tool, sessionControl);
		}

		/// <summary>
		/// Returns the requested analysis tool.
		/// </summary>
		/// <param name="toolKey">Analysis tool key</param>
		/// <returns>Analysis tool with given key, or null if the key was not found.</returns>
		public IAnalysisTool GetTool(string toolKey)
		{
			IAnalysisTool toolOut = null;
			// A null or empty key returns null without searching.
			if (!string.IsNullOrEmpty(toolKey))
			{
				foreach (IAnalysisTool tool in this.analysisTools)
				{
					if (toolKey.Equals(tool.ToolKey))
					{
						toolOut = tool;
						// After Initialize every listed key has a descriptor. Callers therefore
						// get a newly built composite, not the instance in analysisTools, so each
						// docked tab owns its own tool.
						if (!descriptorsByKey.ContainsKey(toolOut.ToolKey))
						{
							break;
						}
						toolOut = CreateTool(descriptorsByKey[toolOut.ToolKey]); break;
					}
				}
			}

			return toolOut;
		}

		/// <summary>
		/// Null captions sort first, then shorter captions, then string.CompareTo. For example,
		/// "Zeta" sorts before "Alpha" because 4 &lt; 5 characters.
		/// </summary>
		public int Compare(IAnalysisTool toolX, IAnalysisTool toolY)
		{
			string x = toolX.Caption;
			string y = toolY.Caption;

			if (x == null)
			{
				if (y == null)
				{
					return 0;
				}
				else
				{
					return -1;
				}
			}
			else
			{
				if (y == null)
				{
					return 1;
				}
				else
				{
					int retval = x.Length.CompareTo(y.Length);
					if (retval != 0)
					{
						return retval;
					}
					else
					{
						return x.CompareTo(y);
					}
				}
			}
		}
	}
}
