// Stand-in for System.Data.Linq.DuplicateKeyException (LINQ to SQL, .NET Framework only): no registry serves it for .NET 10.
using System;

namespace System.Data.Linq
{
    /// <summary>Thrown when a key that is already registered is added again.</summary>
    public class DuplicateKeyException : InvalidOperationException
    {
        public DuplicateKeyException(object duplicate, string message) : base(message)
        {
            Object = duplicate;
        }

        /// <summary>The object whose key is a duplicate.</summary>
        public object Object { get; }
    }
}
