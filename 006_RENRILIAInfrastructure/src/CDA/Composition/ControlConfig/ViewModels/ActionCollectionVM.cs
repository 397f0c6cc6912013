/*
 * Holds one category of actions as a view model: a category string, the observable list of
 * ActionVM items available under it, and the item currently selected in the UI. All three
 * properties follow the same pattern. The setter skips unchanged values and lets subscribers veto
 * the change through a changing event. It then stores the value and, unless the object is
 * disposing or disposed, raises a changed event and a property-change notification. Subscribers
 * attach through the *Weak event accessors, which register wrapped handlers on private delegates.
 * The constructor sets the category before it creates the empty action list.
 */
namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.ViewModels
{
    using System;
    using RENRILIA.Infrastructure.ViewModels;
    using RENRILIA.Infrastructure.Helpers;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Each attribute names one of the three properties implemented in the regions below, together
    /// with its type.
    /// </summary>
    [Snippets.SnippetPropVM(propertyName = "Category", type = "string")]
    [Snippets.SnippetPropVM(propertyName = "AvailableActions", type = "ObservableCollection<ActionVM>")]
    [Snippets.SnippetPropVM(propertyName = "SelectedAvailableActionUI", type = "ActionVM")]
    public class ActionCollectionVM : ViewModelBase
    {
        public ActionCollectionVM(string category)
        {
            // Category is set through its setter before anything else. No handlers can be attached
            // yet, so the change can't be vetoed and only the property notification is raised. A
            // null category leaves the field null and raises nothing, because null != null is
            // false.
            Category = category;
            // Before this call AvailableActions is null; after it, the list starts out empty.
            InstantiateProperties();
            InitializeCommands();
            InitializeDictionaries();
            SubscribetoEvents();                 
        }

        private void InstantiateProperties()
        {
            // Assigned through the setter, so it runs the same change steps as any later
            // assignment, with null passed as the old value.
            AvailableActions = new ObservableCollection<ActionVM>();
            
        }

        private void InitializeDictionaries()
        {
        }

        private void InitializeCommands()
        {
        }

        private void SubscribetoEvents()
        {
        }

        private void UnsubscribeFromEvents()
        {
        }

        /// <summary>
        /// Unsubscribing comes first, as the counterpart of SubscribetoEvents in the constructor;
        /// the base class cleanup runs after it.
        /// </summary>
        protected override void CleanUp()
        {
            UnsubscribeFromEvents();
            base.CleanUp();
        }

        public bool IsInactivity
        {
            // Uses string ==, an exact ordinal, case-sensitive match. For example, "inactivity-s"
            // gives true, while "Inactivity-S" or a null Category gives false.
            get { return Category == "inactivity-s"; }
        }

        #region Weakified Properties & Events    

        /// <summary>
        /// Property: Category
        /// </summary>
        private string _Category;

        /// <summary>
        /// Event: Raised when setting Category; useful to perform additional logic before setting
        /// </summary>
        private EventHandler<PropertyChangingArgs<string>> _CategoryChanging;

        /// <summary>
        /// Event: Raised after Category is set; useful to perform additional logic after setting
        /// </summary>
        private EventHandler<PropertyChangedArgs<string>> _CategoryChanged;

        /// <summary>
        /// Gets or sets Category
        /// </summary>
        public string Category
        {
            get { return _Category; }
            set
            {
                // String != compares contents, so assigning an equal string held in a different
                // instance changes nothing and raises no events.
                if (_Category != value)
                {
                    var oldValue = _Category;
                    // Changing handlers receive the old and new values and can set Cancel on these
                    // args to veto the change.
                    var changingArgs = new PropertyChangingArgs<string>(oldValue, value);
                    if (_CategoryChanging != null)
                    {
                        _CategoryChanging(this, changingArgs);
                    }

                    // On a veto the field keeps its old value, and neither the changed event nor
                    // the property notification is raised.
                    if (changingArgs.Cancel)
                    {
                        return;
                    }

                    _Category = value;
                    // The new value is already stored at this point. During or after disposal the
                    // assignment still takes effect, but no subscriber or binding is notified.
                    if (IsDisposing || IsDisposed)
                    {
                        return;
                    }

                    // Changed handlers get the old value and the stored one, and they run before
                    // RaisePropertyChanged.
                    if (_CategoryChanged != null)
                    {
                        _CategoryChanged(this, new PropertyChangedArgs<string>(oldValue, _Category));
                    }

                    RaisePropertyChanged(() => Category);
                }
            }
        }

        public event EventHandler<PropertyChangingArgs<string>> CategoryChangingWeak
        {
            // The caller's handler goes to WeakEventHandler.MakeWeak along with a callback that
            // removes the resulting wrapper from _CategoryChanging. That wrapper, not the caller's
            // delegate, is what gets added.
            add { _CategoryChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<string>>(value, eh => _CategoryChanging -= eh); }
            // Because the stored delegate is the wrapper rather than value, removal asks
            // WeakEventHandler.Unregister, given the current delegate and the caller's handler,
            // for what to subtract.
            remove { _CategoryChanging -= WeakEventHandler.Unregister(_CategoryChanging, value); }
        }

        public event EventHandler<PropertyChangedArgs<string>> CategoryChangedWeak
        {
            add { _CategoryChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<string>>(value, eh => _CategoryChanged -= eh); }
            remove { _CategoryChanged -= WeakEventHandler.Unregister(_CategoryChanged, value); }
        }

        #endregion  

        #region Weakified Properties & Events    

        /// <summary>
        /// Property: AvailableActions
        /// </summary>
        private ObservableCollection<ActionVM> _AvailableActions;

        /// <summary>
        /// Event: Raised when setting AvailableActions; useful to perform additional logic before setting
        /// </summary>
        private EventHandler<PropertyChangingArgs<ObservableCollection<ActionVM>>> _AvailableActionsChanging;

        /// <summary>
        /// Event: Raised after AvailableActions is set; useful to perform additional logic after setting
        /// </summary>
        private EventHandler<PropertyChangedArgs<ObservableCollection<ActionVM>>> _AvailableActionsChanged;

        /// <summary>
        /// Gets or sets AvailableActions
        /// </summary>
        public ObservableCollection<ActionVM> AvailableActions
        {
            get { return _AvailableActions; }
            set
            {
                // Unlike Category, this check is by reference. Assigning a different collection
                // instance that holds identical items still counts as a change and notifies.
                if (!ReferenceEquals(_AvailableActions, value))
                {
                    var oldValue = _AvailableActions;
                    var changingArgs = new PropertyChangingArgs<ObservableCollection<ActionVM>>(oldValue, value);
                    if (_AvailableActionsChanging != null)
                    {
                        _AvailableActionsChanging(this, changingArgs);
                    }

                    if (changingArgs.Cancel)
                    {
                        return;
                    }

                    // The setter only sees whole-collection swaps. Adding or removing items inside
                    // the current collection is reported by ObservableCollection itself, not
                    // through these events.
                    _AvailableActions = value;
                    if (IsDisposing || IsDisposed)
                    {
                        return;
                    }

                    if (_AvailableActionsChanged != null)
                    {
                        _AvailableActionsChanged(this, new PropertyChangedArgs<ObservableCollection<ActionVM>>(oldValue, _AvailableActions));
                    }

                    RaisePropertyChanged(() => AvailableActions);
                }
            }
        }

        public event EventHandler<PropertyChangingArgs<ObservableCollection<ActionVM>>> AvailableActionsChangingWeak
        {
            // Same wrapping as for Category, applied to the AvailableActions delegates.
            add { _AvailableActionsChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<ObservableCollection<ActionVM>>>(value, eh => _AvailableActionsChanging -= eh); }
            remove { _AvailableActionsChanging -= WeakEventHandler.Unregister(_AvailableActionsChanging, value); }
        }

        public event EventHandler<PropertyChangedArgs<ObservableCollection<ActionVM>>> AvailableActionsChangedWeak
        {
            add { _AvailableActionsChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<ObservableCollection<ActionVM>>>(value, eh => _AvailableActionsChanged -= eh); }
            remove { _AvailableActionsChanged -= WeakEventHandler.Unregister(_AvailableActionsChanged, value); }
        }

        #endregion  

        #region Weakified Properties & Events    

        /// <summary>
        /// Property: SelectedAvailableActionUI
        /// </summary>
        private ActionVM _SelectedAvailableActionUI;

        /// <summary>
        /// Event: Raised when setting SelectedAvailableActionUI; useful to perform additional logic before setting
        /// </summary>
        private EventHandler<PropertyChangingArgs<ActionVM>> _SelectedAvailableActionUIChanging;

        /// <summary>
        /// Event: Raised after SelectedAvailableActionUI is set; useful to perform additional logic after setting
        /// </summary>
        private EventHandler<PropertyChangedArgs<ActionVM>> _SelectedAvailableActionUIChanged;

        /// <summary>
        /// Gets or sets SelectedAvailableActionUI
        /// </summary>
        public ActionVM SelectedAvailableActionUI
        {
            get { return _SelectedAvailableActionUI; }
            set
            {
                // Selecting the same ActionVM instance again does nothing. Setting null to clear a
                // selection counts as a change and notifies.
                if (!ReferenceEquals(_SelectedAvailableActionUI, value))
                {
                    var oldValue = _SelectedAvailableActionUI;
                    var changingArgs = new PropertyChangingArgs<ActionVM>(oldValue, value);
                    if (_SelectedAvailableActionUIChanging != null)
                    {
                        _SelectedAvailableActionUIChanging(this, changingArgs);
                    }

                    if (changingArgs.Cancel)
                    {
                        return;
                    }

                    _SelectedAvailableActionUI = value;
                    if (IsDisposing || IsDisposed)
                    {
                        return;
                    }

                    if (_SelectedAvailableActionUIChanged != null)
                    {
                        _SelectedAvailableActionUIChanged(this, new PropertyChangedArgs<ActionVM>(oldValue, _SelectedAvailableActionUI));
                    }

                    // The general notification comes last, after the typed changed handlers have
                    // run.
                    RaisePropertyChanged(() => SelectedAvailableActionUI);
                }
            }
        }

        public event EventHandler<PropertyChangingArgs<ActionVM>> SelectedAvailableActionUIChangingWeak
        {
            add { _SelectedAvailableActionUIChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<ActionVM>>(value, eh => _SelectedAvailableActionUIChanging -= eh); }
            remove { _SelectedAvailableActionUIChanging -= WeakEventHandler.Unregister(_SelectedAvailableActionUIChanging, value); }
        }

        public event EventHandler<PropertyChangedArgs<ActionVM>> SelectedAvailableActionUIChangedWeak
        {
            add { _SelectedAvailableActionUIChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<ActionVM>>(value, eh => _SelectedAvailableActionUIChanged -= eh); }
            remove { _SelectedAvailableActionUIChanged -= WeakEventHandler.Unregister(_SelectedAvailableActionUIChanged, value); }
        }

        #endregion  
     } 
}
