/*
 * Handles user events for the settings control and defines overridable hooks whose base versions
 * do nothing or return null. Subclasses supply the browser and create-table dialogs, the model
 * updates and the viewer refresh. Nearly every handler ends in OnContentChanged, which stays
 * silent while loading is set. The field grid has three rules: the read-only flag blocks editing,
 * a stage field name may not repeat, and rows typed as unsupported are greyed out and refuse
 * updates. Tab indices 0, 1 and 2 are the General, Sort and Runtime tabs added in the designer.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Shared;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;
using Elvizo.ESDCommonUI;

namespace Elvizo.IXNEDEX.Controls.Database
{
    public partial class DatabaseSettingsControl : UserControl
    {
        /// <summary>
        /// Opens the table/view browser 
        /// </summary>
        /// <returns> The chosen item; null if no item is selected</returns>
        protected virtual Browser.DataBaseBrowserResult OpenDatabaseBrowser()
        {
            // The base version offers no browser and returns null, so the table box's editor
            // button changes nothing until a subclass overrides this.
            return null;
        }
        
        /// <summary>
        /// Opens the dialog for creating a table
        /// </summary>
        /// <returns> The created table; null if no table is created</returns>
        protected virtual Browser.DataBaseBrowserResult OpenCreateTableDialog()
        {
            // Returns null in the base class, so the create-table button leaves the table box as
            // it is unless a subclass supplies a dialog.
            return null;
        }
        
        /// <summary>
        /// Hides/shows controls pertaining to the where clause given the boolean value isVisible       
        /// </summary>
        /// <param name="isVisible"> Boolean value indicating whether the where clause controls should be displayed or not.</param>
        protected void SetWhereClauseVisible(bool isVisible)
        {
            // The where-clause controls and the create-table button always take opposite states,
            // so the General tab shows one or the other but never both.
            RunWhereButton.Visible = isVisible;
            WhereBox.Visible = isVisible;
            label3.Visible = isVisible;
            CreateTableButton.Visible = !isVisible;
        }

        protected void AddFieldsToAutoCompleteList(StringCollection keywords)
        {
            // The SQL editor's field list is replaced wholesale by these keywords rather than
            // merged with earlier ones.
            WhereBox.InputFields = keywords;
        }

        protected virtual bool OnIncludeCheckBoxesChanged(bool newValue)
        {
            // The base hook takes no action and reports false, so any reaction to the include
            // check boxes has to come from an override.
            return false;
        }

        /// <summary>
        /// Enables or disables the Sort tab. 
        /// </summary>
        /// <param name="isVisible">Boolean value indicating whether the Sort tab should be enabled or not</param>
        protected virtual void SetSortTabVisible(bool isVisible)
        {
            // The Sort tab is only enabled or disabled here and stays in the tab strip; index 1 is
            // the second tab added by the designer.
            tabControl1.Tabs[1].Enabled = isVisible;
        }

        protected virtual void SetReadOnly()
        {
            // Every editable input follows readOnly. The field grid is left out because its
            // BeforeEnterEditMode handler reads readOnly directly at each edit attempt.
            ConnectionCombo.Enabled = !readOnly;
            TableBox.Enabled = !readOnly;
            WhereBox.Enabled = !readOnly;
            ManageConnectionButton.Enabled = !readOnly;
            RunWhereButton.Enabled = !readOnly;
            SortControl.ReadOnly = readOnly;
            SourceControl.ReadOnly = readOnly;
            SinkControl.ReadOnly = readOnly;
        }

        /// <summary>
        /// Updates the underlying data model.
        /// </summary>
        protected virtual void UpdateModel()
        {
        }

        /// <summary>
        /// Updates the underlying data model for a preview.
        /// </summary>
        /// <param name="fieldsAreAlreadyDefined"> Boolean value indicating whether the field table already holds fields.</param>
        protected virtual void UpdateModelForPreview(bool fieldsAreAlreadyDefined)
        {
        }

        /// <summary>
        /// Updates values of the file preview viewer
        /// </summary>
        protected virtual void RefreshViewer()
        {
        }        

        /// <summary>
        /// Called before OnContentChanged whenever the SQL editor reports a change, so an override
        /// sees the new text before listeners are told.
        /// </summary>
        protected virtual void OnWhereClauseChanged()
        {
        }        

        /// <summary>
        /// Enables or disables the Runtime tab.
        /// </summary>
        /// <param name="isVisible">Boolean value indicating whether the runtime tab should be enabled or not.</param>
        protected void SetRuntimeTabVisible(bool isVisible)
        {
            // The Runtime tab is disabled rather than removed, so it keeps its place in the strip.
            tabControl1.Tabs[2].Enabled = isVisible;
        }

        private void RunWhereButton_Click(object sender, EventArgs e)
        {
            // The model is updated before the viewer is refreshed, so an overriding refresh sees
            // the new model. The flag tells the update whether the field table already holds rows,
            // for example true once fields have been loaded.
            UpdateModelForPreview(FieldTable.Rows.Count > 0);
            RefreshViewer();
        }

        private void ManageConnectionButton_Click(object sender, EventArgs e)
        {
            // The click is re-raised to the host, which decides how connections are managed. With
            // no subscriber the click has no effect.
            if (ManageConnectionButtonClick != null)
            {
                ManageConnectionButtonClick(this, EventArgs.Empty);
            }
        }

        private void TableBox_EditorButtonClick(object sender, EditorButtonEventArgs e)
        {
            // A null result, whether from a cancelled dialog or the base hook, leaves the table
            // text as it is and raises no change.
            Browser.DataBaseBrowserResult result = OpenDatabaseBrowser();
            if (result != null)
            {
                SelectedItem = result.path;
                OnContentChanged();
            }
        }

        private void CreateTable_Click(object sender, EventArgs e)
        {
            // This follows the same path as the browser button: only a non-null result replaces
            // the table name and raises a content change.
            Browser.DataBaseBrowserResult result = OpenCreateTableDialog();
            if (result != null)
            {
                SelectedItem = result.path;
                OnContentChanged();
            }
        }

        protected virtual void ConnectionCombo_ValueChanged(object sender, EventArgs e)
        {
            // SelectedRow is null when nothing in the list is selected. The handler then returns
            // early and also skips the where box refresh at the end.
            UltraGridRow selectedRow = ConnectionCombo.SelectedRow;
            if (selectedRow == null)
            {
                return;
            }

            object selectedItem = selectedRow.ListObject;
            // Only string list items count as connection names. Any other list object skips the
            // name update and the notification but still reaches the where box refresh.
            if (selectedItem is String)
            {
                // The hook runs before selectedConnectionName is assigned, so inside an override
                // the field still holds the previous connection.
                OnConnectionComboValueChanged(selectedItem.ToString());
                selectedConnectionName = selectedItem.ToString();
                // During loading a programmatic selection keeps the current preview and raises
                // nothing. Only changes made outside loading clear the preview and mark the
                // content as changed.
                if (!loading)
                {
                    Previewer.DataSource = null;
                    OnContentChanged();
                }
            }

            // Must refresh where box, since combo gets focus automatically and editing the text occurs before repaint gets called
            WhereBox.Refresh();
        }

        protected virtual void OnConnectionComboValueChanged(string connectName)
        {
        }

        /// <summary>
        /// The subclass hook runs first so it can react to the new where clause before
        /// ContentChanged subscribers read the control.
        /// </summary>
        private void WhereBox_TextChanged(object sender, EventArgs e)
        {
            OnWhereClauseChanged();
            OnContentChanged();
        }

        private void FieldGrid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // Cancelled edits and forced exits skip both the duplicate check and the change
            // notification, as does a null cell text.
            String value = FieldGrid.ActiveCell.Text;
            if ((value != null) && (!e.CancellingEditOperation) && (!e.ForceExit))
            {
                // The columns are matched by header caption, so only the stage-fields column must
                // hold unique values. For example, typing ID into a second row when another row
                // already holds ID shows the error, reverts the cell and raises no ContentChanged.
                if ((FieldGrid.ActiveCell.Column.Header.Caption.Equals(FieldsColumn.STAGE_FIELDS)) &&
                    ActiveCellValueExistsInOtherCells())
                {
                    ShowError(String.Format(Properties.Resources.InvalidStageFieldMsg, value), Properties.Resources.InvalidStageFieldTitle);
                    FieldGrid.ActiveCell.CancelUpdate();
                    return;
                }
                OnContentChanged();
            }
        }
                
        private void SortControl_ContentChanged(object sender, EventArgs e)
        {
            OnContentChanged();
        }

        private void SinkControl_ContentChanged(object sender, EventArgs e)
        {
            OnContentChanged();
        }

        private void FieldGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {            
            // The grid's bound DataTable must have columns named exactly as the FieldsColumn keys.
            // The first four keys are localized resource texts, so the table's column names must
            // use the same texts.
            FieldGrid.DisplayLayout.Bands[0].Columns[FieldsColumn.INCLUDE].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox;
            FieldGrid.DisplayLayout.Bands[0].Columns[FieldsColumn.STAGE_FIELDS].Width = 200;
            FieldGrid.DisplayLayout.Bands[0].Columns[FieldsColumn.DATABASE_FIELDS].Width = 200;
            FieldGrid.DisplayLayout.Bands[0].Columns[FieldsColumn.DATABASE_FIELDS].TabStop = false;
            // The primary-key, supported and width columns stay in the data but are hidden and
            // skipped by tabbing.
            FieldGrid.DisplayLayout.Bands[0].Columns[FieldsColumn.PRIMARY_KEY].Hidden = true;
            FieldGrid.DisplayLayout.Bands[0].Columns[FieldsColumn.PRIMARY_KEY].TabStop = false;
            FieldGrid.DisplayLayout.Bands[0].Columns[FieldsColumn.SUPPORTED].Hidden = true;
            FieldGrid.DisplayLayout.Bands[0].Columns[FieldsColumn.SUPPORTED].TabStop = false;
            FieldGrid.DisplayLayout.Bands[0].Columns[FieldsColumn.WIDTH].Hidden = true;
            FieldGrid.DisplayLayout.Bands[0].Columns[FieldsColumn.WIDTH].TabStop = false;

            // supportedTypes is read only when the layout is initialized, so it must be assigned
            // before the grid is bound. When it is null the type column is hidden rather than left
            // as free text.
            if (supportedTypes != null)
            {
                FieldGrid.DisplayLayout.Bands[0].Columns[FieldsColumn.TYPE].Width = 75;
                FieldGrid.DisplayLayout.Bands[0].Columns[FieldsColumn.TYPE].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
                // Each supported type string becomes a drop-down item. The DropDownList style then
                // limits the type cell to exactly these strings.
                Infragistics.Win.ValueList valueList = new Infragistics.Win.ValueList();
                foreach (string type in supportedTypes)
                {
                    valueList.ValueListItems.Add(type);
                }

                FieldGrid.DisplayLayout.Bands[0].Columns[FieldsColumn.TYPE].ValueList = valueList;
            }
            else
            {
                FieldGrid.DisplayLayout.Bands[0].Columns[FieldsColumn.TYPE].Hidden = true;
                FieldGrid.DisplayLayout.Bands[0].Columns[FieldsColumn.TYPE].TabStop = false;
            }
        }

        private void FieldGrid_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            // Cancelling every edit attempt while read-only is what locks the grid, since
            // SetReadOnly leaves the grid enabled.
            e.Cancel = readOnly;
        }

        private void FieldGrid_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            // The comparison is an exact, case-sensitive string match against UNSUPPORTED_TYPE. A
            // row whose type is null or differs in case stays active.
            if ((e.Row.Cells[FieldsColumn.TYPE].Value as string) == UNSUPPORTED_TYPE)
            {
                e.Row.Appearance.ForeColor = SystemColors.GrayText;
                e.Row.Activation = Activation.Disabled;
            }
        }

        private void FieldGrid_BeforeCellUpdate(object sender, Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventArgs e)
        {
            // Each step from cell to row to cells is checked in turn, and any missing link lets
            // the update go ahead uncancelled.
            UltraGridCell cell = e.Cell;
            if (cell == null) return;

            UltraGridRow row = cell.Row;
            if (row == null) return;

            CellsCollection cells = row.Cells;
            if (cells == null) return;
            
            //Check if type is unsupported and if so cancel the operation.
            if (cells.Contains(FieldsColumn.TYPE) && (row.Cells[FieldsColumn.TYPE].Value as string) == UNSUPPORTED_TYPE)
            {
                // Any cell update in an unsupported row is rejected, on top of the disabled
                // activation set in InitializeRow.
                e.Cancel = true;
            }
        }

        private void FieldGrid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            OnContentChanged();
        }

        /// <summary>
        /// This marker is compared in both InitializeRow and BeforeCellUpdate, so the field data
        /// must carry this exact text for a row to be locked.
        /// </summary>
        public const string UNSUPPORTED_TYPE = "unsupported";

        private void noResultsCheckbox_CheckedChanged(object sender, EventArgs e)
        {            
            OnContentChanged();
        }

        private void ConnectionCombo_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Column headers are hidden so the drop-down shows only the connection entries.
            e.Layout.Bands[0].ColHeadersVisible = false;            
        }

        private void ConnectionCombo_Resize(object sender, EventArgs e)
        {
            // The default column width follows every resize so the list columns match the combo's
            // width. LoadConnectionCombo applies the same value at load.
            ConnectionCombo.DisplayLayout.Override.DefaultColWidth = ConnectionCombo.Width;
        }

        private void TabControl_SelectedTabChanging(object sender, SelectedTabChangingEventArgs e)
        {
            // The event args are passed on unchanged, so a subscriber that cancels them stops the
            // tab switch.
            if (tabSelectionChangingHandler != null)
            {
                this.tabSelectionChangingHandler(sender, e);
            }
        }
    }
}
