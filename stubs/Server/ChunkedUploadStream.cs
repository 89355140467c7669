// Stand-in for the server access layer's upload stream: what is written to it goes to the server as one chunked HTTP POST.
using System;
using System.IO;
using System.Net;

namespace Elvizo.IXNEDEX.SAL.Services
{
    /// <summary>
    /// A stream that uploads what is written to it to a path of a server as a chunked HTTP POST;
    /// closing it ends the upload and throws when the server refuses it.
    /// </summary>
    public class ChunkedUploadStream : Stream
    {
        private readonly HttpWebRequest request;

        private Stream body;

        private bool closed;

        public ChunkedUploadStream(string host, string port, string path)
        {
            bool secure = ServiceFacade.Instance.Connection != null && ServiceFacade.Instance.Connection.SecureConnection;
            string url = (secure ? "https://" : "http://") + host + (string.IsNullOrEmpty(port) ? string.Empty : ":" + port) + "/" + (path ?? string.Empty).TrimStart('/');
            request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.SendChunked = true;
            request.ContentType = "application/octet-stream";
        }

        public override bool CanRead
        {
            get { return false; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return !closed; }
        }

        public override long Length
        {
            get { throw new NotSupportedException(); }
        }

        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (closed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            if (body == null)
            {
                body = request.GetRequestStream();
            }
            body.Write(buffer, offset, count);
        }

        public override void Flush()
        {
            if (body != null)
            {
                body.Flush();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !closed)
            {
                closed = true;
                if (body == null)
                {
                    body = request.GetRequestStream();
                }
                body.Close();
                using (request.GetResponse())
                {
                }
            }
            base.Dispose(disposing);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }
    }
}
