/*
 * WinForms control that lists the separators of an ISeparatorProvider and lets the user add,
 * modify and remove custom ones through two editor dialogs. The owning view sets Model, calls
 * PopulateSeparatorList and then calls Initialize(IPlugInContext), which creates the dialogs once
 * so they can be reused; the button handlers depend on that order. Each successful change raises
 * ContentChanged and rebuilds the list from the model, reselecting the affected entry. Built-in
 * entries can only be viewed, because the modify and remove buttons follow the selected entry's
 * IsCustom flag.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Record;
using Elvizo.IXNEDEX.Common.Applications.Management.Properties;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Factory;
using CommonEditorDialogFactory = Elvizo.ESDCommonUI.CommonEditorDialogFactory;

namespace Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Separator
{
    public class SeparatorsListControl : UserControl
    {
        /// <summary>
        /// Must be set before PopulateSeparatorList runs or any button is used.
        /// </summary>
        private ISeparatorProvider model;
        private IPlugInContext context = null;
        private CommonEditorDialogFactory dialogFactory;
        /// <summary>
        /// Created once in CreateEditorDialogs and shown again for every add or modify; each dialog
        /// has its own configuration control.
        /// </summary>
        private ICommonEditorDialog separatorAddDialog = null;
        private ICommonEditorDialog separatorModifyDialog = null;
        SeparatorConfigurationControl configurationControl = null;
        SeparatorConfigurationControl modifyControl = null;

        /// <summary>
        /// Raised after a successful add, modify or remove, before the list is rebuilt.
        /// </summary>
        public event EventHandler ContentChanged;

        public ISeparatorProvider Model
        {
            get { return model; }
            set
            {
                model = value;
            }
        }

        /// <summary>
        /// Write-only. It is used only when Initialize receives no context, and it must be assigned
        /// before that call to be passed on.
        /// </summary>
        public CommonEditorDialogFactory DialogFactory
        {
            set
            {
                dialogFactory = value;
            }
        }

        /// <summary>
        /// The direct cast holds because the list is filled only from the model's separators; the
        /// value is null when nothing is selected.
        /// </summary>
        public Separator Selected
        {
            get
            {
                return (Separator)listBoxSeparators.SelectedItem;
            }
        }

        public SeparatorsListControl()
        {
            // Initialize must follow InitializeComponent, which creates the list box whose font it
            // sets.
            InitializeComponent();
            Initialize();

        }

        private void Initialize()
        {
            listBoxSeparators.Font = SeparatorConstants.UnicodeFont;
        }

        /// <summary>
        /// Clears the list and refills it from GetAllSeparators, which also sorts the model's list;
        /// any selection is lost.
        /// </summary>
        public void PopulateSeparatorList()
        {
            listBoxSeparators.Items.Clear();
            listBoxSeparators.Items.AddRange(model.GetAllSeparators());
        }

        #region Public Methods
        /// <summary>
        /// Without a context, builds one from a new view state, fixed connection strings and the
        /// assigned dialog factory. In both cases it then creates the editor dialogs.
        /// </summary>
        public void Initialize(IPlugInContext plugInContext)
        {
            if (plugInContext != null)
            {
                context = plugInContext;
            }
            else
            {
                IViewState viewState = new ViewStateImpl(false, true);
                IServerConnectionInfo serverConnectionInfo = new ServerConnectionInfoImpl("user", "server", "port");

                this.context = PlugInContextFactory.Create(null, serverConnectionInfo, viewState, this.dialogFactory, null);
            }

            CreateEditorDialogs();
        }
        #endregion Public Methods

        #region Private Methods
        private void CreateEditorDialogs()
        {
            // The dialog service comes from the context, so this can only run after context is
            // set.
            IDialog dialog = context.GetInterface<IDialog>();

            modifyControl = new SeparatorConfigurationControl();
            separatorModifyDialog = dialog.CreateEditorDialog(modifyControl, Resources.ModifySeparator,
                EditorButtons.OK | EditorButtons.Cancel | EditorButtons.Help, EditorButton.OK, EditorButton.Cancel);
            separatorModifyDialog.ButtonClicked += new CommonEditorEventHandler(dragModifyDialog_ButtonClicked);

            configurationControl = new SeparatorConfigurationControl();
            separatorAddDialog = dialog.CreateEditorDialog(configurationControl, Resources.AddSeparator,
                EditorButtons.OK | EditorButtons.Cancel | EditorButtons.Help, EditorButton.OK, EditorButton.Cancel);
            separatorAddDialog.ButtonClicked += new CommonEditorEventHandler(dragAddDialog_ButtonClicked);
        }
        #endregion Private Methods

        #region Event Handlers
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // Only a RecordModel allows multi-character separators.
            configurationControl.AllowMultiCharRecordSeparator = (model is RecordModel);
            configurationControl.PrepareToAdd();

            // Validation and saving happen in dragAddDialog_ButtonClicked; Close runs after
            // ShowDialog returns.
            separatorAddDialog.ShowDialog();

            configurationControl.Close();
        }

        private void buttonModify_Click(object sender, EventArgs e)
        {
            // Does nothing when nothing is selected; otherwise the dialog is prepared from the
            // selected entry.
            Separator separator = listBoxSeparators.SelectedItem as Separator;
            if (separator != null)
            {
                modifyControl.PrepareToModify(separator);

                separatorModifyDialog.ShowDialog();

                modifyControl.Close();
            }
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            Separator separator = listBoxSeparators.SelectedItem as Separator;
            // The list is refreshed only when the model reports that the removal succeeded.
            if ((separator != null) && model.RemoveSeparator(separator))
            {
                OnContentChanged();
                PopulateSeparatorList();
            }
        }

        private void listBoxSeparators_SelectedIndexChanged(object sender, EventArgs e)
        {
            Separator selected = listBoxSeparators.SelectedItem as Separator;

            // When the selection is cleared, both buttons keep their previous state.
            if (selected != null)
            {
                buttonRemove.Enabled = selected.IsCustom;
                buttonModify.Enabled = selected.IsCustom;
            }
        }

        #region Dialog Event Handlers
        /// <summary>
        /// Custom button click handler for the add separator.
        /// </summary>
        /// <param name="e">The e contains the editor event args.</param>
        private void dragAddDialog_ButtonClicked(object sender, CommonEditorEventArg e)
        {
            // Cancel and the other buttons fall through with no change.
            if (e.ButtonClicked == EditorResult.OK)
            {
                if (configurationControl.IsValid())
                {
                    Separator newSeparator = new Separator(configurationControl.Description, configurationControl.Separator);

                    if (model.AddSeparator(newSeparator))
                    {
                        OnContentChanged();
                        PopulateSeparatorList();
                        // The new object is now in the model's list, so it can be selected again
                        // by reference after the rebuild.
                        listBoxSeparators.SelectedItem = newSeparator;
                    }
                    else
                    {
                        // A false result from AddSeparator is treated as a duplicate: the event is
                        // marked cancelled and a message is shown.
                        e.Cancel = true;
                        Elvizo.IXNEDEX.CM.MessageBox.Show(Resources.DuplicateSeparatorMessage, Resources.DuplicateSeparator);
                    }
                }
                else
                {
                    e.Cancel = true;
                    Elvizo.IXNEDEX.CM.MessageBox.Show(Resources.InvalidSeparatorMessage, Resources.InvalidSeparator);
                }
            }
        }

        private void dragModifyDialog_ButtonClicked(object sender, CommonEditorEventArg e)
        {
            if (e.ButtonClicked == EditorResult.OK)
            {
                // Read before the rebuild so the same entry can be selected again afterwards.
                Separator originalSeparator = listBoxSeparators.SelectedItem as Separator;
                Separator newSeparator = new Separator(modifyControl.Description, modifyControl.Separator);

                // The model looks up its stored entry equal to this new one and copies only the
                // description. A false result leaves the list untouched and shows no message.
                if (model.UpdateSeparator(newSeparator))
                {
                    OnContentChanged();
                    PopulateSeparatorList();
                    listBoxSeparators.SelectedItem = originalSeparator;
                }
            }
        }
        #endregion Dialog Event Handlers
        #endregion Event Handlers

        #region Event Notification
        private void OnContentChanged()
        {
            // Does not raise the event when there are no subscribers.
            if (ContentChanged != null)
            {
                ContentChanged(this, EventArgs.Empty);
            }
        }
        #endregion Event Notification

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Unhooks the dialog handlers and disposes both configuration controls; after that the
            // designer-wired events are detached and the base dispose runs.
            if(separatorModifyDialog != null)
            {
                separatorModifyDialog.ButtonClicked -= new CommonEditorEventHandler(dragModifyDialog_ButtonClicked);
                separatorModifyDialog = null;
            }

            if(separatorAddDialog != null)
            {
                separatorAddDialog.ButtonClicked -= new CommonEditorEventHandler(dragAddDialog_ButtonClicked);
                separatorAddDialog = null;
            }

            if(modifyControl != null)
            {
                modifyControl.Dispose();
                modifyControl = null;
            }

            if (configurationControl != null)
            {
                configurationControl.Dispose();
                configurationControl = null;
            }

            listBoxSeparators.SelectedIndexChanged -= new System.EventHandler(this.listBoxSeparators_SelectedIndexChanged);
            buttonRemove.Click -= new System.EventHandler(this.buttonRemove_Click);
            buttonAdd.Click -= new System.EventHandler(this.buttonAdd_Click);
            buttonModify.Click -= new System.EventHandler(this.buttonModify_Click);

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SeparatorsListControl));
            this.listBoxSeparators = new System.Windows.Forms.ListBox();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonModify = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBoxSeparators
            // 
            resources.ApplyResources(this.listBoxSeparators, "listBoxSeparators");
            this.listBoxSeparators.FormattingEnabled = true;
            this.listBoxSeparators.Name = "listBoxSeparators";
            this.tableLayoutPanel1.SetRowSpan(this.listBoxSeparators, 4);
            this.listBoxSeparators.SelectedIndexChanged += new System.EventHandler(this.listBoxSeparators_SelectedIndexChanged);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.MaximumSize = new System.Drawing.Size(120, 23);
            this.buttonRemove.MinimumSize = new System.Drawing.Size(76, 23);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.MaximumSize = new System.Drawing.Size(120, 23);
            this.buttonAdd.MinimumSize = new System.Drawing.Size(76, 23);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonModify
            // 
            resources.ApplyResources(this.buttonModify, "buttonModify");
            this.buttonModify.MaximumSize = new System.Drawing.Size(120, 23);
            this.buttonModify.MinimumSize = new System.Drawing.Size(76, 23);
            this.buttonModify.Name = "buttonModify";
            this.buttonModify.UseVisualStyleBackColor = true;
            this.buttonModify.Click += new System.EventHandler(this.buttonModify_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.listBoxSeparators, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonRemove, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.buttonModify, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonAdd, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // SeparatorsListControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MinimumSize = new System.Drawing.Size(350, 270);
            this.Name = "SeparatorsListControl";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ListBox listBoxSeparators;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Button buttonAdd;
        private Button buttonModify;
        private TableLayoutPanel tableLayoutPanel1;
    }
}
