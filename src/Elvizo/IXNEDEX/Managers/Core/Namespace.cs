// The stage adapters of 019 import this namespace; none of its types is named by a caller yet.
namespace Elvizo.IXNEDEX.Managers.Core
{
}
