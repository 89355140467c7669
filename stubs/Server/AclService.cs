// Stand-in for the server's access control: each user's permissions in acl.xml of its data folder.
using System.Linq;
using System.Xml.Linq;

namespace Elvizo.IXNEDEX.SAL.Services
{
    public class AclService
    {
        /// <summary>Whether the signed-in user holds the permission bits on the entity of the type; false for
        /// anything acl.xml doesn't grant, and before sign-in.</summary>
        public bool HasPermission(string entity, string type, int permission)
        {
            string user = ServiceFacade.Instance.Connection?.UserName;
            return ServerData.Load("acl.xml", "acl").Root.Elements("user")
                .Where(u => (string)u.Attribute("name") == user)
                .Elements("permission")
                .Any(p => (string)p.Attribute("entity") == entity && (string)p.Attribute("type") == type
                    && ((int)p.Attribute("level") & permission) == permission);
        }
    }
}
