/*
 * Holds the options of one filter column and the option selected in it. ShouldFilter hands the
 * selected option and DefaultItem to the IFilterStrategy, which decides whether an EDID passes.
 * UpdateFilters rebuilds the options under a lock, in a way that depends on the change type, and
 * Reset makes every option visible again under the same lock. Every rebuild goes through
 * PublishItems, which swaps in a new list with DefaultItem first. A selection change raises
 * PropertyChanged and then OnSelectionChanged, and a selection that has to fall back to
 * DefaultItem is set only after the lock is released.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Filters;
using RENRILIA.EDIDManager.II.Helpers;
using RENRILIA.EDIDManager.II.VMs.Event_Args;
using RENRILIA.EDIDManager.II.VMs.Filters.Equality_Comparers;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.EDIDManager.II.VMs.Filters
{
    /// <summary>
    /// One column of the EDID filter (resolution, refresh rate, video or audio format):
    /// its options, built from the EDIDs shown, and the option selected.
    /// </summary>
    public class FilterColumnVM : ViewModelBase, IFilterColumnVM
    {
        /// <summary>
        /// The order in which a column was filtered: unfiltered, or the first to the fourth filtered column.
        /// </summary>
        public enum eState
        {
            unfiltered,
            first,
            second,
            third,
            fourth
        }

        #region Fields
        /// <summary>
        /// Reset and UpdateFilters hold this lock while they build and publish _items; the
        /// SelectedItem setter and readers of Items do not take it.
        /// </summary>
        private readonly object _syncRoot = new object();
        private IFilterStrategy _strategy;
        private IComparer<IColumnItem> _comparer;
        /// <summary>
        /// Never edited after it is published: PublishItems replaces it with a new list, though the
        /// CanShow flags of its items are changed in place.
        /// </summary>
        private IList<ColumnItem> _items;
        private ColumnItem _selectedItem;
        #endregion

        #region Events
        public event EventHandler<ColumnItem> OnSelectionChanged;
        #endregion

        #region Properties
        public string Name { get; private set; }

        /// <summary>
        /// The option that lets every EDID through ("All").
        /// </summary>
        public ColumnItem DefaultItem { get; private set; }

        public eState SelectionState { get; set; }

        public IEnumerable<ColumnItem> Items => _items;

        public ColumnItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Null is ignored, so the column always has a selection; setting the item already
                // selected raises nothing.
                if (value == null || value == _selectedItem)
                {
                    return;
                }

                _selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);
                // Listeners get the new item, after bound views have been told of the change.
                OnSelectionChanged?.Invoke(this, value);
            }
        }
        #endregion

        #region Constructor
        public FilterColumnVM(string name, IFilterStrategy strategy, IComparer<IColumnItem> comparer)
        {
            Name = name;
            _strategy = strategy ?? throw new ArgumentNullException(nameof(strategy));
            _comparer = comparer;

            DefaultItem = new ColumnItem(true, null, EdidManagerGlobal.Constants.DefaultFilterOptionString);
            _selectedItem = DefaultItem;
            _items = new List<ColumnItem> { DefaultItem };
        }
        #endregion

        #region Methods
        /// <summary>
        /// Whether the EDID passes the option selected in this column.
        /// </summary>
        public bool ShouldFilter(IEDIDVM edid)
        {
            // DefaultItem is passed along with the selection; how the two are compared is up to
            // the strategy.
            return _strategy.CompareColumnItemToEdid(SelectedItem, edid, DefaultItem);
        }

        /// <summary>
        /// Shows every option again; without maintainSelection the column goes back to its default option.
        /// </summary>
        public void Reset(bool maintainSelection = true)
        {
            lock (_syncRoot)
            {
                foreach (var item in _items)
                {
                    item.CanShow = true;
                }

                // The same items are published again as a new sorted list so that bound views pick
                // up the CanShow changes.
                PublishItems(_items);
            }

            // The selection is reset after the lock is released, so OnSelectionChanged handlers
            // run outside it.
            if (!maintainSelection)
            {
                SelectedItem = DefaultItem;
            }
        }

        public void OnContentChanged(EDIDFilterArgs args)
        {
            UpdateFilters(args);
        }

        /// <summary>
        /// Updates the options from the EDIDs that were created, added, removed,
        /// or that pass the filters selected before this column (re_evaluate: other options are hidden).
        /// </summary>
        public void UpdateFilters(EDIDFilterArgs args)
        {
            // Null args or a null collection yields an empty list, and null EDIDs are dropped.
            var edids = args?.ChangedCollection?.Where(edid => edid != null).ToList() ?? new List<IEDIDVM>();
            bool selectionRemoved = false;

            lock (_syncRoot)
            {
                var items = _items.ToList();

                // With null args no case matches, and the current options are only republished.
                switch (args?.Type)
                {
                    case EDIDFilterArgs.eChangeType.create:
                        // The old options are thrown away, but the current selection is kept even
                        // if none of the new EDIDs yields it. For example, if "1280x720" is
                        // selected and the new EDIDs are all 1920x1080, both options are listed.
                        items = new List<ColumnItem> { DefaultItem };
                        if (_selectedItem != DefaultItem)
                        {
                            items.Add(_selectedItem);
                        }
                        AddItems(items, edids);
                        break;

                    case EDIDFilterArgs.eChangeType.added:
                        AddItems(items, edids);
                        break;

                    case EDIDFilterArgs.eChangeType.removed:
                        // Options are matched by display name, so an option goes when any removed
                        // EDID has the same name as its Value; the default option never goes.
                        var removedValues = edids.Select(edid => _strategy.GetDisplayName(edid)).ToList();
                        // Only flagged here; the selection moves to DefaultItem after the lock is
                        // released.
                        selectionRemoved = _selectedItem != DefaultItem && removedValues.Contains(_selectedItem.Value);
                        items.RemoveAll(item => item != DefaultItem && removedValues.Contains(item.Value));
                        break;

                    case EDIDFilterArgs.eChangeType.re_evaluate:
                        foreach (var item in items)
                        {
                            // Here args carries the EDIDs that pass the columns filtered earlier.
                            // An option stays visible only if at least one of those EDIDs matches
                            // it, but the default and the selected option are always shown.
                            item.CanShow = item == DefaultItem || item == _selectedItem ||
                                           edids.Any(edid => _strategy.CompareColumnItemToEdid(item, edid, DefaultItem));
                        }
                        break;
                }

                PublishItems(items);
            }

            if (selectionRemoved)
            {
                SelectedItem = DefaultItem;
            }
        }

        private void AddItems(List<ColumnItem> items, IEnumerable<IEDIDVM> edids)
        {
            var comparer = new ColumnItemEqualityComparer();

            foreach (var edid in edids)
            {
                var newItem = new ColumnItem(true, edid, _strategy.GetDisplayName(edid));
                // EDIDs with an empty display name add nothing, and ColumnItemEqualityComparer
                // keeps out duplicates of options already listed.
                if (!string.IsNullOrEmpty(newItem.Value) && !items.Contains(newItem, comparer))
                {
                    items.Add(newItem);
                }
            }
        }

        /// <summary>
        /// Publishes a new, sorted list (the default option first), so that views bound to Items refresh.
        /// </summary>
        private void PublishItems(IEnumerable<ColumnItem> items)
        {
            var others = items.Where(item => item != DefaultItem);
            if (_comparer != null)
            {
                // The cast is needed because the comparer compares IColumnItem. Without a
                // comparer, the options keep the order in which they were added.
                others = others.OrderBy(item => (IColumnItem)item, _comparer);
            }

            // ToList runs the query now, so the published list is fixed and unaffected by later
            // changes to items.
            _items = new List<ColumnItem> { DefaultItem }.Concat(others).ToList();
            RaisePropertyChanged(() => Items);
        }
        #endregion

        #region CleanUp
        protected override void CleanUp()
        {
            // Subscribers are dropped before the base cleanup runs.
            OnSelectionChanged = null;
            base.CleanUp();
            _strategy = null;
            _comparer = null;
        }
        #endregion
    }
}
