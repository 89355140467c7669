// The stage adapters import this namespace; none of its types is named by a caller yet.
namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Models
{
}
