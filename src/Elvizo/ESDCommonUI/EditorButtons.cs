using System;

namespace Elvizo.ESDCommonUI
{
    /// <summary>
    /// The buttons of an editor dialog. The plug-in SDK's buttons are mapped onto these by name,
    /// so its spellings stand here too.
    /// </summary>
    [Flags]
    public enum EditorButtons
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        OKCancel = OK | Cancel,
        OkCancel = OKCancel,
        Close = 4,
        Retry = 8,
        Apply = 16,
        YesToAll = 32,
        YesAll = YesToAll,
        Yes = 64,
        NoToAll = 128,
        NoAll = NoToAll,
        No = 256,
        Help = 512,
        HelpButton = Help
    }
}
