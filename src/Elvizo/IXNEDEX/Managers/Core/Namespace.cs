// The plug-in SDK's stage adapters import this namespace; none of its types is named by a caller yet.
namespace Elvizo.IXNEDEX.Managers.Core
{
}
