using System;

using log4net;

using Spring.Objects.Factory.Config;

using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using CommonEditorDialogFactory = Elvizo.ESDCommonUI.CommonEditorDialogFactory;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Adapters;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Builders {

	/// <summary>
	/// This class implements the IObjectPostProcessor Spring interface and
	/// exposes hooks to allow custom processing of plug-in instances.
	/// <para/>
	/// Our class PlugInLocalizerBuilder wraps any instances of IPlugInLocalizer
	/// in all plug-ins in a PlugInLocalizerAdapter.
	/// </summary>
	public class PlugInLocalizerBuilder : IObjectPostProcessor {
		/// <summary>Our logger.</summary>
		private static readonly ILog log = LogManager.GetLogger(typeof (PlugInLocalizerBuilder));

		/// <summary>
		/// Our class instance uses a refence to the application's
		/// CommonEditorDialogFactory instance to pass to any
		/// created PlugInLocalizerAdapter.
		/// </summary>
		private CommonEditorDialogFactory editorFactory;

		/// <summary>
		/// Our class instance uses a refence to the application's
		/// IEventMediator instance to pass to any created
		/// PlugInLocalizerAdapter.
		/// </summary>
		private IEventMediator eventMediator;

		/// <summary>
		/// Our constructor takes a CommonEditorDialogFactory used in the entire application as an
		/// argument and that we should use when building a PlugInLocalizerAdapter.
		/// </summary>
		/// <param name="commonEditorDialogFactory">
		/// The application's CommonEditorDialogFactory instance that is used throughout the application.
		/// </param>
		/// <param name="eventMediator">
		/// The application's IEventMediator instance that is used throughout the application.
		/// </param>
		public PlugInLocalizerBuilder(
			CommonEditorDialogFactory commonEditorDialogFactory,
			IEventMediator eventMediator) {
			// Both collaborators are checked here, so a misconfigured container fails when it
			// creates this builder rather than when the first localizer is wrapped.
			if (null == commonEditorDialogFactory) {
				throw new ArgumentNullException("commonEditorDialogFactory");
			}

			if (null == eventMediator) {
				throw new ArgumentNullException("eventMediator");
			}

			this.eventMediator = eventMediator;
			editorFactory = commonEditorDialogFactory;
		}

		/// <summary>The setter property injection for the CommonEditorDialogFactory instance.</summary>
		public CommonEditorDialogFactory CommonEditorDialogFactory {
			// Setter injection replaces the factory given to the constructor; only adapters built
			// after the change receive the new one.
			set { editorFactory = value; }
		}

		#region IObjectPostProcessor Members

		/// <summary>PostProcessBeforeInitialization not used.</summary>
		/// <param name="instance">The instance created by Spring.  Returned unchanged.</param>
		/// <param name="name">The instance's config name.</param>
		/// <returns>unchanged instance.</returns>
		public object PostProcessBeforeInitialization(object instance, string name) {
			// Wrapping waits for the after-initialization hook so the localizer finishes its own
			// initialization first.
			return instance;
		}

		/// <summary>
		/// Create an adapter object if the instance is an IPlugInLocalizer object,
		/// otherwise we return the object unchanged to Spring.
		/// </summary>
		/// <param name="instance">Just created plug-in instance.</param>
		/// <param name="name">The instance's config name.</param>
		/// <returns>an adapter object else the object unchanged.</returns>
		public object PostProcessAfterInitialization(object instance, string name) {
			// Spring calls this for every object it creates, so the type test decides which
			// objects get wrapped. Whatever is returned replaces the instance in the container, so
			// callers get the adapter, not the raw localizer.
			if (instance is IPlugInLocalizer) {
				// Each adapter shares the same factory and event mediator with the rest of the
				// application.
				return new PlugInLocalizerAdapter((instance as IPlugInLocalizer), editorFactory, eventMediator);
			} else {
				return instance;
			}
		}

		#endregion
	} // end class PlugInLocalizerBuilder
} // end namespace
