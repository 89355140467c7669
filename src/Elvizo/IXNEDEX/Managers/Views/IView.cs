using System.Windows.Forms;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Managers.Models;

namespace Elvizo.IXNEDEX.Managers.Views
{
    /// <summary>
    /// The settings control of an item over its model: shown, validated, saved or reverted by the editor.
    /// </summary>
    public interface IView
    {
        string ID { get; }

        Control Control { get; }

        bool Dirty { get; }

        bool IsActive { get; set; }

        bool IsShown { get; set; }

        bool IsReadOnly { get; set; }

        IEventMediator EventMediator { get; set; }

        void Initialize(IModel model);

        bool Validate();

        void Revert();

        void SaveChanges();

        void Shutdown();
    }
}
