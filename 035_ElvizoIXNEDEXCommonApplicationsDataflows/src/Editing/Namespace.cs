// The dataflow editor's namespace, which 007's node strategies import; its classes come with the dataflow designer.
namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing
{
}
