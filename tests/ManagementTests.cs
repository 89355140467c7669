/*
 * Tests the common editor dialog, the application options controls, and the field-delimiter
 * (separator) model and controls. The dialog tests go through Show, which opens a real modal
 * dialog and drives it from its Shown handler, so each of those tests blocks until the handler
 * clicks a button. The delimiter and options tests write through one model or set of controls and
 * read back through fresh instances, so they check what was stored rather than the first objects'
 * state. Separator codes are written in hex with four digits per character, so 002C0020 is a comma
 * followed by a space.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Delimiter;
using Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Separator;
using Elvizo.IXNEDEX.Common.Applications.Management.Options;
using Elvizo.IXNEDEX.Managers.Help;
using Elvizo.IXNEDEX.SAL;
using Xunit;

namespace Elvizo.IXNEDEX.Tests
{
    /// <summary>The editor dialog, and the options and file configuration pages.</summary>
    public class ManagementTests
    {
        /// <summary>
        /// A content type of its own: the size test expects bounds saved while one SizedContent was
        /// shown to come back for a new SizedContent, and not for a Panel.
        /// </summary>
        private class SizedContent : UserControl
        {
        }

        /// <summary>Shows a dialog, lets the action act on it once shown, then clicks the button with the text.</summary>
        private static CommonEditorDialog Show(Control content, Action<CommonEditorDialog> action, string button)
        {
            // ShowDialog blocks until the dialog closes, so all work on the shown dialog has to
            // happen in the Shown handler; First throws when no button carries the given text.
            var dialog = new CommonEditorDialogFactory(new HelpManager()).CreateCommonEditorDialog(content, "Test", EditorButtons.OKCancel);
            dialog.Shown += (s, e) =>
            {
                action(dialog);
                // Lets the messages queued by the action, such as a move or resize, be handled
                // before the click ends the dialog.
                Application.DoEvents();
                Descendants(dialog).OfType<System.Windows.Forms.Button>().First(b => b.Text == button).PerformClick();
            };
            dialog.ShowDialog();
            // Returned after it has closed, so the caller can still read Result and DialogResult.
            return dialog;
        }

        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
        {
            // Depth-first over all levels, each control before its own children, so buttons are
            // found however deeply they are nested.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        [Fact]
        public void TheEditorDialogGivesItsResultAndRemembersSizeAndPlacePerContent()
        {
            // Clears stored preferences first, so bounds left behind by an earlier run cannot be
            // what the second dialog opens with.
            new PreferencesRepository().ClearAll();
            // OnResizeEnd is protected, and setting Bounds from code does not raise ResizeEnd,
            // which Windows Forms raises only when the user ends a move or resize; the test calls
            // it itself so that the dialog remembers its bounds.
            var resizeEnd = typeof(Form).GetMethod("OnResizeEnd", BindingFlags.NonPublic | BindingFlags.Instance);
            CommonEditorDialog first = Show(new SizedContent(), d =>
            {
                d.Bounds = new Rectangle(130, 90, 520, 410);
                resizeEnd.Invoke(d, new object[] { EventArgs.Empty });
            }, "OK");
            Assert.Equal(EditorResult.OK, first.Result);
            Assert.Equal(DialogResult.OK, first.DialogResult);

            Rectangle again = Rectangle.Empty;
            CommonEditorDialog second = Show(new SizedContent(), d => again = d.Bounds, "Cancel");
            Assert.Equal(EditorResult.Cancel, second.Result);
            // The second dialog, with the same content type, opens at the 130,90 520x410 bounds
            // saved by the first, even though it is then closed with Cancel.
            Assert.Equal(new Rectangle(130, 90, 520, 410), again);

            Rectangle other = Rectangle.Empty;
            Show(new Panel(), d => other = d.Bounds, "OK");
            // A Panel does not get the size saved for SizedContent.
            Assert.NotEqual(again.Size, other.Size);
        }

        [Fact]
        public void TheEditorDialogMakesTheButtonsItIsAskedForAndEnablesOKPastAnUntaggedCheckBox()
        {
            var helped = new CommonEditorDialog(new SizedContent(), "Test", EditorButtons.OKCancel | EditorButtons.Help);
            // Buttons are named after their EditorButtons flags and come in the order OK, Cancel,
            // Help.
            Assert.Equal(new[] { "OK", "Cancel", "Help" }, Descendants(helped).OfType<System.Windows.Forms.Button>().Select(b => b.Name));
            // An added check box with no Tag does not stop EnableButton from disabling OK.
            helped.AddCheckBox(new CheckBox(), 0);
            helped.EnableButton(EditorButtons.OK, false);
            Assert.False(Descendants(helped).OfType<System.Windows.Forms.Button>().Single(b => b.Name == "OK").Enabled);

            var closing = new CommonEditorDialog(new SizedContent(), "Test", EditorButtons.OK | EditorButtons.Close);
            // With Close in place of Cancel, the Close button becomes the form's CancelButton, the
            // one that Esc presses.
            Assert.Equal("Close", ((System.Windows.Forms.Button)closing.CancelButton).Name);
        }

        [Fact]
        public void AButtonEquivalentIsOfferedToTheHandlersOnceAndEndsTheDialogAsThatButton()
        {
            var dialog = new CommonEditorDialog(new SizedContent(), "Test", EditorButtons.OKCancel);
            int offered = 0;
            dialog.ButtonClicked += (s, e) => offered++;
            // Fired from Shown so that the dialog is already running modally; the equivalent acts
            // as a press of OK.
            dialog.Shown += (s, e) => dialog.OnButtonEquivalent(dialog, new CommonEditorEventArg(false, EditorResult.OK));

            Assert.Equal(DialogResult.OK, dialog.ShowDialog());
            // ButtonClicked must have been raised exactly once for the equivalent.
            Assert.Equal(1, offered);
        }

        [Fact]
        public void AFieldDelimiterIsAddedModifiedAndRemovedOnTheServer()
        {
            var semicolon = new Separator("Test semicolon", ";");
            var model = new DelimiterModel();
            // Separators are told apart by their character and not by their description: a second
            // ';' is refused even though its description differs.
            Assert.True(model.AddSeparator(semicolon));
            Assert.False(model.AddSeparator(new Separator("Again", ";")));
            // A fresh model reads the list back, so the check sees what was stored and not the
            // first model's own list.
            Assert.Contains(new DelimiterModel().GetAllSeparators(), s => s.UnicodeValuesHex == "003B" && s.Description == "Test semicolon");

            // UpdateSeparator finds the separator by its character and replaces the description.
            Assert.True(model.UpdateSeparator(new Separator("Renamed", ";")));
            Assert.Contains(new DelimiterModel().GetAllSeparators(), s => s.UnicodeValuesHex == "003B" && s.Description == "Renamed");

            Assert.True(model.RemoveSeparator(semicolon));
            Assert.DoesNotContain(new DelimiterModel().GetAllSeparators(), s => s.UnicodeValuesHex == "003B");
            // The comma, taken from the model's own list, can be neither removed nor updated,
            // unlike the semicolon the test added.
            Separator comma = model.GetAllSeparators().First(s => s.UnicodeValuesHex == "002C");
            Assert.False(model.RemoveSeparator(comma));
            Assert.False(model.UpdateSeparator(new Separator("Renamed", ",")));
        }

        [Fact]
        public void OptionsAreSavedAndReadBack()
        {
            // Signs in first, so that LoadOptions and SaveOptions have a session.
            ServiceFacade.Instance.SignIn("localhost", "8080", "admin", "ixnedex", false);
            var runService = new RunServiceSettingsControl();
            var execution = new ExecutionSettingsControl();
            var options = new ApplicationOptionsControl(new AdvancedSettingsControl(), execution, runService);
            // Loads the current values first; only four of them are changed before saving.
            options.LoadOptions();
            runService.PreviewMaxRows = 7;
            runService.PreviewTimeout = 90000;
            // 007C is the hex code of '|'.
            runService.PreviewDelimiter = "007C";
            execution.ExecutionTimeout = 45000;
            options.SaveOptions();

            // New controls, loaded through the two-control constructor, show that the values were
            // saved and not just kept in the first controls.
            var reloadedRunService = new RunServiceSettingsControl();
            var reloadedExecution = new ExecutionSettingsControl();
            new ApplicationOptionsControl(reloadedExecution, reloadedRunService).LoadOptions();
            Assert.Equal(7, reloadedRunService.PreviewMaxRows);
            Assert.Equal(90000, reloadedRunService.PreviewTimeout);
            Assert.Equal("007C", reloadedRunService.PreviewDelimiter);
            Assert.Equal(45000, reloadedExecution.ExecutionTimeout);
        }

        [Fact]
        public void SeparatorsConvertBetweenTextAndHex()
        {
            Assert.Equal("003B", Separator.GetHex(";"));
            // The second argument asks for the U+ form.
            Assert.Equal("U+0009", Separator.GetHex("\t", true));
            Assert.Equal(";", Separator.GetStringFromHex("003B"));
            // 10000 has five digits and is one past FFFF; the conversion gives null instead of a
            // string.
            Assert.Null(Separator.GetStringFromHex("10000"));
            Assert.True(Separator.IsHexValid("007C"));
            Assert.False(Separator.IsHexValid("00ZZ"));
            // Nine digits are refused even though each of them is hex.
            Assert.False(Separator.IsHexValid("123456789"));
            // ToString shows the description followed by the U+ code in parentheses.
            Assert.Equal("Tab ( U+0009 )", new Separator("Tab", "\t").ToString());

            var dialog = new SeparatorConfigurationControl();
            dialog.PrepareToAdd();
            // Find with true searches all nested controls by Name.
            Control code = dialog.Controls.Find("textBoxCode", true).Single();
            code.Text = "003B";
            // OnLeave is protected, and the control is never shown or focused, so the test raises
            // Leave itself; the typed code is expected to be turned into the character when the
            // box is left.
            typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(code, new object[] { EventArgs.Empty });
            Assert.Equal(";", dialog.Separator);
        }

        [Fact]
        public void OldDelimiterSettingsBecomeHex()
        {
            Assert.Equal("007C", Separator.ConvertOldSettingsToHex("|"));
            Assert.Equal("002C", Separator.ConvertOldSettingsToHex(","));
            Assert.Equal("0020", Separator.ConvertOldSettingsToHex("space"));
            Assert.Equal("0009", Separator.ConvertOldSettingsToHex("tab"));
            // A value that is already in hex passes through unchanged.
            Assert.Equal("003B", Separator.ConvertOldSettingsToHex("003B"));
        }

        [Fact]
        public void TheSeparatorPickerFiltersByTheFileEncoding()
        {
            // The comma (002C) is ASCII; the section sign (00A7) is in ISO-8859-1 but not in
            // ASCII; the euro sign (20AC) is in neither.
            var model = new DelimiterModel(new[] { new Separator("Comma", ","), new Separator("Section", "\u00A7"), new Separator("Euro", "\u20AC") });
            var adapter = new SeparatorListAdapter(model);

            // true lists the separators the encoding can write and false lists the rest; OrderBy
            // makes the checks ignore the list's order.
            Assert.Equal(new[] { "002C" }, adapter.GetSeparators("US-ASCII", true).Select(s => s.UnicodeValuesHex));
            Assert.Equal(new[] { "00A7", "20AC" }, adapter.GetSeparators("US-ASCII", false).Select(s => s.UnicodeValuesHex).OrderBy(h => h));
            Assert.Equal(new[] { "002C", "00A7" }, adapter.GetSeparators("ISO-8859-1", true).Select(s => s.UnicodeValuesHex).OrderBy(h => h));
            // 002C0020 is a comma followed by a space, so it shares the space (0020) with the
            // second list; 002C on its own shares nothing with it.
            Assert.True(adapter.ContainSame("002C0020", "0020"));
            Assert.False(adapter.ContainSame("002C", "0020"));
        }
    }
}
