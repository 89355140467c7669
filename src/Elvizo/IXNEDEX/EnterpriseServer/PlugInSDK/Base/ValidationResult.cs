using System.Collections.Generic;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base
{
    /// <summary>A check's result: valid while it holds no message (and was not made invalid).</summary>
    public class ValidationResult : IValidationResult
    {
        private readonly List<string> messages = new List<string>();
        private readonly bool valid = true;

        public ValidationResult()
        {
        }

        public ValidationResult(string[] messages, bool valid)
        {
            this.messages.AddRange(messages);
            this.valid = valid;
        }

        public bool Valid
        {
            get { return valid && messages.Count == 0; }
        }

        public IList<string> Messages
        {
            get { return messages; }
        }

        /// <summary>Takes the other result's messages; gives this result, so that checks chain.</summary>
        public IValidationResult Append(IValidationResult other)
        {
            if (other != null)
            {
                messages.AddRange(other.Messages);
            }
            return this;
        }
    }
}
