namespace Elvizo.ESDCommonUI
{
    /// <summary>
    /// The user's preferences of the client, kept from one start to the next.
    /// </summary>
    public interface IPreferencesRepository
    {
        bool IsWarningLinkDisabled { get; }
    }
}
