using System;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces
{
    // The host maps these onto its own dialog and message box enums by member name, so the
    // names are the host's.

    /// <summary>The buttons of an editor dialog.</summary>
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

    /// <summary>A button of an editor dialog by its place, counted from 1.</summary>
    public enum EditorButton
    {
        None = 0,
        Button1 = 1,
        Button2 = 2,
        Button3 = 3,
        OK = Button1,
        Cancel = Button2
    }

    /// <summary>The button that closed an editor dialog.</summary>
    public enum EditorResult
    {
        None,
        OK,
        Cancel,
        Close,
        Apply,
        Help,
        Retry,
        Yes,
        YesToAll,
        YesAll = YesToAll,
        No,
        NoToAll,
        NoAll = NoToAll,
        Saved
    }

    /// <summary>The buttons of a message box.</summary>
    public enum MessageButtons
    {
        OK,
        OKCancel,
        YesNo,
        YesNoCancel,
        RetryCancel,
        AbortRetryIgnore,
        YesNoCancelApplyToAll
    }

    /// <summary>The icon of a message box.</summary>
    public enum MessageIcon
    {
        None,
        Information,
        Question,
        Warning,
        Exclamation,
        Error
    }

    /// <summary>The button that Enter presses.</summary>
    public enum MessageDefaultButton
    {
        Button1,
        Button2,
        Button3,
        Button4
    }

    /// <summary>The button that closed a message box.</summary>
    public enum MessageResult
    {
        None,
        OK,
        Cancel,
        Abort,
        Retry,
        Ignore,
        Yes,
        No,
        ApplyToAll
    }
}
