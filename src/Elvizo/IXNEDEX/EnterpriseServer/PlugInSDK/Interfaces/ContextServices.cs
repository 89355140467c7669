using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Web.Services.Protocols;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces
{
    /// <summary>Files of the server, read and written by their path on it.</summary>
    public interface IResource
    {
        /// <summary>The file's content; null when the server can't give it.</summary>
        Stream GetStream(string path);

        /// <summary>A stream that uploads what is written to it as the file; closing it ends the upload.</summary>
        Stream GetWriteStream(string path);
    }

    /// <summary>An operator that an expression offers, with the script it stands for.</summary>
    public interface IExpressionOperator
    {
        string Key { get; set; }

        string Label { get; set; }

        bool HasValue { get; set; }

        List<string> ValueTypes { get; set; }

        bool NumericStringsOnly { get; set; }

        string Script { get; set; }

        string DisplayString { get; set; }

        string Method { get; set; }

        string ImageKey { get; set; }

        Image Image { get; set; }

        string FieldScript { get; set; }

        string FieldMethod { get; set; }
    }

    /// <summary>The ports of the stage that a plug-in is on, and the fields that reach them.</summary>
    public interface IPortInfo
    {
        IList GetInputFields(int portIndex);

        IList GetOutputFields(int portIndex);

        IList GetAllDownStreamInputFields();

        int InputPortCount { get; }

        int OutputPortCount { get; }
    }

    /// <summary>Points a plug-in's web-service proxy at the server that the host is signed in to.</summary>
    public interface IWebServiceInitializer
    {
        void Initialize(WebClientProtocol webClientProtocol, string path);

        void Initialize(WebClientProtocol webClientProtocol, string path, IPlugInContext context);
    }
}
