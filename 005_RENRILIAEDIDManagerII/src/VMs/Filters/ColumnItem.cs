/*
 * Holds one option shown in a filter column: its display text, the EDID view model it came from as
 * Key, and a CanShow flag that stays settable after construction.
 */
using RENRILIA.EDIDManager.II.Comparer;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Filters;
using RENRILIA.EDIDManager.II.VMs.Event_Args;

namespace RENRILIA.EDIDManager.II.VMs.Filters
{
    public class ColumnItem : IColumnItem
    {
        public bool CanShow { get; set; }
        public string Value { get; }
        public IEDIDVM Key { get; }

        public ColumnItem(bool canShow, IEDIDVM key, string displayValue)
        {
            CanShow = canShow;
            Key = key;
            Value = displayValue;
        }
    }
}
