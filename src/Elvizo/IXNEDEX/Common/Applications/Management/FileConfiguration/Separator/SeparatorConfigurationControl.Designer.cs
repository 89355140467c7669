namespace Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Separator
{
	partial class SeparatorConfigurationControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label labelSeparator;
		private System.Windows.Forms.TextBox textBoxSeparator;
		private System.Windows.Forms.Label labelCode;
		private System.Windows.Forms.TextBox textBoxCode;
		private System.Windows.Forms.Button buttonCharacterMap;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.TextBox textBoxDescription;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SeparatorConfigurationControl));
			this.labelSeparator = new System.Windows.Forms.Label();
			this.textBoxSeparator = new System.Windows.Forms.TextBox();
			this.labelCode = new System.Windows.Forms.Label();
			this.textBoxCode = new System.Windows.Forms.TextBox();
			this.buttonCharacterMap = new System.Windows.Forms.Button();
			this.labelDescription = new System.Windows.Forms.Label();
			this.textBoxDescription = new System.Windows.Forms.TextBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelSeparator
			// 
			resources.ApplyResources(this.labelSeparator, "labelSeparator");
			this.labelSeparator.Name = "labelSeparator";
			// 
			// textBoxSeparator
			// 
			this.textBoxSeparator.AllowDrop = true;
			resources.ApplyResources(this.textBoxSeparator, "textBoxSeparator");
			this.textBoxSeparator.Name = "textBoxSeparator";
			this.textBoxSeparator.TextChanged += new System.EventHandler(this.textBoxSeparator_TextChanged);
			this.textBoxSeparator.DragDrop += new System.Windows.Forms.DragEventHandler(this.textBoxSeparator_DragDrop);
			this.textBoxSeparator.DragEnter += new System.Windows.Forms.DragEventHandler(this.textBoxSeparator_DragEnter);
			this.textBoxSeparator.Leave += new System.EventHandler(this.textBoxSeparator_Leave);
			// 
			// labelCode
			// 
			resources.ApplyResources(this.labelCode, "labelCode");
			this.labelCode.Name = "labelCode";
			// 
			// textBoxCode
			// 
			resources.ApplyResources(this.textBoxCode, "textBoxCode");
			this.textBoxCode.Name = "textBoxCode";
			this.textBoxCode.Leave += new System.EventHandler(this.textBoxCode_Leave);
			// 
			// buttonCharacterMap
			// 
			resources.ApplyResources(this.buttonCharacterMap, "buttonCharacterMap");
			this.buttonCharacterMap.Name = "buttonCharacterMap";
			this.buttonCharacterMap.UseVisualStyleBackColor = true;
			this.buttonCharacterMap.Click += new System.EventHandler(this.buttonCharacterMap_Click);
			// 
			// labelDescription
			// 
			resources.ApplyResources(this.labelDescription, "labelDescription");
			this.labelDescription.Name = "labelDescription";
			// 
			// textBoxDescription
			// 
			resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
			this.tableLayoutPanel1.SetColumnSpan(this.textBoxDescription, 2);
			this.textBoxDescription.Name = "textBoxDescription";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.labelSeparator, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.buttonCharacterMap, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.textBoxDescription, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.labelCode, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.labelDescription, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.textBoxCode, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.textBoxSeparator, 1, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// SeparatorConfigurationControl
			// 
			this.AllowDrop = true;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "SeparatorConfigurationControl";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
