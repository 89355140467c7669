using System;
using System.Collections.Generic;
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using log4net;
using Infragistics.Win.UltraWinDock;
using Common.Applications.Analysis.Interfaces;
using Elvizo.IXNEDEX.Managers.Help;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.Common.Applications.Analysis.Manager
{
	/// <summary>
	/// This is the main analysis class that is responsible for managing all
	/// the analysis tools.  This class hooks up the framework to the analysis tool.
	/// The analysis tool itself never knows about the framework, it just exists
	/// as a user control.  It is this class' responsiblity to dock the user control
	/// into the Analysis pane area, send events to the tools (collector, job management, treeview, etc.)
	/// and update the details for the tool (make sure the tool tab headers
	/// are named correctly, etc.)
	/// </summary>
	public class AnalysisToolController : IAnalysisToolController
	{
		/// <summary>
		/// Static, so one map is shared by every controller instance: a key docked by any
		/// controller counts as existing for all of them. Entries are removed only when the tab
		/// closes.
		/// </summary>
		private static Dictionary<string, IAnalysisControl> toolAnalysisControl = null;
		private AnalysisToolsManager analysisToolManager;
		private IAnalysisViewController analysisViewController;
		private EventHelper eventHelper;

		private JobMonitor jobMonitor;

		#region static constructor	
		private static readonly ILog log = LogManager.GetLogger(typeof(AnalysisToolController));
		static AnalysisToolController()
		{
			toolAnalysisControl = new Dictionary<string, IAnalysisControl>();
		}
		#endregion static constructor


		#region Properties
		/// <summary>
		/// This is the instance of the analysis view controlller that the analysis tool controller
		/// must use to create the analysis agent tools.
		/// </summary>
		public IAnalysisViewController AnalysisViewController
		{
			get { return analysisViewController; }
			set { analysisViewController = value; }
		}

		/// <summary>
		/// This is the dockable pane for the analysis controller the analysis tool
		/// controller has to use on the framework.
		/// </summary>
		public DockablePaneBase AnalysisPane
		{
			// AnalysisViewController must be set before this property, because the pane is passed
			// straight through to it.
			set { this.analysisViewController.DockableControlPane = value; }
		}

		/// <summary>
		/// This is the instance of the analysis tool manager that the analysis
		/// tool controller must use to generate instances of the tools.
		/// </summary>
		public AnalysisToolsManager ToolManager
		{
			set { this.analysisToolManager = value; }
		}

		/// <summary>
		/// This is the instance of the event mediator that the analysis tool
		/// controller can use to publish, subscribe and notify to service
		/// events within the application.
		/// </summary>
		public IEventMediator EventMediator
		{
			get { return this.eventHelper.EventMediator; }
			set { this.eventHelper.EventMediator = value; }
		}

		/// <summary>
		/// This is the job monitor instance.
		/// </summary>
		public JobMonitor JobMonitor
		{
			get { return jobMonitor; }
			set
			{
				jobMonitor = value;
				// Assigning the monitor also starts it with Invoke, so a null value throws here.
				jobMonitor.Invoke();
			}
		}
		#endregion Properties

		#region Constructors

		/// <summary>
		/// This is the constructor that does not take the dockable
		/// pane as an argument, but allows it to be set as a 
		/// property.
		/// </summary>
		public AnalysisToolController()
		{
			this.InitializeEventSubscriptions();
		}

		/// <summary>
		/// Per instance, unlike toolAnalysisControl. It holds the tool objects this controller
		/// created, keyed by tool key, and the Closing handler disposes them.
		/// </summary>
		private Dictionary<string, IAnalysisTool> toolKeys = new Dictionary<string, IAnalysisTool>();
		#endregion Constructors

		#region Methods

		/// <summary>
		/// This is an internal method that will create the event helper instance.
		/// </summary>
		private void InitializeEventSubscriptions()
		{
			// A tool's menu entry fires ShowExternalToolEvent with the tool's key.
			IEventSubscription[] eventSubscriptions = new IEventSubscription[]{
				new EventSubscription(typeof(ShowExternalToolEvent), new EventFiredHandler(OnShowExternalToolEvent))
			};
			this.eventHelper = new EventHelper(eventSubscriptions);
			this.eventHelper.EventMediator = this.EventMediator;
		}

		/// <summary>
		/// This is the method that will start monitoring a job that has
		/// been submitted from this analysis tool controller.
		/// </summary>
		/// <param name="jobId">This is the id of the job to monitor.</param>
		public void OnJobSubmitted(string jobId)
		{
			log.DebugFormat("Job submission in analysis tool controller for jobid {0}", jobId);

			// Without a job monitor the submission is only logged and no tool hears of the result.
			if (jobMonitor != null)
			{
				List<IJobResultObserver> observers = new List<IJobResultObserver>();
				// Only tools open at submission time become observers. A tool opened later gets
				// nothing for this job. Every CompositeTool qualifies, because it implements
				// IJobResultObserver.
				foreach (IAnalysisTool tool in toolKeys.Values)
				{
					IJobResultObserver observer = tool as IJobResultObserver;
					if (observer != null)
					{
						observers.Add(observer);
					}
				}

				jobMonitor.AddJobToMonitor(jobId, observers);
			}
		}


		/// <summary>
		/// This is the method that is called when a user wants to view an
		/// external tool.  The tool is created based on the key.
		/// If the external tool already exists on the framework, a new one
		/// will *not* be created.
		/// </summary>
		/// <returns>
		/// True if the tool was created; false if the tool already exists and was not
		/// re-created.
		/// </returns>
		public bool CreateExternalTool(string toolKey)
		{
			log.Debug("CreateExternalTool");
			bool retVal = true;

			// An existing key returns false and leaves the docked control and its handlers as they
			// are.
			if (toolAnalysisControl.ContainsKey(toolKey))
			{
				retVal = false;
			}
			else
			{
				IAnalysisControl analysisControl = null;
				IAnalysisTool tool = this
					.CreateTool(toolKey);
				analysisControl =
					this.analysisViewController.AddAnalysisControl(
						tool.Control, tool.Title, toolKey);
				// The handlers are attached before the control is registered. Closing later
				// detaches them and clears both maps, so the key can be created again.
				analysisControl.HelpRequested += new EventHandler(analysisControl_HelpRequested);
				analysisControl.Closing += new EventHandler(analysisControl_Closing);
				toolAnalysisControl.Add(toolKey, analysisControl);
			}

			return retVal;
		}



		/// <summary>
		/// This is the method that is called when the tool
		/// has been activated.
		/// </summary>
		/// <param name="toolKey">This is the key of the tool to show.</param>
		public void OpenExternalTool(string toolKey, bool isNew)
		{
			log.Debug("OpenExternalTool");
			// Throws KeyNotFoundException unless CreateExternalTool was called for this key on
			// this instance first.
			IAnalysisTool analysisTool = toolKeys[toolKey];
			IAnalysisControl control = null;
			// The control stays null if the key is not docked. Refresh then does nothing, and null
			// is passed on to SelectAnalysisControl.
			if (toolAnalysisControl.ContainsKey(toolKey))
			{
				control = toolAnalysisControl[toolKey];
			}


			this.Refresh(analysisTool, control);
			this.analysisViewController.SelectAnalysisControl(control);

			// If this is a newly created tool, we need to do one-time additional
			// processing.
			CompositeTool composite = analysisTool as CompositeTool;
			// The session's open step runs only for a newly created tool, so activating an
			// existing tab again does not repeat it.
			if (isNew && composite != null)
			{
				composite.OnOpen();
			}
		}

		private IAnalysisTool CreateTool(string toolKey)
		{
			// The manager builds a new tool on each call. An existing entry is kept, so toolKeys
			// keeps the first instance created for the key.
			IAnalysisTool toolOut = this.analysisToolManager.GetTool(toolKey);
			if (!this.toolKeys.ContainsKey(toolKey))
			{
				this.toolKeys.Add(toolKey, toolOut);
			}

			return toolOut;
		}


		/// <summary>
		/// This method will reset the details for the given instance
		/// of the analysis tool
		/// </summary>
		/// <param name="analysisTool">This is the analysis tool to reset.</param>
		/// <param name="analysisControl">This is the control to reset.</param>
		private void Refresh(IAnalysisTool analysisTool, IAnalysisControl analysisControl)
		{
			log.Debug("Refresh");
			if (analysisControl != null && analysisTool != null)
			{
				analysisControl.Title = analysisTool.Title;
			}
		}

		#region Event handlers

		/// <summary>
		/// Opens the tool of the event's key in a new tab, or selects the tab it already has.
		/// </summary>
		private void OnShowExternalToolEvent(IApplicationEvent applicationEvent)
		{
			string toolKey = ((ShowExternalToolEvent)applicationEvent).ToolKey;
			this.OpenExternalTool(toolKey, this.CreateExternalTool(toolKey));
		}

		private void analysisControl_HelpRequested(object sender, EventArgs e)
		{
			log.Debug("HelpRequested");
			// The topic is read from a tool built just for this request, not from the docked one.
			// The manager returns CompositeTool, which implements IHelpTopic.
			IAnalysisTool tool = this.analysisToolManager.GetTool(this.GetToolKey(sender));
			if (tool != null)
			{
				HelpManager.StaticShowHelp(new HelpTopic(((IHelpTopic)tool).Topic));
			}
		}

		/// <summary>
		/// Detaching first keeps the control from calling back into this controller. Removing the
		/// key from the static map lets it be created again.
		/// </summary>
		private void analysisControl_Closing(object sender, EventArgs e)
		{
			string toolKey = this.GetToolKey(sender);
			log.DebugFormat("Closing '{0}'", toolKey);
			IAnalysisControl control = sender as IAnalysisControl;
			if (control != null)
			{
				log.Debug("Removing event handlers");
				// Removing with a new delegate works because delegates compare equal by target and
				// method.
				control.Closing -= new EventHandler(analysisControl_Closing);
				control.HelpRequested -= new EventHandler(analysisControl_HelpRequested);
			}

			if (toolAnalysisControl.ContainsKey(toolKey))
			{
				log.Debug("Removing IAnalysisControl");
				toolAnalysisControl.Remove(toolKey);
			}

			// The tool is disposed before its entry is removed. The cast requires the tool to
			// implement IDisposable, which CompositeTool does.
			if (toolKeys.ContainsKey(toolKey))
			{
				// Dispose the tool...
				((IDisposable)toolKeys[toolKey]).Dispose();
				toolKeys.Remove(toolKey);
			}
		}

		/// <summary>
		/// This is a method that will take an object, which is either
		/// <code>IAnalysisControl</code> and return the tool key for the tool.
		/// If the object isn't a <code>IAnalysisControl</code>, it will return
		/// string.Empty
		/// </summary>
		/// <param name="sender">The object sending the event.</param>
		/// <returns>The tool key.</returns>
		private string GetToolKey(object sender)
		{
			// A sender that is not an IAnalysisControl yields string.Empty. GetTool returns null
			// for it, so no help is shown.
			string toolKey = string.Empty;
			IAnalysisControl control = sender as IAnalysisControl;
			if (control != null)
			{
				toolKey = control.ToolKey;
			}

			return toolKey;
		}

		#endregion
		#endregion Methods
	}
}
