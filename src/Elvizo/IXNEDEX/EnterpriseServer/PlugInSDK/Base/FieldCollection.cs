using System.Collections;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base
{
    /// <summary>The fields of a port, found by name.</summary>
    public class FieldCollection : ArrayList
    {
        public FieldCollection(IList fields) : base(fields)
        {
        }

        /// <summary>The first field with this name, or null.</summary>
        public IField FindByName(string name)
        {
            foreach (object item in this)
            {
                IField field = item as IField;
                if (field != null && field.Name == name)
                {
                    return field;
                }
            }

            return null;
        }
    }
}
