// The plug-in SDK's option and hybrid stage adapters import this namespace; none of its types is named by a caller yet.
namespace Elvizo.IXNEDEX.Support.StatusMessages
{
}
