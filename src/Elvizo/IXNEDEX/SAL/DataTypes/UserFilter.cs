namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>A filter that a user chose for a job history; the history strategies only hold it.</summary>
    public class UserFilter
    {
    }
}
