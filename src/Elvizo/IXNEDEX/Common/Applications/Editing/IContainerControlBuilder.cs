/*
 * Builder contract: CanBuild returns a yes-or-no answer and Build returns an IFlowUIContainer.
 */
namespace Elvizo.IXNEDEX.Common.Applications.Editing
{
    public interface IContainerControlBuilder
    {
        bool CanBuild();

        IFlowUIContainer Build();
    }
}
