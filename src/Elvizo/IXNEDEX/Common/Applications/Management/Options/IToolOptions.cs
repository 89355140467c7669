namespace Elvizo.IXNEDEX.Common.Applications.Management.Options
{
    /// <summary>
    /// Defines the skeleton needed for the tool option pages, allowing user options to be saved and brought back up when the user returns to the tool
    /// </summary>
    public interface IToolOptions
    {
        /// <summary>
        /// Defines the action that will save the changes the user made (if any) to the configuration manager database
        /// </summary>
        void SaveOptions();

        /// <summary>
        /// Defines the action that will load (from the configuration database) the user's previous choices when returning to the configuration manager tool
        /// </summary>
        void LoadOptions();
    }
}
