// Stand-in for the server access layer's exception for a failure of a job service call.
using System;

namespace Elvizo.IXNEDEX.SAL.Services
{
    /// <summary>A job service call that failed, with the server's message.</summary>
    public class JobServiceException : Exception
    {
        public JobServiceException(string message)
            : base(message)
        {
        }
    }
}
