using System;

namespace Elvizo.IXNEDEX.Common.Applications.FileProcessor
{
    /// <summary>
    /// The exception throw for an exception occuring during local file-processing activities
    /// </summary>
    public class LocalFileProcessingException : ApplicationException
    {
        /// <summary>
        /// A default constructor
        /// </summary>
        public LocalFileProcessingException()
        {
        }

        /// <summary>
        /// A constructor that takes a string
        /// </summary>
        /// <param name="message">The message describing the error</param>
        public LocalFileProcessingException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// A constructor that takes a string and inner exception
        /// </summary>
        /// <param name="message">The message describing the error</param>
        /// <param name="innerException">The inner exception</param>
        public LocalFileProcessingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
        /// <summary>
        /// A constructor that takes a string and inner exception
        /// </summary>
        /// <param name="message">The message describing the error</param>
        /// <param name="innerException">The inner exception</param>
        /// <param name="id">The id</param>
        public LocalFileProcessingException(string message, Exception innerException, string id)
            : base(message, innerException)
        {
            // ID is set only by this constructor; the other constructors leave it null.
            ID = id;
        }
        /// <summary>
        /// Id
        /// </summary>
        public string ID { get; set; }
    }
}
