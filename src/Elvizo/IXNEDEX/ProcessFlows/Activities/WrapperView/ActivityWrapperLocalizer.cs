/*
 * Adapts a plug-in localizer to the painter and help-assembly interfaces. Image, tooltip, folder
 * and folder image are read from the localizer, the label can be replaced by a fixed override, and
 * the help assembly is the one that defines the localizer's type. Each instance gets a new GUID
 * string as its ID.
 */
using System;
using System.Drawing;
using System.Reflection;
using log4net;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.Managers.Models;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.Managers.Help;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView
{
	public class ActivityWrapperLocalizer : IPainter, IHelpAssembly
	{
		private IPlugInLocalizer localizer;

		public ActivityWrapperLocalizer(IPlugInLocalizer plugInLocalizer, string newLable) : this(plugInLocalizer)
		{
			overrideLabel = newLable;
		}

		public ActivityWrapperLocalizer(IPlugInLocalizer plugInLocalizer)
		{
			if (plugInLocalizer == null)
			{
				throw new ArgumentNullException("plugInLocalizer");
			}

			localizer = plugInLocalizer;

			id = Guid.NewGuid().ToString();

			log.Debug("Constructed");
		}

		string id = string.Empty;
		private string overrideLabel = string.Empty;
		public string ID
		{
			get
			{
				return id;
			}
		}

		public Image Image
		{
			get
			{
				return localizer.Image;
			}
		}

		public string Tooltip
		{
			get
			{
				return localizer.Tooltip;
			}
		}

		public string Label
		{
			get
			{
				// An empty override, which is the one-argument constructor's default, falls back
				// to the localizer's label.
				if (overrideLabel != string.Empty)
				{
					return overrideLabel;
				}
				else
				{
					return localizer.Label;
				}
			}
		}

		public string Folder
		{
			get
			{
				return localizer.Folder;
			}
		}

		public Image FolderImage
		{
			get
			{
				return localizer.FolderImage;
			}
		}

		/// <summary>
		/// Only an ActivityWrapperModel is handled: its inner model and that model's context are
		/// passed on, so the inner model must derive from BaseModel. Other models are ignored.
		/// </summary>
		public void Initialize(IModel model)
		{
			IPlugInModel plugInModel = null;
			if (model is ActivityWrapperModel)
			{
				plugInModel = ((ActivityWrapperModel)model).InnerModel;
				localizer.Initialize(plugInModel, ((BaseModel)plugInModel).Context);

				log.Debug("Initialized");
			}
		}

		/// <summary>
		/// Terminates the localizer and drops the reference, after which the forwarding members
		/// have no localizer to read.
		/// </summary>
		public void Shutdown()
		{
			localizer.Terminate();
			localizer = null;
			log.Debug("Shutdown");
		}

        public Assembly Assembly
        {
            get { return localizer.GetType().Assembly; }
        }

		#region Logging
		private static readonly ILog log = LogManager.GetLogger(typeof(ActivityWrapperLocalizer));
		#endregion

	}
}
