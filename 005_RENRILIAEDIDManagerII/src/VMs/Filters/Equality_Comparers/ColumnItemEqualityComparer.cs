/*
 * Compares column items by their Value text alone, ignoring Key, using an ordinal string
 * comparison.
 */
using RENRILIA.EDIDManager.II.Contracts.Filters;
using System.Collections.Generic;

namespace RENRILIA.EDIDManager.II.VMs.Filters.Equality_Comparers
{
    public class ColumnItemEqualityComparer : IEqualityComparer<IColumnItem>
    {
        public bool Equals(IColumnItem item1, IColumnItem item2)
        {
            // A null item counts as having no value, so two valueless items are equal and a
            // valueless item never equals one with text.
            if (string.IsNullOrEmpty(item1?.Value) || string.IsNullOrEmpty(item2?.Value))
            {
                return string.IsNullOrEmpty(item1?.Value) && string.IsNullOrEmpty(item2?.Value);
            }
            return item1.Value.Equals(item2.Value);
        }

        public int GetHashCode(IColumnItem item)
        {
            // Null, empty and whitespace-only values all hash to 0; equal values still share a
            // hash.
            if (!string.IsNullOrWhiteSpace(item?.Value))
            {
                return item.Value.GetHashCode();
            }
            return 0;
        }
    }
}
