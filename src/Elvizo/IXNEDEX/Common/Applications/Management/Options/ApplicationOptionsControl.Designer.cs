using System.ComponentModel;
using Infragistics.Win.UltraWinTabControl;

namespace Elvizo.IXNEDEX.Common.Applications.Management.Options
{
    partial class ApplicationOptionsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationOptionsControl));
            ultraTabSharedControlsPage = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            ultraTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            ((System.ComponentModel.ISupportInitialize)(ultraTabControl)).BeginInit();
            ultraTabControl.SuspendLayout();
            SuspendLayout();
            // 
            // ultraTabSharedControlsPage
            // 
            resources.ApplyResources(ultraTabSharedControlsPage, "ultraTabSharedControlsPage");
            ultraTabSharedControlsPage.Name = "ultraTabSharedControlsPage";
            // 
            // ultraTabControl
            // 
            ultraTabControl.Controls.Add(ultraTabSharedControlsPage);
            resources.ApplyResources(ultraTabControl, "ultraTabControl");
            ultraTabControl.Name = "ultraTabControl";
            ultraTabControl.SharedControlsPage = ultraTabSharedControlsPage;
            // 
            // ApplicationOptionsControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(ultraTabControl);
            MinimumSize = new System.Drawing.Size(500, 200);
            Name = "ApplicationOptionsControl";
            ((System.ComponentModel.ISupportInitialize)(ultraTabControl)).EndInit();
            ultraTabControl.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private UltraTabSharedControlsPage ultraTabSharedControlsPage;
        private UltraTabControl ultraTabControl;
    }
}
