// The plug-in SDK's PlugInModelBuilder imports this namespace; none of its types is named by a caller yet.
namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Services.Models
{
}
