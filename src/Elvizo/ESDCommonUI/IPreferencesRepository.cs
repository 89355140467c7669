using System.Drawing;
using System.Windows.Forms;

namespace Elvizo.ESDCommonUI
{
    /// <summary>
    /// The user's preferences of the client, kept from one start to the next.
    /// </summary>
    public interface IPreferencesRepository
    {
        bool IsWarningLinkDisabled { get; }

        bool IsEmpty { get; }

        Point GetLocation(string key);

        Size GetSize(string key);

        FormWindowState GetFormWindowState(string key);

        void Save(string key, Point location);

        void Save(string key, Size size);

        void Save(string key, FormWindowState state);

        void ClearAll();
    }
}
