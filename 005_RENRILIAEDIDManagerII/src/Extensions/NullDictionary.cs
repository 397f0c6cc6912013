using RENRILIA.EDIDManager.II.Contracts.Extensions;
using System.Collections.Generic;

namespace RENRILIA.EDIDManager.II.Extensions
{
    /// <summary>
    /// A dictionary whose indexer returns null for a key it does not hold, instead of throwing.
    /// </summary>
    /// <typeparam name="TKey">The key type.</typeparam>
    /// <typeparam name="TValue">The value type.</typeparam>
    public class NullDictionary<TKey, TValue> : Dictionary<TKey, TValue>, INullDictionary<TKey, TValue> where TValue : class
    {
        /// <summary>
        /// Gets the value stored under the key, or null when there is none; sets the value under the key.
        /// </summary>
        public new TValue this[TKey key]
        {
            get
            {
                TValue value;
                return key != null && TryGetValue(key, out value) ? value : null;
            }
            set
            {
                base[key] = value;
            }
        }
    }
}
