/*
 * Keeps one activity's list of variables in step with two name registries: a naming manager that
 * supplies new default names, and a synchronizer that tells whether a name is already taken. Each
 * add, rename and removal updates both registries along with the list. A removal also records the
 * variable in a second list, which lasts until the next load or clear. Subclasses supply how a
 * variable is made, its default name and its file actions. The browser, dialog factory and wrapper
 * model are given through write-only properties and are null until they are set.
 */
using System;
using System.Collections.Generic;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Flows.FlowEvents.Framework;
using Elvizo.IXNEDEX.Managers.Naming;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI
{
    /// <summary>
    /// The variables of one kind (inputs or outputs) of the activity being edited: added, renamed
    /// and removed with their names kept unique across the activity's lists, and the removed ones
    /// kept so that the save can tell the flow.
    /// </summary>
    public abstract class AbstractVariablesController : IVariablesController, IDisposable
    {
        private readonly INamingManager namingManager;
        private readonly INameSynchronizer synchronizer;
        /// <summary>
        /// The live list; callers only get copies through ActivityVariables, so changes must go
        /// through Add and Remove.
        /// </summary>
        private readonly List<IActivityVariable> activityVariables = new List<IActivityVariable>();
        /// <summary>
        /// Filled by Remove and emptied by Clear, so loading a new array forgets earlier removals.
        /// </summary>
        private readonly List<IActivityVariable> removedVariables = new List<IActivityVariable>();

        protected IActivityBrowser activityBrowser;
        protected IDialog editorDialogFactory;
        protected ActivityWrapperModel activityWrapperModel;

        protected AbstractVariablesController(INamingManager manager, INameSynchronizer synchronizer)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }
            if (synchronizer == null)
            {
                throw new ArgumentNullException("synchronizer");
            }
            namingManager = manager;
            this.synchronizer = synchronizer;
        }

        public abstract List<VariableChoiceAction> GetFileActions(IActivityVariable activityVariable);

        protected abstract IActivityVariable CreateActivityVariable();

        protected abstract string GetDefaultName();

        public abstract bool AllowAdd { get; }

        public IActivityBrowser ActivityBrowser
        {
            set { activityBrowser = value; }
        }

        public IDialog CommonEditorDialogFactory
        {
            set { editorDialogFactory = value; }
        }

        public ActivityWrapperModel ActivityWrapperModel
        {
            set { activityWrapperModel = value; }
        }

        public IFlowEventMediator FlowEventMediator { get; set; }

        public bool BrowseFileServers { get; set; }

        public IActivityVariable[] ActivityVariables
        {
            get { return activityVariables.ToArray(); }
            set
            {
                // Clearing first releases the old variables' names and forgets earlier removals; a
                // null array loads nothing.
                Clear();
                foreach (IActivityVariable variable in value ?? new IActivityVariable[0])
                {
                    Add(variable);
                }
            }
        }

        /// <summary>The variables removed since the list was loaded.</summary>
        public List<IActivityVariable> RemovedVariables
        {
            get { return removedVariables; }
        }

        /// <summary>A job activity's variables may also use the file that the job names when it runs.</summary>
        protected void CheckJobActions(List<VariableChoiceAction> actions)
        {
            // Without a model, or when its inner model isn't IActivityOptions, the list is left as
            // it was.
            if (activityWrapperModel != null && activityWrapperModel.InnerModel is IActivityOptions)
            {
                actions.Add(VariableChoiceActionHelper.CreateUseDefaultFileAction());
            }
        }

        public IActivityVariable CreateNew()
        {
            IActivityVariable variable = CreateActivityVariable();
            // The name comes from the naming manager in the activity-variable format, built on the
            // subclass's default name.
            variable.Name = namingManager.GetName(ActivityVariableNamingFormat.ACTIVITY_VARIABLE_NAMING_FORMAT, GetDefaultName());
            // Kept as in use only once the variable is added.
            namingManager.RemoveExistingName(variable.Name);
            return variable;
        }

        public void Add(IActivityVariable activityVariable)
        {
            if (activityVariable == null)
            {
                throw new ArgumentNullException("activityVariable");
            }
            // The name is registered with both services without a duplicate check; a null variable
            // throws ArgumentNullException.
            namingManager.AddExistingName(activityVariable.Name);
            synchronizer.RegisterName(activityVariable.Name);
            activityVariables.Add(activityVariable);
        }

        public void Remove(IActivityVariable activityVariable)
        {
            // A null variable, or one not in the list, is ignored, so removing the same variable
            // twice records it only once.
            if (activityVariable != null && activityVariables.Remove(activityVariable))
            {
                namingManager.RemoveExistingName(activityVariable.Name);
                synchronizer.UnregisterName(activityVariable.Name);
                removedVariables.Add(activityVariable);
            }
        }

        public bool IsStatic(IActivityVariable variable)
        {
            return variable.IsStatic;
        }

        /// <summary>Whether another variable or control file of the activity has the name; the user is told if so.</summary>
        public bool IsDuplicateName(IActivityVariable activityVariable, string newName)
        {
            // The synchronizer also holds the variable's own current name, so passing that name
            // counts as a duplicate.
            bool duplicate = synchronizer.Contains(newName);
            if (duplicate)
            {
                synchronizer.WarnUserNotUnique(newName);
            }
            return duplicate;
        }

        /// <summary>Moves the variable's name in the name lists; the caller then sets the variable's Name.</summary>
        public void RenameVariable(IActivityVariable activityVariable, string newName)
        {
            // Reads the old name from the variable, so it must run before the variable's Name
            // changes; for "A" to "B", the naming manager drops "A" and adds "B", and the
            // synchronizer renames "A" to "B".
            namingManager.RemoveExistingName(activityVariable.Name);
            namingManager.AddExistingName(newName);
            synchronizer.Rename(activityVariable.Name, newName);
        }

        public void Clear()
        {
            // Releases each current name from the naming manager before both lists are emptied.
            foreach (IActivityVariable variable in activityVariables)
            {
                namingManager.RemoveExistingName(variable.Name);
            }
            activityVariables.Clear();
            removedVariables.Clear();
        }

        public virtual void Dispose()
        {
            // Clearing first releases the variables' names; the given references are then dropped,
            // so later use finds them null.
            Clear();
            activityBrowser = null;
            editorDialogFactory = null;
            activityWrapperModel = null;
        }
    }
}
