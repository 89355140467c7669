// Stand-in for the activity plug-ins that the server installs: the result of a view's check of its entries.
using System.Collections.Generic;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

namespace Elvizo.IXNEDEX.PlugIns.Activities
{
    /// <summary>Valid when it holds no messages.</summary>
    public class ValidationResult : IValidationResult
    {
        private readonly List<string> messages = new List<string>();

        public bool Valid
        {
            get { return messages.Count == 0; }
        }

        public IList<string> Messages
        {
            get { return messages; }
        }
    }
}
