namespace Elvizo.IXNEDEX.CM
{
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
