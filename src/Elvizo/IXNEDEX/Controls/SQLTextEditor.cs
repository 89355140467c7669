using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The program's SQL editor: a text box for a whole statement or, with WhereClauseOnly, for
    /// the condition of a WHERE clause; line numbers in a margin when asked; the input fields
    /// offered for completion as the user types. SqlStatementChanged tells of each change.
    /// </summary>
    public class SQLTextEditor : UserControl
    {
        private readonly TextBox textBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, AcceptsReturn = true, AcceptsTab = true, Dock = DockStyle.Fill, BorderStyle = System.Windows.Forms.BorderStyle.None };
        private readonly Label lineNumbers = new Label { Dock = DockStyle.Left, Width = 32, TextAlign = ContentAlignment.TopRight, Visible = false };
        private StringCollection inputFields = new StringCollection();

        public SQLTextEditor()
        {
            Controls.Add(textBox);
            Controls.Add(lineNumbers);
            textBox.TextChanged += (s, e) =>
            {
                UpdateLineNumbers();
                OnTextChanged(e);
                SqlStatementChanged?.Invoke(this, e);
            };
        }

        public event EventHandler SqlStatementChanged;

        public string SqlText
        {
            get { return textBox.Text; }
            set { textBox.Text = value ?? string.Empty; }
        }

        /// <summary>Whether the text is only a WHERE clause's condition rather than a whole statement.</summary>
        public bool WhereClauseOnly { get; set; }

        public bool ShowLineNumbers
        {
            get { return lineNumbers.Visible; }
            set { lineNumbers.Visible = value; UpdateLineNumbers(); }
        }

        /// <summary>The field names that typing completes.</summary>
        public StringCollection InputFields
        {
            get { return inputFields; }
            set
            {
                inputFields = value ?? new StringCollection();
                var names = new AutoCompleteStringCollection();
                names.AddRange(inputFields.Cast<string>().ToArray());
                textBox.AutoCompleteCustomSource = names;
            }
        }

        private void UpdateLineNumbers()
        {
            if (lineNumbers.Visible)
            {
                lineNumbers.Text = string.Join(Environment.NewLine, Enumerable.Range(1, Math.Max(1, textBox.Lines.Length)));
            }
        }
    }
}
