/*
 * Tests the main window shell in two ways: some take the MainForm and other objects from the
 * Spring context in App.config, and others build one by hand through Shell with their own
 * mediator, pane and server map. The tests drive the shell through menu tool clicks and events
 * fired on its mediator, then check its menus, panes, status bar and disposal. They share the
 * ServiceFacade.Instance sign-in, saved settings and the application's open forms, so the assembly
 * attribute turns off parallel test runs.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using Elvizo.IXNEDEX.ApplicationShell;
using Elvizo.IXNEDEX.ApplicationShell.Docking;
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell.Tools;
using Elvizo.IXNEDEX.ApplicationShell.WindowManagement;
using Elvizo.IXNEDEX.Common.Applications.Analysis;
using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Spring.Context;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elvizo.IXNEDEX.Tests
{
    /// <summary>The main window as the configuration builds it.</summary>
    public class ShellTests
    {
        /// <summary>
        /// Fixed server map with one available server and one unavailable one, so the shell has a
        /// down server to report. Each read of RemoteServers builds a new array.
        /// </summary>
        private class DownServers : IRemoteServersInfoMap
        {
            public IList<RemoteServerDescriptor> RemoteServers
            {
                get { return new[] { new RemoteServerDescriptor { Name = "east", IsAvailable = true }, new RemoteServerDescriptor { Name = "west", IsAvailable = false } }; }
            }
        }

        /// <summary>A shell wired as App.config wires MainForm, with its own mediator and panes.</summary>
        private static MainWindowShellForm Shell(EventMediator mediator, IDockPane pane, IRemoteServersInfoMap servers)
        {
            // Signs in on the shared ServiceFacade before the form is built, as the configured
            // tests do, so the shell is initialized against a signed-in connection.
            ServiceFacade.Instance.SignIn("localhost", "8080", "admin", "ixnedex", false);
            // The button is built on the pane's key and shares the shell's mediator, so clicking
            // the main menu's only tool acts on that pane.
            var button = new DockWindowButton(pane.Key, new NullToolResponder(), "ViewPane", "Pane") { EventMediator = mediator };
            var shell = new MainWindowShellForm
            {
                ApplicationName = "Test shell",
                MdiApplication = true,
                EventMediator = mediator,
                WindowManager = new DefaultWindowManager { EventMediator = mediator },
                MainMenu = new ApplicationShell.Tools.MainMenu(new ITool[] { button }),
                Toolbar = new Toolbar(new ITool[0]),
                DockPanes = new[] { pane },
                RemoteServersInfoMap = servers
            };
            // Initialize runs only after every property is set by the initializer above.
            shell.Initialize();
            return shell;
        }

        [Fact]
        public void TheConfiguredMainFormHasItsMenusToolsAndPanes()
        {
            ServiceFacade.Instance.SignIn("localhost", "8080", "admin", "ixnedex", false);
            // The spring/context section of App.config supplies MainForm and the other objects
            // these tests fetch by name.
            var context = (IApplicationContext)ConfigurationManager.GetSection("spring/context");

            var shell = (MainWindowShellForm)context.GetObject("MainForm");

            // Mono's MDI client sets the title again through the form's Text override, which
            // repeats the name ("Elvizo IXNEDEX - Elvizo IXNEDEX"); .NET shows the name alone.
            Assert.StartsWith("Elvizo IXNEDEX", shell.Text);
            Assert.True(shell.IsMdiContainer);
            Assert.Equal(new[] { "FileMenu", "ViewMenu", "AnalysisMenu", "ToolsMenu" }, shell.MainMenu.Tools.Select(t => t.Key));
            // The first main menu tool is the file menu, a popup whose own tools are listed in
            // order.
            Assert.Equal(new[] { "NewProcessFlow", "NewDataflow", "OpenFlow", "SaveFlow", "CloseFlow", "ValidateFlow", "RunFlow", "InspectFlow", "TypeConversion", "FlowProperties", "ExportFlow", "ImportFlow", "Notifications", "Exit" }, ((IPopupTool)shell.MainMenu.Tools[0]).Tools.Cast<ITool>().Select(t => t.Key));
            Assert.Equal(new[] { "ViewAnalysis" }, shell.Toolbar.Tools.Select(t => t.Key));
            Assert.Equal(AnalysisPane.ANALYSIS_PANE_KEY, shell.FindDockPaneByKey(AnalysisPane.ANALYSIS_PANE_KEY).Key);
            Assert.Equal("ToolboxDockPane", shell.FindDockPaneByKey("ToolboxDockPane").Key);
            Assert.IsType<Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Validation.ValidationResultsViewer>(shell.FindDockPaneByKey("ValidationDockPane").Control);
            // The status bar names the user signed in above.
            Assert.Contains(shell.Controls.OfType<Elvizo.IXNEDEX.Controls.StatusBar>().Single().Items.Cast<ToolStripItem>(), i => i.Text == "User: admin");
        }

        [Fact]
        public void ThePlugInAndAnalysisToolsOfTheViewArchivesJoinTheirMenusOnceTheMainWindowHasLoaded()
        {
            ServiceFacade.Instance.SignIn("localhost", "8080", "admin", "ixnedex", false);
            var context = (IApplicationContext)ConfigurationManager.GetSection("spring/context");
            // Before the load event the tools menu holds only its two configured tools.
            var toolsMenu = (IPopupTool)context.GetObject("ToolsMenu");
            Assert.Equal(new[] { "Options", "HelpOptions" }, toolsMenu.Tools.Cast<ITool>().Select(t => t.Key));

            ((IEventMediator)context.GetObject("EventMediator")).FireEvent(new MainFormLoadEvent());

            // Firing MainFormLoadEvent on the configured mediator appends four view tools after
            // the configured ones, in this order, so index 3 is FieldDelimiterView.
            Assert.Equal(new[] { "Options", "HelpOptions", "DBConnectionManagerView", "FieldDelimiterView", "LineSeparatorView", "TextQualifierView" }, toolsMenu.Tools.Cast<ITool>().Select(t => t.Key));
            Assert.Equal("Field Delimiters", toolsMenu.Tools.Cast<ITool>().ElementAt(3).Caption);
            Assert.True(context.ContainsObjectDefinition("FieldDelimiterModel"));
            Assert.Equal(new[] { "Job History", "Process Flow History" }, ((IPopupTool)context.GetObject("AnalysisMenu")).Tools.Cast<ITool>().Select(t => t.Caption));

            // Field Delimiters opens its tool on the model and view the container wraps, closed with OK.
            string[] listed = null;
            // OnClick is expected to block while its dialog is open, so this WinForms timer, which
            // ticks on the message loop the dialog runs, finds the dialog, reads its list and
            // clicks OK to let OnClick return. It stops on the first tick that finds the dialog,
            // so it never acts twice.
            var answer = new Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.OfType<Elvizo.ESDCommonUI.CommonEditorDialog>().FirstOrDefault();
                if (dialog == null) return;
                answer.Stop();
                listed = ((ListBox)dialog.Controls.Find("listBoxSeparators", true).Single()).Items.Cast<object>().Select(i => i.ToString()).ToArray();
                ((System.Windows.Forms.Button)dialog.Controls.Find("OK", true).Single()).PerformClick();
            };
            answer.Start();
            toolsMenu.Tools.Cast<ITool>().ElementAt(3).OnClick(null);
            // listed stays null if the dialog never appeared, and then this assertion fails.
            Assert.NotEmpty(listed);
        }

        [Fact]
        public void ADockPaneShownFromTheViewMenuIsShownAgainAfterARestart()
        {
            // Saving false under the pane's visibility key makes the first shell start with the
            // pane hidden.
            Settings.SaveSetting("DockPaneAnalysisDockPaneDockPaneVisible", false);
            var first = Shell(new EventMediator(), new AnalysisPane(), new RemoteServersInfoMap());
            Assert.False(first.FindDockPaneByKey(AnalysisPane.ANALYSIS_PANE_KEY).Visible);

            // Clicking the ViewPane button shows the pane; the second shell, built from new
            // objects, can only see it shown through the saved setting.
            first.MainMenu.Tools[0].OnClick(first);
            first.Dispose();

            var second = Shell(new EventMediator(), new AnalysisPane(), new RemoteServersInfoMap());
            Assert.True(second.FindDockPaneByKey(AnalysisPane.ANALYSIS_PANE_KEY).Visible);
            second.Dispose();
        }

        [Fact]
        public void AVetoedExitKeepsTheWindowOpen()
        {
            var mediator = new EventMediator();
            var shell = Shell(mediator, new AnalysisPane(), new RemoteServersInfoMap());
            bool veto = true;
            // The handler reads veto each time it runs, so changing veto later changes the answer
            // to the next exit request without subscribing again.
            mediator.Subscribe(typeof(ApplicationExitEvent), e => ((ApplicationExitEvent)e).Cancel = veto);
            // Showing the form and pumping messages lets it finish loading before any exit request
            // arrives.
            shell.Show();
            Application.DoEvents();

            // With veto true the request is cancelled and the form stays alive.
            mediator.FireEvent(new RequestExitEvent());
            Assert.False(shell.IsDisposed);

            veto = false;
            // With veto false the same request closes and disposes the form.
            mediator.FireEvent(new RequestExitEvent());
            Assert.True(shell.IsDisposed);
        }

        [Fact]
        public void TheRemoteServerPanelWarnsOfAServerThatIsDown()
        {
            var mediator = new EventMediator();
            var shell = Shell(mediator, new AnalysisPane(), new DownServers());

            // The refresh makes the shell read its server map, which holds one unavailable server.
            mediator.FireEvent(new RefreshEvent());

            // The second status bar item is the remote server panel, which must be shown and carry
            // the warning.
            ToolStripItem panel = shell.Controls.OfType<Elvizo.IXNEDEX.Controls.StatusBar>().Single().Items[1];
            Assert.True(panel.Available);
            Assert.Equal("Some remote servers are not available.", panel.ToolTipText);
            shell.Dispose();
        }
    }
}
