/*
 * Edits which condition a transition uses (Simple, Condition with an expression, or Otherwise) by
 * copying its TransitionModel into a TransitionControl and back. Initialize must come first: it
 * stores the model, makes a control if there is none or the last one was disposed, and loads it
 * through Revert. Validate, Revert and SaveChanges use both without null checks, and Shutdown
 * clears both, so after Shutdown only Initialize brings the view back.
 */
using System.Windows.Forms;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Managers.Models;
using Elvizo.IXNEDEX.Managers.Views;
using Elvizo.IXNEDEX.Managers.Views.Events;
using Elvizo.IXNEDEX.ProcessFlows.Transitions.Conditions;

namespace Elvizo.IXNEDEX.ProcessFlows.Transitions
{
    /// <summary>
    /// The settings of a transition: its TransitionControl over the condition of its TransitionModel.
    /// </summary>
    public class TransitionView : IView
    {
        /// <summary>
        /// A fresh GUID for each view object, which names this view in the ViewChangedEvent fired
        /// by SaveChanges.
        /// </summary>
        private readonly string id = System.Guid.NewGuid().ToString();
        private TransitionControl control;
        private TransitionModel model;

        public string ID
        {
            get { return id; }
        }

        public Control Control
        {
            get { return control; }
        }

        public bool Dirty
        {
            // Before Initialize or after Shutdown there is no control, so the view reads as clean.
            get { return control != null && control.Dirty; }
        }

        public bool IsActive { get; set; }

        public bool IsShown { get; set; }

        public bool IsReadOnly
        {
            get { return control != null && control.IsReadOnly; }
            set
            {
                // Without a control the setting is dropped and is not applied to the control that
                // Initialize makes later.
                if (control != null)
                {
                    control.IsReadOnly = value;
                }
            }
        }

        public IEventMediator EventMediator { get; set; }

        public void Initialize(IModel newModel)
        {
            model = (TransitionModel)newModel;
            if (control == null || control.IsDisposed)
            {
                control = new TransitionControl();
            }
            Revert();
        }

        /// <summary>A conditional transition needs an expression.</summary>
        public bool Validate()
        {
            // Only a conditional transition needs text, and an expression of spaces only counts as
            // empty.
            if (control.Transition == TransitionControl.TransitionType.Condition && control.ExpressionString.Trim().Length == 0)
            {
                MessageBox.Show(control, Properties.Resources.TransitionConditionNullErrMsg, Properties.Resources.ValidationErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        public void Revert()
        {
            ITransitionCondition condition = model.Condition;
            // Otherwise stays offered when the current condition already is one, even if the model
            // no longer allows it, so the shown choice always exists in the control.
            control.ShowOtherwise = model.CanUseOtherwise() || condition is OtherwiseTransitionCondition;
            // Anything other than a complex or otherwise condition, null included, shows as
            // Simple.
            control.Transition = condition is ComplexTransitionCondition ? TransitionControl.TransitionType.Condition
                : condition is OtherwiseTransitionCondition ? TransitionControl.TransitionType.Otherwise
                : TransitionControl.TransitionType.Simple;
            control.ExpressionString = condition is ComplexTransitionCondition ? ((ComplexTransitionCondition)condition).Condition : string.Empty;
        }

        public void SaveChanges()
        {
            // Each save replaces the condition with a new object, even when nothing changed;
            // nothing is validated here, so a caller that wants the check calls Validate first.
            switch (control.Transition)
            {
                case TransitionControl.TransitionType.Condition:
                    model.Condition = new ComplexTransitionCondition { Condition = control.ExpressionString };
                    break;
                case TransitionControl.TransitionType.Otherwise:
                    model.Condition = new OtherwiseTransitionCondition();
                    break;
                default:
                    model.Condition = new SimpleTransitionCondition();
                    break;
            }
            // Other views hear of the save only when a mediator has been set.
            if (EventMediator != null)
            {
                EventMediator.FireEvent(new ViewChangedEvent(id));
            }
        }

        public void Shutdown()
        {
            if (control != null)
            {
                control.Dispose();
                control = null;
            }
            model = null;
        }
    }
}
