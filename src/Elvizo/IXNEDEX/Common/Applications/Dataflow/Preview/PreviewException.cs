using System;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflow.Preview
{
    /// <summary>A preview that can't be read, with the reason for the user.</summary>
    public class PreviewException : Exception
    {
        public PreviewException(string message)
            : base(message)
        {
        }
    }
}
