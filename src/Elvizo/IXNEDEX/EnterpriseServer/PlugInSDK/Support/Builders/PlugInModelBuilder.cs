using System;

using log4net;

using Spring.Objects.Factory.Config;

using CommonEditorDialogFactory = Elvizo.ESDCommonUI.CommonEditorDialogFactory;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Services.Models;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Builders {

	/// <summary>
	/// This class implements the IObjectPostProcessor Spring interface and
	/// exposes hooks to allow custom processing of plug-in instances.
	/// <para/>
	/// Our class PlugInModelBuilder currently returns every instance unchanged
	/// from the methods in IObjectPostProcessor.
	/// </summary>
	public class PlugInModelBuilder : IObjectPostProcessor {
		/// <summary>Our logger.</summary>
		private static readonly ILog log = LogManager.GetLogger(typeof (PlugInModelBuilder));

		/// <summary>
		/// Our class instance keeps a refence to the application's
		/// CommonEditorDialogFactory instance.
		/// </summary>
		protected CommonEditorDialogFactory editorFactory;

		/// <summary>
		/// Our constructor takes a CommonEditorDialogFactory used in the entire application as an
		/// argument.
		/// </summary>
		/// <param name="commonEditorDialogFactory">
		/// The application's CommonEditorDialogFactory instance that is used throughout the
		/// application.
		/// </param>
		public PlugInModelBuilder(CommonEditorDialogFactory commonEditorDialogFactory) {
			// Rejecting null here makes a misconfigured container fail while it creates this
			// builder.
			if (null == commonEditorDialogFactory) {
				throw new ArgumentNullException("commonEditorDialogFactory");
			}

			editorFactory = commonEditorDialogFactory;
		}

		/// <summary>The setter property injection for the CommonEditorDialogFactory instance.</summary>
		public CommonEditorDialogFactory CommonEditorDialogFactory {
			// This replaces the factory given to the constructor, and subclasses see the new one
			// through the protected field.
			set { editorFactory = value; }
		}

		#region IObjectPostProcessor Members

		/// <summary>PostProcessBeforeInitialization not used.</summary>
		/// <param name="instance">The instance created by Spring passes unchanged back to Spring.</param>
		/// <param name="name">The instance's config name.</param>
		/// <returns>unchanged instance.</returns>
		public object PostProcessBeforeInitialization(object instance, string name) {
			// The instance itself must come back, because Spring uses whatever this returns in
			// place of the created object.
			return instance;
		}

		/// <summary>
		/// At present we return what we received.
		/// </summary>
		/// <param name="instance">Just created plug-in instance.</param>
		/// <param name="name">The instance's config name.</param>
		/// <returns>the object unchanged.</returns>
		public object PostProcessAfterInitialization(object instance, string name) {
			// Every object, whatever its type, is returned as is, so registering this builder
			// changes no object. The factory is kept only in a field that subclasses can read.
			return instance;
		}

		#endregion
	} // end class PlugInModelBuilder
} // end namespace
