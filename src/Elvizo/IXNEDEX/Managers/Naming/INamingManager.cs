namespace Elvizo.IXNEDEX.Managers.Naming
{
    /// <summary>Hands out names that are not yet in use, and keeps the names in use.</summary>
    public interface INamingManager
    {
        void AddExistingName(string name);

        void RemoveExistingName(string name);

        /// <summary>The first name of the format that is not in use, which is then kept as in use.</summary>
        string GetName(string formatName, string baseName);
    }
}
