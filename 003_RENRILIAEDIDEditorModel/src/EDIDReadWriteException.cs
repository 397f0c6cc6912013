namespace RENRILIA.EDIDEditor.Model
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// An exception that is thrown by the EDIDReader or EDIDWriter when an error occurs.
    /// </summary>
    [Serializable]
    public sealed class EDIDReadWriteException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the EDIDReadWriteException class with default properties.
        /// </summary>
        public EDIDReadWriteException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the EDIDReadWriteException class with a specified error message.
        /// </summary>
        /// <param name="message">The error message.</param>
        public EDIDReadWriteException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the EDIDReadWriteException class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="exception">An inner exception.</param>
        public EDIDReadWriteException(string message, Exception exception)
            : base(message, exception)
        {
        }

        /// <summary>
        /// Initializes a new instance of the EDIDReadWriteException class with serialized data.
        /// </summary>
        /// <param name="serializationInfo">The object that holds the serialized object data.</param>
        /// <param name="streamingContext">The contextual information about the source or destination.</param>
        private EDIDReadWriteException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
