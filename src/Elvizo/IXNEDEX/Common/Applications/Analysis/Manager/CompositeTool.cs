using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Common.Applications.Analysis.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Managers.Help;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Common.Applications.Analysis.Manager
{
	/// <summary>
	/// Combines an IAnalysisTool object and its associated IAnalysisSessionControl into an observer of the flow
	/// and a standalone tool of sorts. Both the tool's and session control's fields are visible to the user instead of
	/// just the tool's.
	/// </summary>
	public class CompositeTool : IAnalysisTool, IDisposable, IHelpTopic, IJobResultObserver
	{
		IAnalysisTool tool;
		IAnalysisSessionControl session;
		CompositeControl compositeControl;
		IPlugInInterfaceFactory interfaceFactory;

		public CompositeTool(IAnalysisTool newTool, IAnalysisSessionControl newSession)
		{
			tool = newTool;
			session = newSession;

			// The session is linked to its tool here, before any control is built.
			session.Tool = tool;
		}

		public IPlugInInterfaceFactory InterfaceFactory
		{
			get { return interfaceFactory; }
			set { interfaceFactory = value; }

		}

		public Control Control
		{
			get
			{
				// Built on first access and reused, so both child controls live in a single
				// composite.
				if (compositeControl == null)
				{
					compositeControl = new CompositeControl(session.Control, tool.Control);
				}
				return compositeControl;
			}
		}

		public string Caption
		{
			get { return tool.Caption; }
		}

		public string GroupCaption
		{
			get { return tool.GroupCaption; }
		}

		public Image Image
		{
			get { return tool.Image; }
		}

		public string[] ResourceTypes
		{
			get { return tool.ResourceTypes; }
		}

		public string Title
		{
			get { return tool.Title; }
		}

		public string ToolKey
		{
			get { return tool.ToolKey; }
		}

		public int MaximumResourceBundles
		{
			get { return tool.MaximumResourceBundles; }
		}

		public void Update(List<IResourceBundle> resourceBundles)
		{
			tool.Update(resourceBundles);
		}

		public void ShowHelp()
		{
			HelpManager.StaticShowHelp(new HelpTopic(Topic));
		}

		/// <summary>
		/// Both the tool and the session must implement IDisposable. The fields are cleared
		/// afterwards, so the object must not be used after Dispose.
		/// </summary>
		public void Dispose()
		{
			((IDisposable)tool).Dispose();
			((IDisposable)session).Dispose();
			if (compositeControl != null)
			{
				compositeControl.Dispose();
			}
			tool = null;
			session = null;
			compositeControl = null;
		}

		/// <summary>
		/// Called when a tool is opened.
		/// </summary>
		public void OnOpen()
		{
			session.OnOpen();
		}

		/// <summary>
		/// The tool is notified before the session, and each only if it implements
		/// IJobResultObserver.
		/// </summary>
		public void Notify(JobResult result)
		{
			Notify(tool, result);
			Notify(session, result);
		}


		/// <summary>
		/// Requests that the analysis tool take some time to update
		/// its visual details after being created.
		/// </summary>
		public void UpdateDetails()
		{
			tool.UpdateDetails();
		}

		private static void Notify(object observer, JobResult result)
		{
			IJobResultObserver jobObserver = observer as IJobResultObserver;
			if (jobObserver != null)
			{
				jobObserver.Notify(result);
			}
		}

		/// <summary>
		/// Requires the wrapped tool to implement IHelpTopic.
		/// </summary>
		public string Topic
		{
			get
			{
				return ((IHelpTopic)tool).Topic;
			}
		}
	}
}
