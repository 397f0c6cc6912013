/*
 * Keeps the live collection and a snapshot of what it held at the last save, and IsDirty compares
 * the two in order, so reordering the items makes it dirty and moving them back clears that again.
 * Add, AddRange and RemoveAll change both lists and so do not make it dirty; the Dirty methods
 * change only the live one. Items that are IDirtyable are watched through PropertyChanged, so a
 * change to their IsDirty or IsSavable is passed on. Save saves the dirty, savable items and then
 * takes the live collection as the new snapshot.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.Infrastructure.ViewModels
{
    /// <summary>
    /// Tracks edits over a collection: it is dirty when it was marked dirty, when the collection differs
    /// from what it held at the last save, or when an item that is itself dirtyable is dirty. Save saves
    /// the dirty items and takes the collection as the saved state.
    /// </summary>
    public class DirtyableObserverVM<T> : ViewModel, IDirtyable
    {
        private readonly ObservableCollection<T> _items = new ObservableCollection<T>();
        /// <summary>
        /// Compared with the default equality of T.
        /// </summary>
        private List<T> _savedItems = new List<T>();
        private bool _markedDirty;

        public IEnumerable<T> DirtyableCollection => _items;

        public virtual string DescriptorHeader { get; set; }

        /// <summary>
        /// Example: saved [A, B], live [B, A] gives dirty; DirtyMoveUpIdx(1) brings back [A, B],
        /// and that is clean unless the view model was marked dirty or an item is dirty.
        /// </summary>
        public bool IsDirty => _markedDirty || !_items.SequenceEqual(_savedItems) || _items.OfType<IDirtyable>().Any(i => i.IsDirty);

        /// <summary>
        /// True when no item is dirtyable, including when the collection is empty.
        /// </summary>
        public bool IsSavable => _items.OfType<IDirtyable>().All(i => i.IsSavable);

        /// <summary>Adds an item as part of the saved state and observes it.</summary>
        public void Add(T item)
        {
            _items.Add(item);
            // Appended to the snapshot as well. After a DirtyAdd this does not make it clean:
            // saved [A], live [A, X]; Add(B) gives live [A, X, B] and saved [A, B], which is still
            // dirty.
            _savedItems.Add(item);
            Observe(item);
            RaiseDirtyChanged();
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        /// <summary>Forgets all items, saved state included.</summary>
        public void RemoveAll()
        {
            // Clears the snapshot first, so both lists end up empty; afterwards IsDirty equals the
            // mark alone.
            _savedItems.Clear();
            DirtyRemoveAll();
        }

        public void DirtyAdd(T item)
        {
            _items.Add(item);
            Observe(item);
            RaiseDirtyChanged();
        }

        public void DirtyRemove(T item)
        {
            // Removes the first equal item only.
            if (_items.Remove(item))
            {
                Unobserve(item);
                RaiseDirtyChanged();
            }
        }

        public void DirtyRemoveIdx(int index)
        {
            // An index out of range is ignored.
            if (index < 0 || index >= _items.Count) { return; }
            DirtyRemove(_items[index]);
        }

        public void DirtyRemoveAll()
        {
            // Copied before clearing so that each removed item can be unobserved afterwards.
            var removed = _items.ToList();
            _items.Clear();
            foreach (var item in removed)
            {
                Unobserve(item);
            }
            RaiseDirtyChanged();
        }

        public void DirtyMoveUpIdx(int index)
        {
            // Index 0 is ignored because that item is already first.
            if (index <= 0 || index >= _items.Count) { return; }
            _items.Move(index, index - 1);
            RaiseDirtyChanged();
        }

        public void DirtyMoveDownIdx(int index)
        {
            // The last index is ignored because that item is already last.
            if (index < 0 || index >= _items.Count - 1) { return; }
            _items.Move(index, index + 1);
            RaiseDirtyChanged();
        }

        public void MarkDirty()
        {
            // The mark stays until Save; removing all items does not clear it.
            _markedDirty = true;
            RaiseDirtyChanged();
        }

        public virtual void Save()
        {
            // Dirty items that are not savable are skipped, yet the snapshot is still taken, so
            // such items keep IsDirty true.
            foreach (var item in _items.OfType<IDirtyable>().Where(i => i.IsDirty && i.IsSavable).ToList())
            {
                item.Save();
            }
            // A new list, so later edits to the live collection never touch the snapshot.
            _savedItems = _items.ToList();
            _markedDirty = false;
            RaiseDirtyChanged();
        }

        protected override void CleanUp()
        {
            // Only items still in the collection are unsubscribed here.
            foreach (var dirtyable in _items.OfType<IDirtyable>())
            {
                dirtyable.PropertyChanged -= Item_PropertyChanged;
            }
            base.CleanUp();
        }

        private void Observe(T item)
        {
            var dirtyable = item as IDirtyable;
            if (dirtyable != null)
            {
                // Removing before adding keeps a single subscription for an item that is added
                // twice.
                dirtyable.PropertyChanged -= Item_PropertyChanged;
                dirtyable.PropertyChanged += Item_PropertyChanged;
            }
        }

        private void Unobserve(T item)
        {
            var dirtyable = item as IDirtyable;
            // An item still present as a duplicate keeps its subscription: with [A, A],
            // DirtyRemove(A) leaves [A], and A is still watched.
            if (dirtyable != null && !_items.Contains(item))
            {
                dirtyable.PropertyChanged -= Item_PropertyChanged;
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes of an item are ignored.
            if (e.PropertyName == nameof(IsDirty) || e.PropertyName == nameof(IsSavable))
            {
                RaiseDirtyChanged();
            }
        }

        private void RaiseDirtyChanged()
        {
            // Nothing is raised while the view model is being disposed or after it has been
            // disposed.
            if (IsDisposing || IsDisposed) { return; }
            RaisePropertyChanged(nameof(IsDirty));
            RaisePropertyChanged(nameof(IsSavable));
        }
    }

    /// <summary>Dirty tracking over items of any type.</summary>
    public class DirtyableObserverVM : DirtyableObserverVM<object>
    {
    }
}
