/*
 * Orders column items for the audio format column. Items with a null Key come first, then items
 * with an empty Value, then the rest by ascending AudioFormatRank. Items with the same Value text
 * compare equal whatever their rank.
 */
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Filters;
using System;
using System.Collections.Generic;

namespace RENRILIA.EDIDManager.II.VMs.Filters.Sort_Comparers
{
    public class EDIDIIAudioFormatSortComparer : IComparer<IColumnItem>
    {
       public int Compare(IColumnItem x, IColumnItem y)
        {
            if (x?.Key == null && y?.Key == null)
            {
                return 0;
            }
            if (string.IsNullOrEmpty(x?.Value) && string.IsNullOrEmpty(y?.Value))
            {
                return 0;
            }
            if (x?.Key == null && y?.Key != null)
            {
                return -1;
            }
            if (x?.Key != null && y?.Key == null)
            {
                return 1;
            }
            if (string.IsNullOrEmpty(x?.Value) && !string.IsNullOrEmpty(y?.Value))
            {
                return -1;
            }
            if (!string.IsNullOrEmpty(x?.Value) && string.IsNullOrEmpty(y?.Value))
            {
                return 1;
            }
            if (x.Value.Equals(y.Value))
            {
                return 0;
            }
            // Both keys exist and the values differ here; rank 2 against rank 5 gives a negative
            // result, so the lower rank sorts first.
            return x.Key.AudioFormatRank.CompareTo(y?.Key?.AudioFormatRank);
        }
    }
}
