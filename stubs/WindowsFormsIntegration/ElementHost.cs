// Stand-in for WindowsFormsIntegration's ElementHost (Mono has no WPF): it hosts a Windows Forms control as its child.
namespace System.Windows.Forms.Integration
{
    /// <summary>A panel whose child fills it.</summary>
    public class ElementHost : Panel
    {
        private Control child;

        public Control Child
        {
            get { return child; }
            set
            {
                if (child != null)
                {
                    Controls.Remove(child);
                }
                child = value;
                if (child != null)
                {
                    child.Dock = DockStyle.Fill;
                    Controls.Add(child);
                }
            }
        }
    }
}
