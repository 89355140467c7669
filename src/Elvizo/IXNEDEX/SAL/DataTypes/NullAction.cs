namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// What a null value of a kind of type does in a conversion: fail, or pass on as null.
    /// </summary>
    public enum NullAction
    {
        FailForNull,
        PassNull
    }
}
