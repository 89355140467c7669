using System;
using System.Drawing;
using System.Windows.Forms;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.ControlFiles.UI
{
	/// <summary>
	/// Edits the name and contents of one control file. The edits stay in this control until the
	/// caller copies <see cref="ControlFileName"/> and <see cref="Contents"/> back to the file.
	/// </summary>
	public class ControlFileEditorControl : UserControl
	{
		private IControlFile controlFile;
		private GetVariables variables;

		private TextBox nameTextBox;
		private TextBox contentsTextBox;
		private ListBox variablesListBox;
		private Button insertButton;

		/// <summary>
		/// The editor starts with the file's current name and contents. The dialog factory and the
		/// controller are not needed here: the caller checks the name.
		/// </summary>
		public ControlFileEditorControl(IDialog editorDialogFactory, IControlFilesController controller, IControlFile controlFile)
		{
			if (controlFile == null)
			{
				throw new ArgumentNullException("controlFile");
			}
			this.controlFile = controlFile;

			InitializeComponent();
			nameTextBox.Text = controlFile.Name;
			contentsTextBox.Text = controlFile.Contents;
		}

		/// <summary>
		/// Gives the names of the variables that can be inserted as Velocity references.
		/// </summary>
		public GetVariables Variables
		{
			set
			{
				variables = value;
				LoadVariables();
			}
		}

		/// <summary>
		/// The name as edited.
		/// </summary>
		public string ControlFileName
		{
			get { return nameTextBox.Text; }
		}

		/// <summary>
		/// The contents as edited.
		/// </summary>
		public string Contents
		{
			get { return contentsTextBox.Text; }
		}

		/// <summary>
		/// The control file being edited.
		/// </summary>
		public IControlFile ControlFile
		{
			get { return controlFile; }
		}

		private void LoadVariables()
		{
			variablesListBox.Items.Clear();
			string[] names = (variables != null) ? variables() : null;
			if (names != null)
			{
				foreach (string name in names)
				{
					if (!string.IsNullOrEmpty(name))
					{
						variablesListBox.Items.Add(name);
					}
				}
			}
			insertButton.Enabled = false;
		}

		/// <summary>
		/// Replaces the selected contents text, or inserts at the caret, a reference to the selected variable.
		/// </summary>
		private void InsertSelectedVariable()
		{
			string name = variablesListBox.SelectedItem as string;
			if (name != null)
			{
				contentsTextBox.SelectedText = "${" + name + "}";
				contentsTextBox.Focus();
			}
		}

		private void OnInsertButtonClicked(object sender, EventArgs e)
		{
			InsertSelectedVariable();
		}

		private void OnVariablesDoubleClicked(object sender, EventArgs e)
		{
			InsertSelectedVariable();
		}

		private void OnVariablesSelectedIndexChanged(object sender, EventArgs e)
		{
			insertButton.Enabled = variablesListBox.SelectedItem != null;
		}

		private void InitializeComponent()
		{
			Label nameLabel = new Label();
			Label contentsLabel = new Label();
			Label variablesLabel = new Label();
			nameTextBox = new TextBox();
			contentsTextBox = new TextBox();
			variablesListBox = new ListBox();
			insertButton = new Button();
			TableLayoutPanel layout = new TableLayoutPanel();

			SuspendLayout();

			nameLabel.Text = "Name:";
			nameLabel.AutoSize = true;
			nameLabel.Anchor = AnchorStyles.Left;

			nameTextBox.Dock = DockStyle.Fill;

			contentsLabel.Text = "Contents:";
			contentsLabel.AutoSize = true;

			contentsTextBox.Multiline = true;
			contentsTextBox.AcceptsReturn = true;
			contentsTextBox.AcceptsTab = true;
			contentsTextBox.WordWrap = false;
			contentsTextBox.ScrollBars = ScrollBars.Both;
			contentsTextBox.Font = new Font(FontFamily.GenericMonospace, Font.Size);
			contentsTextBox.Dock = DockStyle.Fill;

			variablesLabel.Text = "Variables:";
			variablesLabel.AutoSize = true;

			variablesListBox.Dock = DockStyle.Fill;
			variablesListBox.IntegralHeight = false;
			variablesListBox.DoubleClick += new EventHandler(OnVariablesDoubleClicked);
			variablesListBox.SelectedIndexChanged += new EventHandler(OnVariablesSelectedIndexChanged);

			insertButton.Text = "Insert";
			insertButton.Enabled = false;
			insertButton.Anchor = AnchorStyles.Right;
			insertButton.Click += new EventHandler(OnInsertButtonClicked);

			layout.Dock = DockStyle.Fill;
			layout.ColumnCount = 3;
			layout.RowCount = 4;
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			layout.Controls.Add(nameLabel, 0, 0);
			layout.Controls.Add(nameTextBox, 1, 0);
			layout.SetColumnSpan(nameTextBox, 2);
			layout.Controls.Add(contentsLabel, 0, 1);
			layout.SetColumnSpan(contentsLabel, 2);
			layout.Controls.Add(variablesLabel, 2, 1);
			layout.Controls.Add(contentsTextBox, 0, 2);
			layout.SetColumnSpan(contentsTextBox, 2);
			layout.SetRowSpan(contentsTextBox, 2);
			layout.Controls.Add(variablesListBox, 2, 2);
			layout.Controls.Add(insertButton, 2, 3);

			Controls.Add(layout);
			Size = new Size(520, 360);
			ResumeLayout(false);
		}
	}
}
