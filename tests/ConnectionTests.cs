/*
 * Drives the database connections page's model and dialog against a running server and the local
 * PostgreSQL. Each test signs in, initialises a new model with a plug-in context, and works on
 * connections under one fixed name; Dispose deletes that connection if a test left it on the
 * server. The first test creates, selects, tests, breaks the password, tests again and deletes,
 * all through the model. The second shows the dialog, types the taken name in upper case, and
 * answers the error box from a timer so the click can return.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Common.Applications.Management.DBConnectionManager;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Factory;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Xunit;

namespace Elvizo.IXNEDEX.Tests
{
    /// <summary>The database connections page against the local PostgreSQL.</summary>
    public class ConnectionTests : IDisposable
    {
        /// <summary>
        /// The one connection name every test uses, which is also the name Dispose looks for when
        /// it clears up.
        /// </summary>
        private const string Name = "ConnectionTests";

        /// <summary>
        /// xUnit constructs the class once per fact, so each test gets its own model.
        /// </summary>
        private readonly DBConnectionManager model = new DBConnectionManager();

        /// <summary>The page's model, initialised as the plug-in menu initialises it.</summary>
        public ConnectionTests()
        {
            // Signing in comes before Initialize so the model starts on a signed-in ServiceFacade
            // session.
            ServiceFacade.Instance.SignIn("localhost", "8080", "admin", "ixnedex", false);
            model.Initialize(PlugInContextFactory.Create(null, new ServerConnectionInfoImpl("admin", "localhost", "8080"), new ViewStateImpl(false, true), new CommonEditorDialogFactory(null), new EventMediator()));
        }

        public void Dispose()
        {
            // Deletes only when a connection of the name exists, since the first test deletes its
            // own and the second leaves one behind.
            if (ServiceFacade.Instance.DataSourceService.GetConnectionByName(Name) != null)
            {
                ServiceFacade.Instance.DataSourceService.DeleteConnection(Name);
            }
        }

        private void Select(string name)
        {
            // Reloads first so Connections reflects the server after a create or update; FindIndex
            // yields -1 when no connection has the name.
            model.LoadData();
            model.SetSelectedConnection(model.Connections.FindIndex(c => c.Name == name));
        }

        private static void Set(DataSourceConnection connection, string option, string value)
        {
            // Removes any entry of the option before adding, so setting the password a second time
            // leaves one password entry, not two.
            connection.Options.RemoveAll(o => o.name == option);
            connection.Options.Add(new DefinitionProperty { name = option, value = value });
        }

        [Fact]
        public void AConnectionIsCreatedTestedEditedAndDeleted()
        {
            DataSourceConnection connection = model.GetNewConnection();
            connection.Name = Name;
            connection.DataSourceDriver = model.AvailableDatabases.Single(d => d.Name == "PostgreSQL");
            // Each item is option and value joined by a colon; no value holds a colon, so the part
            // at index 1 is the whole value.
            foreach (var option in new[] { "username:ixnedex", "password:ixnedex", "host:localhost", "port:5432", "database:ixnedex" })
            {
                Set(connection, option.Split(':')[0], option.Split(':')[1]);
            }
            model.CreateConnection(connection);

            // Selecting by name from freshly loaded data proves the created connection was stored
            // on the server.
            Select(Name);
            Assert.Equal(Name, model.SelectedConnectionName);
            // With the right credentials the test must raise nothing.
            model.TestConnection();

            // Changes the selected connection in place and saves it; selecting again afterwards
            // reads back the stored copy, so the next test uses what was saved.
            Set(model.SelectedConnection, "password", "wrong");
            model.UpdateConnection(model.SelectedConnection);
            Select(Name);
            // The failure's message must carry PostgreSQL's authentication error text.
            Exception failure = Assert.ThrowsAny<Exception>(() => model.TestConnection());
            Assert.Contains("password authentication failed", failure.Message);

            // Deletes the selected connection; the reload confirms it is gone on the server, which
            // also leaves Dispose nothing to do.
            model.DeleteConnection();
            model.LoadData();
            Assert.DoesNotContain(model.Connections, c => c.Name == Name);
        }

        [Fact]
        public void TheDialogRefusesANameInUseInAnyCase()
        {
            // Stores a connection of the name straight through the model, with the first driver
            // and no options, so the dialog meets a name already taken.
            model.CreateConnection(new DataSourceConnection { Name = Name, DataSourceDriver = model.AvailableDatabases[0], Options = new DefinitionPropertyCollection() });
            model.LoadData();
            string shown = null;
            // The dialog's error box blocks PerformClick; this Windows Forms timer ticks from that
            // box's message loop, reads its text and closes it so the click returns.
            var closer = new Timer { Interval = 100 };
            closer.Tick += (s, e) =>
            {
                // The box is found by its Error caption and its text read from the control named
                // message.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Error");
                if (box != null)
                {
                    shown = box.Controls.Find("message", true).Single().Text;
                    box.Close();
                }
            };

            using (var dialog = new DBConnectionManagerDialog(model))
            {
                dialog.Show();
                // Upper case shows the name check ignores case.
                dialog.Controls.Find("NameBox", true).Single().Text = Name.ToUpperInvariant();
                ((ComboBox)dialog.Controls.Find("DatabaseCombo", true).Single()).SelectedIndex = 1;
                // Started just before the click, so it is ticking when the error box opens.
                closer.Start();
                ((Button)dialog.Controls.Find("OkButton", true).Single()).PerformClick();
                closer.Stop();

                Assert.Equal("A connection with this name already exists.", shown);
                // The refused dialog must not have closed with OK.
                Assert.NotEqual(DialogResult.OK, dialog.DialogResult);
            }
            model.LoadData();
            // Exactly one connection matches the name in any case, so the dialog created nothing.
            Assert.Single(model.Connections, c => string.Equals(c.Name, Name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
