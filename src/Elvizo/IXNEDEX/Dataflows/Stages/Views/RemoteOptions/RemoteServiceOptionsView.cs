/*
 * Shows the servers of a RemoteServiceOptionsModel as a pick list of server ids and writes the
 * chosen server back to the model. LoadFromModel keeps the model and fills the list. StoreToModel
 * turns the selected id back into a server through the model's Servers. Until LoadFromModel has
 * been given a model, StoreToModel changes nothing.
 */
using System.Windows.Forms;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Dataflows.Stages.Views.RemoteOptions
{
    /// <summary>
    /// A list of the servers that can run the stage, to choose one.
    /// </summary>
    public class RemoteServiceOptionsView
    {
        private readonly Panel panel = new Panel();
        private readonly ComboBox serverCombo = new ComboBox();
        private RemoteServiceOptionsModel model;

        public RemoteServiceOptionsView()
        {
            Label label = new Label { Text = "Server:", AutoSize = true, Left = 8, Top = 11 };
            // DropDownList lets the user pick only an id that is in the list, so StoreToModel can
            // always look the selected id up in Servers.
            serverCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            serverCombo.SetBounds(80, 8, 240, 21);
            serverCombo.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            panel.Controls.Add(label);
            panel.Controls.Add(serverCombo);
            panel.Dock = DockStyle.Fill;
        }

        public Control Control
        {
            get { return panel; }
        }

        public void LoadFromModel(RemoteServiceOptionsModel remoteModel)
        {
            model = remoteModel;
            serverCombo.Items.Clear();
            if (model == null)
            {
                return;
            }

            // The list holds only the ids, so the model's Servers stays the one source of the
            // server objects.
            foreach (serverStageDefaults server in model.Servers)
            {
                serverCombo.Items.Add(server.serverId);
            }

            if (model.RemoteServer != null)
            {
                // If the current server's id is not among the listed ids, the list is left with no
                // selection.
                serverCombo.SelectedItem = model.RemoteServer.serverId;
            }
        }

        public void StoreToModel()
        {
            // With nothing selected, the model's RemoteServer keeps its previous value rather than
            // being cleared.
            if (model != null && serverCombo.SelectedItem != null)
            {
                model.RemoteServer = model.Servers.GetByServerId((string)serverCombo.SelectedItem);
            }
        }
    }
}
