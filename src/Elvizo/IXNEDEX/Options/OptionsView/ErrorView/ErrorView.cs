using System;
using System.Windows.Forms;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Managers.Models;
using Elvizo.IXNEDEX.Managers.Views;
using Elvizo.IXNEDEX.Options.Properties;

namespace Elvizo.IXNEDEX.Options.OptionsView.ErrorView
{
    /// <summary>
    /// A read-only view that shows an error message in place of an item's settings.
    /// </summary>
    public class ErrorView : IView
    {
        /// <summary>
        /// The messages; each name is the key of its text in the resources.
        /// </summary>
        public enum MessageId
        {
            CANNOT_FIND_ACTIVITY
        }

        private readonly string id = Guid.NewGuid().ToString();
        private Label messageLabel;

        /// <summary>
        /// The message's text is formatted with the parameters.
        /// </summary>
        public ErrorView(MessageId messageId, string[] parameters)
        {
            string text = Resources.ResourceManager.GetString(messageId.ToString(), Resources.Culture);
            messageLabel = new Label();
            messageLabel.Dock = DockStyle.Fill;
            messageLabel.Padding = new Padding(10);
            messageLabel.Text = string.Format(text, parameters ?? new string[0]);
        }

        #region IView Members

        public string ID
        {
            get { return id; }
        }

        public Control Control
        {
            get { return messageLabel; }
        }

        public bool Dirty
        {
            get { return false; }
        }

        public bool IsActive { get; set; }

        public bool IsShown { get; set; }

        /// <summary>
        /// Always true; setting it changes nothing.
        /// </summary>
        public bool IsReadOnly
        {
            get { return true; }
            set { }
        }

        public IEventMediator EventMediator { get; set; }

        public void Initialize(IModel model)
        {
        }

        public bool Validate()
        {
            return true;
        }

        public void Revert()
        {
        }

        public void SaveChanges()
        {
        }

        public void Shutdown()
        {
            if (messageLabel != null)
            {
                messageLabel.Dispose();
                messageLabel = null;
            }
        }

        #endregion
    }
}
