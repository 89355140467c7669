/*
 * Shows a modal message dialog that it builds itself: an optional system icon, a wrapped message,
 * and a row of buttons chosen by MessageButtons. Each button stores its MessageResult in the
 * form's Tag and closes the form, and Show returns that Tag. The shorter Show and ShowError
 * overloads fill in the product name as the caption, OK, no icon and the first button as the
 * default.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.CM
{
    /// <summary>
    /// The program's message box: a message, an icon and the buttons asked for, including
    /// "Apply to all", which the system's message box lacks.
    /// </summary>
    public static class MessageBox
    {
        /// <summary>
        /// The array is indexed by the numeric value of MessageButtons, so its rows must follow
        /// that enum's values in order, and the results in each row appear on screen from left to
        /// right.
        /// </summary>
        private static readonly MessageResult[][] buttonResults =
        {
            new[] { MessageResult.OK },
            new[] { MessageResult.OK, MessageResult.Cancel },
            new[] { MessageResult.Yes, MessageResult.No },
            new[] { MessageResult.Yes, MessageResult.No, MessageResult.Cancel },
            new[] { MessageResult.Retry, MessageResult.Cancel },
            new[] { MessageResult.Abort, MessageResult.Retry, MessageResult.Ignore },
            new[] { MessageResult.Yes, MessageResult.No, MessageResult.Cancel, MessageResult.ApplyToAll }
        };

        public static MessageResult Show(string message)
        {
            return Show(message, Application.ProductName);
        }

        public static MessageResult Show(string message, string caption)
        {
            return Show(message, caption, MessageButtons.OK);
        }

        public static MessageResult Show(string message, string caption, MessageButtons buttons)
        {
            return Show(message, caption, buttons, MessageIcon.None);
        }

        public static MessageResult Show(string message, string caption, MessageButtons buttons, MessageIcon icon)
        {
            return Show(message, caption, buttons, icon, MessageDefaultButton.Button1);
        }

        public static MessageResult Show(string message, string caption, MessageButtons buttons, MessageIcon icon, MessageDefaultButton defaultButton)
        {
            // A MessageButtons value with no row here throws IndexOutOfRangeException.
            MessageResult[] results = buttonResults[(int)buttons];
            using (var form = new Form())
            {
                form.Text = caption ?? Application.ProductName;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
                form.AutoSize = true;
                form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                form.Padding = new Padding(12);
                var layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Dock = DockStyle.Fill };
                Icon systemIcon = IconOf(icon);
                // With no icon the picture box is 0 wide, so the message starts at the left edge.
                layout.Controls.Add(new PictureBox { Image = systemIcon == null ? null : systemIcon.ToBitmap(), Size = new Size(systemIcon == null ? 0 : 36, 36) }, 0, 0);
                // The message wraps at 480 pixels wide, and the form grows in height to fit it.
                layout.Controls.Add(new Label { Name = "message", Text = message, AutoSize = true, MaximumSize = new Size(480, 0), Margin = new Padding(6, 6, 6, 12) }, 1, 0);
                var buttonRow = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
                // The results are added in reverse into a right-to-left flow, which puts them back
                // in the array's order from left to right, for example Yes, No, Cancel.
                foreach (MessageResult result in Enumerable.Reverse(results))
                {
                    var button = new Button { Text = result == MessageResult.ApplyToAll ? "Apply to all" : result.ToString(), Tag = result };
                    button.Click += (sender, e) => { form.Tag = ((Button)sender).Tag; form.Close(); };
                    buttonRow.Controls.Add(button);
                }
                layout.Controls.Add(buttonRow, 0, 1);
                layout.SetColumnSpan(buttonRow, 2);
                form.Controls.Add(layout);
                // Reversing the controls undoes the reversed adding, so ordered[0] is the first
                // result in the array.
                Button[] ordered = buttonRow.Controls.Cast<Button>().Reverse().ToArray();
                // The default button's enum value picks the button and is clamped to the last one.
                // For example, a value of 2 with only OK and Cancel selects Cancel.
                form.AcceptButton = ordered[Math.Min((int)defaultButton, ordered.Length - 1)];
                form.Shown += (sender, e) => ((Control)form.AcceptButton).Focus();
                // This is the result when the dialog is closed without a button, for example with
                // Esc or the window's close box: Cancel when it is offered, otherwise the last
                // button. YesNo therefore gives No, OK gives OK, and AbortRetryIgnore gives
                // Ignore.
                form.Tag = results.Contains(MessageResult.Cancel) ? MessageResult.Cancel : results.Last();
                form.ShowDialog();
                return (MessageResult)form.Tag;
            }
        }

        public static MessageResult ShowError(string message)
        {
            return Show(message, Application.ProductName, MessageButtons.OK, MessageIcon.Error);
        }

        /// <summary>Shows an error with the message of the exception that caused it.</summary>
        public static MessageResult ShowError(string message, Exception exception)
        {
            // The exception's message goes after a blank line; a null exception shows the message
            // alone.
            return ShowError(exception == null ? message : message + Environment.NewLine + Environment.NewLine + exception.Message);
        }

        private static Icon IconOf(MessageIcon icon)
        {
            switch (icon)
            {
                case MessageIcon.Information:
                    return SystemIcons.Information;
                case MessageIcon.Question:
                    return SystemIcons.Question;
                case MessageIcon.Warning:
                case MessageIcon.Exclamation:
                    return SystemIcons.Warning;
                case MessageIcon.Error:
                    return SystemIcons.Error;
                default:
                    // None, or any value not listed above, gives no icon.
                    return null;
            }
        }
    }
}
