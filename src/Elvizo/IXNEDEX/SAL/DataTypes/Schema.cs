namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>The schema of the input of an endpoint, as the option adapters keep it.</summary>
    public class Schema
    {
    }
}
