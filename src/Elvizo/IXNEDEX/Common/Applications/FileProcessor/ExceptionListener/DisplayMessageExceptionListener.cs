/*
 * Reports a failure in processing local files by showing the exception's message to the user as an
 * error.
 */
using System;
using Elvizo.IXNEDEX.CM;

namespace Elvizo.IXNEDEX.Common.Applications.FileProcessor.ExceptionListener
{
    /// <summary>Shows the failure's message to the user.</summary>
    public class DisplayMessageExceptionListener : IExceptionListener
    {
        public void OnException(Exception exception)
        {
            // Only the message text reaches the user; the inner exception and stack trace are not
            // shown.
            MessageBox.ShowError(exception.Message);
        }
    }
}
