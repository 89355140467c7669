using System.IO;

namespace Elvizo.IXNEDEX.Common.Applications.FileProcessor
{
    /// <summary>A stream connection to a remote resource: the stream that sends to it and the stream of its answer.</summary>
    public interface IStreamClientConnection
    {
        void Connect();

        Stream GetInputStream();

        Stream GetOutputStream();
    }
}
