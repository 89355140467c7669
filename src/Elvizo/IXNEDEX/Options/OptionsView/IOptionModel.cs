namespace Elvizo.IXNEDEX.Options.OptionsView
{
    /// <summary>
    /// A model of the option values of an endpoint (service, stage or database).
    /// </summary>
    public interface IOptionModel
    {
    }
}
