/*
 * Minimal dictionary contract with Add and an indexer, limited to reference-type values.
 */
namespace RENRILIA.EDIDManager.II.Contracts.Extensions
{
    public interface INullDictionary<TKey, TValue> where TValue : class
    {
        void Add(TKey key, TValue value);
        TValue this[TKey key] { get; set; }
    }
}
