using System.Reflection;

namespace Elvizo.IXNEDEX.Managers.Help
{
    /// <summary>An item whose help topics live in a plug-in's assembly.</summary>
    public interface IHelpAssembly
    {
        Assembly Assembly { get; }
    }
}
