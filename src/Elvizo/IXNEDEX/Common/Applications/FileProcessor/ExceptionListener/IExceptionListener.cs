using System;

namespace Elvizo.IXNEDEX.Common.Applications.FileProcessor.ExceptionListener
{
    /// <summary>Told of a failure while local files are processed.</summary>
    public interface IExceptionListener
    {
        void OnException(Exception exception);
    }
}
