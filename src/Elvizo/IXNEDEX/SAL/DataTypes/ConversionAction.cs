namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// What a value that can't be converted does: fail the whole dataflow, fail the record (the
    /// data map of the record), or take the type's default value.
    /// </summary>
    public enum ConversionAction
    {
        FailDataflow,
        FailDataMap,
        UseDefaultValue
    }
}
