using System;
using System.ComponentModel;
using System.Windows.Forms;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.ProcessFlows.Properties;

namespace Elvizo.IXNEDEX.ProcessFlows.Transitions
{
	/// <summary>
	/// A custom control which allows the user to specify the condition to go along
	/// with a transition
	/// </summary>
	[EnterpriseServer.PlugInSDK.Base.HelpTopic]
	public class TransitionControl : UserControl, IHelpTopic
	{
		#region fields
		/// <summary>
		/// Indicates whether the content of the control has been modified
		/// since it was last shown.
		/// </summary>
		private bool dirty;

		/// <summary>
		/// Whether this dialog is already shown or in the process of being shown
		/// </summary>
		private bool isShown;

		/// <summary>
		/// indicates whether the given control is read-only
		/// </summary>
		private bool isReadOnly;
		#endregion

		#region properties
		/// <summary>
		/// ConditionExpression
		/// </summary>
		public string ExpressionString
		{
			get { return expressionString.Text; }
			set
			{
				expressionString.Text = value;
				// Loading text from code resets dirty afterwards, so only user edits made after
				// this count as changes.
				dirty = false;
			}
		}

		/// <summary>
		/// Transition type (eg. simple, conditional, otherwise)
		/// </summary>
		public TransitionType Transition
		{
			get
			{
				// Check radio buttons
				TransitionType transition;

				// Radio buttons are checked in order; with none selected the getter throws instead
				// of guessing a default.
				if(simpleTransitionRadioButton.Checked)
				{
					transition = TransitionType.Simple;
				}
				else if (conditionalTransitionRadioButton.Checked)
				{
					transition = TransitionType.Condition;
				}
				else if (otherwiseTransitionRadioButton.Checked)
				{
					transition = TransitionType.Otherwise;
				}
				else
				{
					throw new InvalidOperationException("Transition type not set");
				}

				return transition;
			}
			set
			{
				SetTransitionType(value);
			}
		}

		/// <summary>
		/// Support method
		/// </summary>
		/// <param name="type">The transition type to select</param>
		private void SetTransitionType(TransitionType type)
		{
			// Values outside the three cases leave the buttons unchanged.
			switch (type)
			{
				
				case TransitionType.Simple:
					simpleTransitionRadioButton.Checked = true;
					conditionalTransitionRadioButton.Checked = false;
					otherwiseTransitionRadioButton.Checked = false;
				break;
				case TransitionType.Condition:
					simpleTransitionRadioButton.Checked = false;
					conditionalTransitionRadioButton.Checked = true;
					otherwiseTransitionRadioButton.Checked = false;
					break;
				case TransitionType.Otherwise:
					simpleTransitionRadioButton.Checked = false;
					conditionalTransitionRadioButton.Checked = false;
					otherwiseTransitionRadioButton.Checked = true;
					break;
			}
		}

		/// <summary>
		/// Indicates whether the content of the control has been changed
		/// since it was last shown.
		/// </summary>
		public bool Dirty
		{
			get
			{
				return dirty;
			}
		}
		
		/// <summary>
		/// indicates whether this transition control is active
		/// </summary>
		private bool isActive = true;

		/// <summary>
		/// Indicates whether this transition control is active
		/// </summary>
		public bool IsActive
		{
			get
			{
				return isActive;
			}
			set
			{
				isActive = value;
			}
		}
		
		/// <summary>
		/// Whether this dialog is already shown or in the process of being shown
		/// </summary>
		public bool IsShown
		{
			get
			{
				return isShown;
			}
			set
			{
				isShown = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the control is read-only
		/// </summary>
		public bool IsReadOnly
		{
			get { return isReadOnly; }
			set { SetIsReadOnly(value); }
		}

		/// <summary>
		/// Specifies whether this transition can be the otherwise transition.
		/// This means that either this transition is already the otherwise
		/// transition, or the transition's from object has no other otherwise transitions.
		/// </summary>
		private bool showOtherwise = true;

		/// <summary>
		/// True if the transition can serve the otherwise type.
		/// This means that either this transition is already the otherwise
		/// transition, or the transition's from object has no other otherwise transitions.
		/// </summary>
		public bool ShowOtherwise
		{
			get
			{
				return showOtherwise;
			}
			set
			{
				SetShowOtherwise(value);
			}
		}

		/// <summary>
		/// Support method to do everything ShowOtherwise is supposed to do.
		/// </summary>
		/// <param name="value">Whether the otherwise type may be chosen</param>
		private void SetShowOtherwise(bool value)
		{
			showOtherwise = value;

			// If this transition is not currently the otherwise transition
			// and there is already an otherwise transition from this transition's
			// from activity, we cannot allow making this transition the
			// otherwise transition.
			if (!showOtherwise && !otherwiseTransitionRadioButton.Checked)
			{
				// Then disable the control that allows otherwise transitions
				// and notify the user.
				otherwiseExplanationLabel.Text = CANT_OTHERWISE_MESSAGE;
				otherwiseTransitionRadioButton.Enabled = false;
			}
			else
			{
				// Otherwise (this transition is already the otherwise transition
				// or there are no other otherwise transitions attached to this
				// transition's from activity), create a default explanation
				// and enable the control so the transition can become an
				// otherwise transition (if it isn't already).
				otherwiseExplanationLabel.Text = DEFAULT_OTHERWISE_MESSAGE;
				otherwiseTransitionRadioButton.Enabled = true;
			}
		}
		#endregion

		#region constructor and destructors
		/// <summary>
		/// Constructor
		/// </summary>
		public TransitionControl()
		{
			InitializeComponent();
			// Starts with otherwise allowed so the label gets its default text and the button is
			// enabled.
			SetShowOtherwise(true);
			// The expression box starts disabled; only checking the conditional button enables it.
			expressionString.Enabled = false;
		}
		#endregion

		#region event handlers
		/// <summary>
		/// Sets the modified state to true any time the ConditionExpression is changed.
		/// </summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">The event arguments</param>
		private void OnExpressionStringTextChanged(object sender, EventArgs e)
		{
			dirty = true;
		}

		/// <summary>
		/// Called when simple, conditional or otherwise radios are selected.
		/// All of these conditions will set the modified state to dirty.
		/// </summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">The event arguments</param>
		private void OnConditionTypeCheckedChanged(object sender, EventArgs e)
		{
			// Enable/disable expression string
			expressionString.Enabled = conditionalTransitionRadioButton.Checked;
			dirty = true;
		}
		#endregion

		#region IHelpTopic member
		/// <summary>
		/// The help topic for this plugin used by the PlugInManager
		/// </summary>
		public string Topic
		{
			get { return Resources.ProcessFlowHelpTopic; }
		}
		#endregion

		#region overrides
		/// <summary>
		/// Clean up the used resources and unsubscribe from the event listeners.
		/// </summary>
		/// <param name="disposing">true if explicitly disposing</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			
			// remove the event handlers
			expressionString.TextChanged -= OnExpressionStringTextChanged;
			simpleTransitionRadioButton.CheckedChanged -= OnConditionTypeCheckedChanged;
			conditionalTransitionRadioButton.CheckedChanged -= OnConditionTypeCheckedChanged;
			otherwiseTransitionRadioButton.CheckedChanged -= OnConditionTypeCheckedChanged;

			base.Dispose(disposing);
		}
		#endregion

		#region private methods
		/// <summary>
		/// Sets read-only on appropriate controls in the control
		/// </summary>
		/// <param name="value">True to make the control read-only</param>
		private void SetIsReadOnly(bool value)
		{
			isReadOnly = value;
			// If readOnly is true, disable (meaning readonly)
			Enabled = !value;
		}
		#endregion

		#region component designer generated code
		/// <summary>
		/// Creates and lays out the child controls.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(TransitionControl));
			conditionLabel = new Label();
			expressionString = new TextBox();
			explanatoryLabel = new Label();
			simpleTransitionRadioButton = new RadioButton();
			conditionalTransitionRadioButton = new RadioButton();
			otherwiseTransitionRadioButton = new RadioButton();
			simpleExplanatoryLabel = new Label();
			otherwiseExplanationLabel = new Label();
			SuspendLayout();
			// 
			// conditionLabel
			// 
			resources.ApplyResources(conditionLabel, "conditionLabel");
			conditionLabel.Name = "conditionLabel";
			// 
			// expressionString
			// 
			resources.ApplyResources(expressionString, "expressionString");
			expressionString.Name = "expressionString";
			expressionString.TextChanged += OnExpressionStringTextChanged;
			// 
			// explanatoryLabel
			// 
			resources.ApplyResources(explanatoryLabel, "explanatoryLabel");
			explanatoryLabel.Name = "explanatoryLabel";
			// 
			// simpleTransitionRadioButton
			// 
			resources.ApplyResources(simpleTransitionRadioButton, "simpleTransitionRadioButton");
			simpleTransitionRadioButton.Name = "simpleTransitionRadioButton";
			simpleTransitionRadioButton.TabStop = true;
			simpleTransitionRadioButton.UseVisualStyleBackColor = true;
			simpleTransitionRadioButton.CheckedChanged += OnConditionTypeCheckedChanged;
			// 
			// conditionalTransitionRadioButton
			// 
			resources.ApplyResources(conditionalTransitionRadioButton, "conditionalTransitionRadioButton");
			conditionalTransitionRadioButton.Name = "conditionalTransitionRadioButton";
			conditionalTransitionRadioButton.TabStop = true;
			conditionalTransitionRadioButton.UseVisualStyleBackColor = true;
			conditionalTransitionRadioButton.CheckedChanged += OnConditionTypeCheckedChanged;
			// 
			// otherwiseTransitionRadioButton
			// 
			resources.ApplyResources(otherwiseTransitionRadioButton, "otherwiseTransitionRadioButton");
			otherwiseTransitionRadioButton.Name = "otherwiseTransitionRadioButton";
			otherwiseTransitionRadioButton.TabStop = true;
			otherwiseTransitionRadioButton.UseVisualStyleBackColor = true;
			otherwiseTransitionRadioButton.CheckedChanged += OnConditionTypeCheckedChanged;
			// 
			// simpleExplanatoryLabel
			// 
			resources.ApplyResources(simpleExplanatoryLabel, "simpleExplanatoryLabel");
			simpleExplanatoryLabel.Name = "simpleExplanatoryLabel";
			// 
			// otherwiseExplanationLabel
			// 
			resources.ApplyResources(otherwiseExplanationLabel, "otherwiseExplanationLabel");
			otherwiseExplanationLabel.Name = "otherwiseExplanationLabel";
			// 
			// TransitionControl
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Inherit;
			Controls.Add(otherwiseExplanationLabel);
			Controls.Add(simpleExplanatoryLabel);
			Controls.Add(otherwiseTransitionRadioButton);
			Controls.Add(conditionalTransitionRadioButton);
			Controls.Add(simpleTransitionRadioButton);
			Controls.Add(explanatoryLabel);
			Controls.Add(expressionString);
			Controls.Add(conditionLabel);
			Name = "TransitionControl";
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion

		#region private controls
		private Label conditionLabel;
		private TextBox expressionString;
		private Label explanatoryLabel;
		private IContainer components;
		private RadioButton simpleTransitionRadioButton;
		private RadioButton conditionalTransitionRadioButton;
		private RadioButton otherwiseTransitionRadioButton;
		private Label simpleExplanatoryLabel;
		private Label otherwiseExplanationLabel;
		#endregion

		#region private enumerations
		#region TransitionType
		/// <summary>
		/// Transition Types
		/// </summary>
		public enum TransitionType
		{
			/// <summary>
			/// Simple Transition type only points to
			/// another transition. In all other cases,
			/// simple transitions will never be valid.
			/// </summary>
			Simple,

			/// <summary>
			/// Conditional Transitions have expressions
			/// that tell ProcessFlow whether or not this
			/// particular transition should be traversed.
			/// </summary>
			Condition,
			
			/// <summary>
			/// An Otherwise transition is defined so that
			/// if conditional transitions go un-traversed,
			/// we still have a way to get through certain 
			/// areas of the process.
			/// </summary>
			Otherwise
		}
		#endregion
		#endregion

		#region constant strings
		/// <summary>
		/// Shown beside the otherwise option when it may be chosen.
		/// </summary>
		private const string DEFAULT_OTHERWISE_MESSAGE =
			"This transition will be taken when all other conditional transitions fail.";
		/// <summary>
		/// Shown when another transition from the same activity is already the otherwise
		/// transition.
		/// </summary>
		private const string CANT_OTHERWISE_MESSAGE =
			"Only one transition from an activity may be the otherwise transition. " +
			"Change the type of that transition, or delete it, to set this transition " +
			"as the otherwise transition.";
		#endregion
	}
}
