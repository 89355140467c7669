using Elvizo.IXNEDEX.Managers.Models;

namespace Elvizo.IXNEDEX.Options.OptionsView
{
    /// <summary>
    /// A model that holds the model of its options.
    /// </summary>
    public interface IOptionModelContainer
    {
        IModel OptionModel { get; }
    }
}
