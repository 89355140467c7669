/*
 * Holds the filter text of the Versions pane and offers a predicate that tests each row against
 * the text current at the moment of the call. Setting Text raises PropertyChanged so the view can
 * refresh, and the predicate delegate stays the same, so it need not be fetched again.
 */
using System;
using System.ComponentModel;

namespace Elvizo.IXNEDEX.Versioning.Pane.ViewModels
{
    /// <summary>
    /// The filter box of the Versions pane: its text and the predicate that keeps the rows whose
    /// name or comment hold it.
    /// </summary>
    public class VersionsFilterViewModel : INotifyPropertyChanged
    {
        private string text;
        private bool isEnabled;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Text
        {
            get { return text; }
            // Raises the event on every set, even when the value is unchanged.
            set
            {
                text = value;
                OnPropertyChanged("Text");
            }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        /// <summary>The working copy always passes.</summary>
        public Predicate<object> Predicate
        {
            get { return Matches; }
        }

        private bool Matches(object item)
        {
            var version = item as VersionHistoryViewModel;
            // Empty text keeps every row, and items that aren't version rows always pass.
            // Otherwise a row passes when its name or comment contains the text, ignoring case in
            // the current culture; for example, "fix" keeps a row named "Bugfix 3".
            return string.IsNullOrEmpty(text) || version == null || version.IsWorkingCopy
                || Holds(version.Name) || Holds(version.Comment);
        }

        private bool Holds(string value)
        {
            return value != null && value.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
