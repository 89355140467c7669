/*
 * A modal Windows Forms picker over a set of IPlace sources, in which the current place is the
 * only browsing state. The places list switches it, while folder double-clicks and Up move it.
 * Every move ends in RefreshLists, which rebuilds the location text and both lists from that
 * place. Accept checks the choice against what is listed. Only when the choice is complete does it
 * write the file name onto the place and set DialogResult to OK, which closes the dialog; callers
 * then read the result from CurrentPlace.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.Controls.FileBrowser
{
    /// <summary>
    /// A dialog that picks a file, or a folder, in one of its places. On OK the current place holds
    /// the choice: its current location and, when a file was picked, its current data item name.
    /// </summary>
    public class OpenFileForm : Form
    {
        private OpenOrSaveType openOrSaveMode = OpenOrSaveType.Open;
        private IPlace[] places = new IPlace[0];
        private IPlace currentPlace;

        private ListBox placesListBox;
        private TextBox locationTextBox;
        private Button upButton;
        private ListBox foldersListBox;
        private ListBox filesListBox;
        private Label fileNameLabel;
        private TextBox fileNameTextBox;
        private Button okButton;
        private Button cancelButton;

        public OpenFileForm()
        {
            // These defaults are set before InitializeComponent. The mode is set after it, because
            // its setter touches controls that InitializeComponent creates.
            CheckFileExists = true;
            Host = string.Empty;
            InitializeComponent();
            OpenOrSaveMode = OpenOrSaveType.Open;
        }

        /// <summary>
        /// Open picks a file; Directory picks the current folder.
        /// </summary>
        public OpenOrSaveType OpenOrSaveMode
        {
            get { return openOrSaveMode; }
            set
            {
                openOrSaveMode = value;
                // Directory mode hides the name box and disables the file list, so Accept in that
                // mode looks only at the current folder.
                bool open = value == OpenOrSaveType.Open;
                Text = open ? "Open" : "Select Folder";
                fileNameLabel.Visible = open;
                fileNameTextBox.Visible = open;
                filesListBox.Enabled = open;
            }
        }

        /// <summary>
        /// In Open mode, whether OK needs the named file to be in the current folder.
        /// </summary>
        public bool CheckFileExists { get; set; }

        /// <summary>
        /// The places to browse; the first becomes the current place.
        /// </summary>
        public IPlace[] Places
        {
            get { return places; }
            set
            {
                // A null array counts as no places and leaves no current place; the list selection
                // itself is made later, in OnShown.
                places = value ?? new IPlace[0];
                placesListBox.Items.Clear();
                foreach (IPlace place in places)
                {
                    placesListBox.Items.Add(place.Name);
                }
                currentPlace = (places.Length > 0) ? places[0] : null;
            }
        }

        /// <summary>
        /// The place being browsed, and on OK the one holding the choice.
        /// </summary>
        public IPlace CurrentPlace
        {
            get { return currentPlace; }
        }

        /// <summary>
        /// The host of the chosen file; empty for the host of the server connection.
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// The port of the chosen file; 0 for the port of the server connection.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// The current place's current folder; setting it goes there.
        /// </summary>
        public string Path
        {
            // Null when there is no place to browse.
            get { return (currentPlace != null) ? PathFormatter.FormatFullPath(currentPlace.CurrentLocationDescriptor) : null; }
            set
            {
                // Without a current place the value is dropped, so Places must be set before Path.
                // The lists are rebuilt only on load or after navigation, not here.
                if (currentPlace != null)
                {
                    currentPlace.GoTo(value);
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The lists are filled just before first display, after the caller has set the places
            // and path.
            RefreshLists();
        }

        /// <summary>
        /// The current place is selected only once shown: a list box selected before its layout
        /// scrolls past its items under Mono.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            placesListBox.SelectedIndex = Array.IndexOf(places, currentPlace);
        }

        private void RefreshLists()
        {
            foldersListBox.Items.Clear();
            filesListBox.Items.Clear();
            locationTextBox.Text = string.Empty;
            if (currentPlace == null)
            {
                return;
            }
            string location = PathFormatter.FormatFullPath(currentPlace.CurrentLocationDescriptor);
            // A place with no machine, such as a remote place at its file-server list, shows only
            // the location.
            locationTextBox.Text = (currentPlace.CurrentMachineName != null)
                ? currentPlace.CurrentMachineName + ": " + location
                : location;
            // If a listing fails (a missing folder, no access, an unreachable server), the lists
            // keep what was added so far and the message is shown instead of an exception escaping
            // the event handler.
            try
            {
                foldersListBox.Items.AddRange(currentPlace.GetFolders());
                filesListBox.Items.AddRange(currentPlace.GetDataItems());
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Clears the typed name, which belonged to the folder being left.
        /// </summary>
        private void OpenFolder(string folder)
        {
            currentPlace.Open(folder);
            fileNameTextBox.Text = string.Empty;
            RefreshLists();
        }

        /// <summary>
        /// Closes with OK when the choice is complete. A file name that names a folder opens it.
        /// </summary>
        private void Accept()
        {
            // With no machine chosen there is nothing to pick, so OK is ignored.
            if (currentPlace == null || currentPlace.CurrentMachineName == null)
            {
                return;
            }
            if (openOrSaveMode == OpenOrSaveType.Directory)
            {
                // An empty path is the place's top level, such as the local drive list or a file
                // server's root, and cannot be chosen as a folder.
                if (currentPlace.CurrentLocationDescriptor.Path.Length == 0)
                {
                    return;
                }
            }
            else
            {
                string name = fileNameTextBox.Text.Trim();
                if (name.Length == 0)
                {
                    return;
                }
                // Typing a folder's name and pressing OK, or Enter through the accept button,
                // descends into that folder instead of closing.
                if (foldersListBox.Items.Contains(name))
                {
                    OpenFolder(name);
                    return;
                }
                // The name is checked exactly against the listed files. With CheckFileExists off,
                // a name that is not yet in the folder is accepted.
                if (CheckFileExists && !filesListBox.Items.Contains(name))
                {
                    MessageBox.Show(this, string.Format("The file '{0}' does not exist.", name), Text,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // The choice is handed back on the place itself, in
                // CurrentPlace.CurrentDataItemName.
                currentPlace.CurrentDataItemName = name;
            }
            DialogResult = DialogResult.OK;
        }

        private void OnPlaceSelected(object sender, EventArgs e)
        {
            int index = placesListBox.SelectedIndex;
            // This check skips re-listing when the selection made in OnShown picks the place that
            // is already current.
            if (index >= 0 && places[index] != currentPlace)
            {
                currentPlace = places[index];
                RefreshLists();
            }
        }

        private void OnUpClicked(object sender, EventArgs e)
        {
            if (currentPlace != null && currentPlace.Up())
            {
                RefreshLists();
            }
        }

        private void OnFolderDoubleClicked(object sender, EventArgs e)
        {
            string folder = foldersListBox.SelectedItem as string;
            if (folder != null)
            {
                OpenFolder(folder);
            }
        }

        private void OnFileSelected(object sender, EventArgs e)
        {
            string file = filesListBox.SelectedItem as string;
            if (file != null)
            {
                fileNameTextBox.Text = file;
            }
        }

        private void OnFileDoubleClicked(object sender, EventArgs e)
        {
            // A double-click accepts as though OK were pressed, because OnFileSelected has already
            // copied the file's name into the box.
            if (filesListBox.SelectedItem != null)
            {
                Accept();
            }
        }

        private void OnOkClicked(object sender, EventArgs e)
        {
            Accept();
        }

        /// <summary>
        /// Builds a grid of five rows and four columns: the location row, the list headers, the
        /// three lists in the stretching row, the file name, and the buttons. The places list spans
        /// the header and list rows.
        /// </summary>
        private void InitializeComponent()
        {
            Label lookInLabel = new Label();
            Label foldersLabel = new Label();
            Label filesLabel = new Label();
            placesListBox = new ListBox();
            locationTextBox = new TextBox();
            upButton = new Button();
            foldersListBox = new ListBox();
            filesListBox = new ListBox();
            fileNameLabel = new Label();
            fileNameTextBox = new TextBox();
            okButton = new Button();
            cancelButton = new Button();
            TableLayoutPanel layout = new TableLayoutPanel();
            FlowLayoutPanel buttonPanel = new FlowLayoutPanel();

            SuspendLayout();

            lookInLabel.Text = "Look in:";
            lookInLabel.AutoSize = true;
            lookInLabel.Anchor = AnchorStyles.Left;
            locationTextBox.ReadOnly = true;
            locationTextBox.Dock = DockStyle.Fill;
            upButton.Text = "Up";
            upButton.Click += new EventHandler(OnUpClicked);

            placesListBox.Dock = DockStyle.Fill;
            placesListBox.IntegralHeight = false;
            placesListBox.SelectedIndexChanged += new EventHandler(OnPlaceSelected);

            foldersLabel.Text = "Folders:";
            foldersLabel.AutoSize = true;
            foldersListBox.Dock = DockStyle.Fill;
            foldersListBox.IntegralHeight = false;
            foldersListBox.DoubleClick += new EventHandler(OnFolderDoubleClicked);

            filesLabel.Text = "Files:";
            filesLabel.AutoSize = true;
            filesListBox.Dock = DockStyle.Fill;
            filesListBox.IntegralHeight = false;
            filesListBox.SelectedIndexChanged += new EventHandler(OnFileSelected);
            filesListBox.DoubleClick += new EventHandler(OnFileDoubleClicked);

            fileNameLabel.Text = "File name:";
            fileNameLabel.AutoSize = true;
            fileNameLabel.Anchor = AnchorStyles.Left;
            fileNameTextBox.Dock = DockStyle.Fill;

            okButton.Text = "OK";
            okButton.Click += new EventHandler(OnOkClicked);
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonPanel.Dock = DockStyle.Fill;
            buttonPanel.AutoSize = true;
            buttonPanel.Controls.Add(cancelButton);
            buttonPanel.Controls.Add(okButton);

            layout.Dock = DockStyle.Fill;
            layout.Padding = new Padding(6);
            layout.ColumnCount = 4;
            layout.RowCount = 5;
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130F));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.Controls.Add(lookInLabel, 0, 0);
            layout.Controls.Add(locationTextBox, 1, 0);
            layout.SetColumnSpan(locationTextBox, 2);
            layout.Controls.Add(upButton, 3, 0);
            layout.Controls.Add(foldersLabel, 1, 1);
            layout.Controls.Add(filesLabel, 2, 1);
            layout.Controls.Add(placesListBox, 0, 1);
            layout.SetRowSpan(placesListBox, 2);
            layout.Controls.Add(foldersListBox, 1, 2);
            layout.Controls.Add(filesListBox, 2, 2);
            layout.SetColumnSpan(filesListBox, 2);
            layout.Controls.Add(fileNameLabel, 0, 3);
            layout.Controls.Add(fileNameTextBox, 1, 3);
            layout.SetColumnSpan(fileNameTextBox, 3);
            layout.Controls.Add(buttonPanel, 0, 4);
            layout.SetColumnSpan(buttonPanel, 4);

            Controls.Add(layout);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new Size(600, 400);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
