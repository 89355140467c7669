using System;
using System.Collections.Generic;

using Elvizo.IXNEDEX.Managers.Naming;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.ControlFiles
{
    /// <summary>
    /// The ControlFilesController manages active ControlFile objects.
    /// </summary>
    public class ControlFilesController : IControlFilesController, IDisposable
    {
        #region Fields
        public static readonly string CONTROL_FILE_BASE_NAME = "ControlFile";
        private INamingManager namingManager;
        private INameSynchronizer synchronizer;
        private List<IControlFile> controlFiles;
        protected ActivityWrapperModel activityWrapperModel;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="manager">The naming manager to use for generating control file names.</param>
        /// <param name="nameSynchronizer">The name synchronizer in use.</param>
        public ControlFilesController( INamingManager manager, INameSynchronizer nameSynchronizer )
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }
            if ( nameSynchronizer == null )
            {
                throw new ArgumentNullException("nameSynchronizer");
            }
            this.namingManager = manager;
            this.synchronizer = nameSynchronizer;
            this.controlFiles = new List<IControlFile>();
        }

        #endregion

        #region IControlFilesController Members

        /// <summary>
        /// Adds a control file and registers its name with the naming manager
        /// and the name synchronizer.
        /// </summary>
        /// <param name="controlFile">The control file to be added to the controller.</param>
        public void Add( IControlFile controlFile )
        {
            if ( controlFile == null )
            {
                throw new ArgumentNullException("controlFile");
            }

            this.namingManager.AddExistingName( controlFile.Name );
            this.synchronizer.RegisterName( controlFile.Name );
            this.controlFiles.Add( controlFile );
        }

        /// <summary>
        /// Clears the list of control files.
        /// </summary>
        public void Clear()
        {
            // Only the list is cleared; names stay registered with the naming manager and the
            // synchronizer.
            this.controlFiles.Clear();
        }

        /// <summary>
        /// Checks if a control file is in the manager's list.
        /// </summary>
        /// <param name="controlFile">The control file to check.</param>
        /// <returns>True if the control file is in the list; otherwise false.</returns>
        public bool Contains( IControlFile controlFile )
        {
            if ( controlFile == null )
            {
                throw new ArgumentNullException( "controlFile" );
            }

            return this.controlFiles.Contains( controlFile );
        }

        /// <summary>
        /// Removes a control file from the manager.
        /// </summary>
        /// <param name="controlFile">The control file to be removed from the manager.</param>
        public void Remove( IControlFile controlFile )
        {
            // Removing an unknown or null file does nothing, so a name is never unregistered
            // twice.
            if ( controlFile != null && this.controlFiles.Contains( controlFile ) )
            {
                this.controlFiles.Remove( controlFile );
                this.namingManager.RemoveExistingName( controlFile.Name );
                this.synchronizer.UnregisterName( controlFile.Name );
            }
        }

        /// <summary>
        /// Creates a new IControlFile object.
        /// </summary>
        /// <returns>An IControlFile object.</returns>
        public IControlFile CreateNew()
        {
            string name = this.namingManager.GetName(
                ActivityVariableNamingFormat.ACTIVITY_VARIABLE_NAMING_FORMAT,
                CONTROL_FILE_BASE_NAME);

            // Make sure it isn't already present in our naming manager
            namingManager.RemoveExistingName(name);

            return new ControlFile(name);
        }

        /// <summary>
        /// Checks if a given value against the naming manager.
        /// </summary>
        /// <param name="controlFile">The IControlFile that is being modified.</param>
        /// <param name="newName">The potential new name.</param>
        /// <returns>True if the name is already in use; otherwise false.</returns>
        public bool IsDuplicateName( IControlFile controlFile, string newName )
        {
            if ( controlFile == null )
            {
                throw new ArgumentNullException("controlFile");
            }
            // An empty name is rejected with ArgumentNullException as well as a null one.
            if ( newName == null || newName == string.Empty)
            {
                throw new ArgumentNullException("newName");
            }

            // Duplicates are checked only against the synchronizer, which holds the names of files
            // added through Add.
            bool isDuplicateName = !newName.Equals( controlFile.Name ) && this.synchronizer.Contains(newName);

            if ( isDuplicateName )
            {
                // Warn the user
                this.synchronizer.WarnUserNotUnique( newName );
            }

            return isDuplicateName;
        }

        /// <summary>
        /// Renames the control file.
        /// </summary>
        /// <param name="controlFile">The control file to rename.</param>
        /// <param name="newName">The new name of the control file.</param>
        public void RenameControlFile( IControlFile controlFile, string newName )
        {
            if ( controlFile == null )
            {
                throw new ArgumentNullException("controlFile");
            }
            if ( newName == null || newName == string.Empty)
            {
                throw new ArgumentNullException("newName");
            }
            // The file's own Name is not changed here; the caller sets it after this call, because
            // the old name is needed for this swap.
            this.namingManager.RemoveExistingName( controlFile.Name );
            this.namingManager.AddExistingName( newName );
            this.synchronizer.Rename( controlFile.Name, newName );
        }

        /// <summary>
        /// Checks if the UI controls should allow for a new control file to be added.
        /// </summary>
        public bool AllowAdd
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the control files held by the controller.
        /// </summary>
        public IControlFile[] ControlFiles
        {
            get
            {
                return this.controlFiles.ToArray();
            }
        }

        /// <summary>
        /// Sets the ActivityWrapperModel.
        /// </summary>
        public ActivityWrapperModel ActivityWrapperModel
        {
            set { this.activityWrapperModel = value; }
        }
        #endregion //IControlFilesController Members

        #region IDisposable Members

        /// <summary>
        /// Dispose of the unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.controlFiles.Clear();
            this.controlFiles = null;
            this.activityWrapperModel = null;
            // The synchronizer is cleared and released; the controller cannot be used after
            // Dispose.
            this.synchronizer.Clear();
            this.synchronizer = null;
            this.namingManager = null;
        }

        #endregion
    }
}
