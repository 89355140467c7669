namespace Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Separator
{
    /// <summary>
    /// Defines the contract for interaction with the provider implemented against the data returned by the FileSeparatorDataService
    /// </summary>
    public interface ISeparatorProvider
    {
        /// <summary>
        /// Retrieves the available file separator values from the database
        /// </summary>
        /// <returns>A list of all available file separators</returns>
        Separator[] GetAllSeparators();

        /// <summary>
        /// Inserts the passed separator value into the database, adding a new separator value to the database table that returns the data service's output
        /// </summary>
        /// <param name="separator">The new separator value being added</param>
        /// <returns>A bool value indicating whether the add action succeeded (<see langword="true"/>) or failed (<see langword="false"/>)</returns>
        bool AddSeparator(Separator separator);

        /// <summary>
        /// Updates the value of the separator passed in the database table that feeds the data service's output
        /// </summary>
        /// <param name="separator">The new value of the separator being updated</param>
        /// <returns>A bool value indicating whether the update action succeeded (<see langword="true"/>) or failed (<see langword="false"/>)</returns>
        bool UpdateSeparator(Separator separator);

        /// <summary>
        /// Deletes the passed separator value from the database table that feeds the data service's output
        /// </summary>
        /// <param name="separator">The separator value being removed</param>
        /// <returns>A bool value indicating whether the remove action succeeded (<see langword="true"/>) or failed (<see langword="false"/>)</returns>
        bool RemoveSeparator(Separator separator);
    }
}
