/*
 * Holds what the Versions pane binds to and raises PropertyChanged for the selection, the row list
 * and visibility so that bound controls refresh. The row list is watched through
 * INotifyCollectionChanged, so the watch moves whenever the list is replaced. FlowId, FlowType and
 * Permissions notify nothing, and Clear resets them together with the rows and the selection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.Security;

namespace Elvizo.IXNEDEX.Versioning.Pane.ViewModels
{
    /// <summary>
    /// What the Versions pane shows: the flow in view, its rows (the working copy first), the
    /// selected row, the filter and whether the pane is visible. A change of the rows is told as a
    /// change of Versions.
    /// </summary>
    public class VersionsViewModel : INotifyPropertyChanged
    {
        private VersionHistoryViewModel selectedVersion;
        private IList<VersionHistoryViewModel> versions;
        private bool visible;

        public VersionsViewModel(IEventMediator eventMediator)
        {
            Filter = new VersionsFilterViewModel();
            Versions = new ObservableCollection<VersionHistoryViewModel>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public VersionHistoryViewModel SelectedVersion
        {
            get { return selectedVersion; }
            set
            {
                // Compared by reference, so setting the same row again raises nothing.
                if (selectedVersion != value)
                {
                    selectedVersion = value;
                    OnPropertyChanged("SelectedVersion");
                }
            }
        }

        public IList<VersionHistoryViewModel> Versions
        {
            get { return versions; }
            set
            {
                // The old list is unhooked before the new one is hooked, so only the current list
                // reports changes, and setting the same list again leaves a single subscription.
                if (versions is INotifyCollectionChanged)
                {
                    ((INotifyCollectionChanged)versions).CollectionChanged -= OnVersionsChanged;
                }
                versions = value;
                if (versions is INotifyCollectionChanged)
                {
                    ((INotifyCollectionChanged)versions).CollectionChanged += OnVersionsChanged;
                }
                // Raised on every set, unlike SelectedVersion and Visible, which raise only on an
                // actual change. A null list is accepted here, but Clear and SelectWorkingCopy
                // then throw.
                OnPropertyChanged("Versions");
            }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible != value)
                {
                    visible = value;
                    OnPropertyChanged("Visible");
                }
            }
        }

        public string FlowId { get; set; }

        public string FlowType { get; set; }

        public Permission Permissions { get; set; }

        public VersionsFilterViewModel Filter { get; private set; }

        /// <summary>Forgets the flow: no rows, no selection.</summary>
        public void Clear()
        {
            // Listeners hear of the empty selection before the rows go; the ObservableCollection
            // made by the constructor then reports the clear as a Versions change.
            SelectedVersion = null;
            Versions.Clear();
            FlowId = null;
            FlowType = null;
            Permissions = null;
        }

        public void SelectWorkingCopy()
        {
            // Gives null when no row is the working copy, which clears the selection.
            SelectedVersion = Versions.FirstOrDefault(v => v.IsWorkingCopy);
        }

        private void OnVersionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Versions");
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
