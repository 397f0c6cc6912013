namespace RENRILIA.EDIDManager.II.VMs
{
    using RENRILIA.EDIDManager.II.Contracts;
    using RENRILIA.EDIDManager.II.Contracts.Filters;
    using RENRILIA.EDIDManager.II.Contracts.IO;
    using RENRILIA.EDIDManager.II.Contracts.Services;
    using RENRILIA.EDIDManager.II.Drag_Drop;
    using RENRILIA.EDIDManager.II.Helpers;
    using RENRILIA.EDIDManager.II.Services;
    using RENRILIA.EDIDManager.II.Singletons;
    using RENRILIA.EDIDManager.II.VMs.Data_Repository;
    using RENRILIA.EDIDManager.II.VMs.Filters;
    using RENRILIA.EDIDManager.II.VMs.IO;
    using RENRILIA.EDIDManager.II.VMs.Menus;
    using RENRILIA.Infrastructure.Helpers;
    using RENRILIA.Infrastructure.Logging;
    using RENRILIA.Infrastructure.Services;
    using RENRILIA.Infrastructure.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;

    /// <summary>
    /// Class FavoriteLibraryVM. This class handles all the functionality for the Favorite Library.
    /// </summary>
    public class FavoriteLibraryVM :
        ViewModelBase,
        IEDIDFavoriteLibraryVM
    {
        #region Private Fields

        /// <summary>
        /// The filter applied to the favorite EDIDs.
        /// </summary>
        private IEDIDFilterVM _edidFilterVM;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FavoriteLibraryVM"/> class.
        /// </summary>
        /// <param name="edidData">The edidData.</param>
        public FavoriteLibraryVM(IEDIDDataRepositoryVM edidData, IEDIDFilterVM edidFilterVM)
        {
            EDIDData = edidData;
            _edidFilterVM = edidFilterVM;
            Init();
            InitEvents();
            InitFavoriteFilter();
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the FavoriteEDID drag drop.
        /// </summary>
        /// <value>The FavoriteEDID drag drop.</value>
        public FavoriteDragDrop FavoriteDragDrop { get; set; }

        /// <summary>
        /// Gets or sets the menu.
        /// </summary>
        /// <value>The menu.</value>
        public Infrastructure.Control.IMenuItem Menu { get; set; }

        /// <summary>
        /// The EDID Data for the Model.
        /// </summary>
        public IEDIDDataRepositoryVM EDIDData { get; set; }

        /// <summary>
        /// Backing field for boolean flag that indicates whether this view is
        /// busy processing favorite EDIDs from the library (or is it stable?).
        /// </summary>
        private bool _AreEDIDsLoading = true;

        /// <summary>
        /// Gets a boolean value that indicates whether this view is busy processing
        /// favorite EDIDs from the library (true) or is it stable?.  
        /// 
        /// Used for binding to the UI.
        /// </summary>
        public bool AreEDIDsLoading
        {
            get { return _AreEDIDsLoading; }

            private set
            {
                if (_AreEDIDsLoading == value)
                {
                    return;
                }

                _AreEDIDsLoading = value;

                RaisePropertyChanged(() => AreEDIDsLoading);
            }
        }

        /// <summary>
        /// Gets the Filtered Favorite EDIDs.
        /// This is the collection of EDIDS binded to the favorites datagrid
        /// with the filters from the Filter VM.
        /// </summary>
        public IEnumerable<IEDIDVM> FilteredFavoriteEDIDs
        {
            get
            {
                return this.EDIDData.FavoriteEDIDCollection.ToList().Where(
                    (edid) =>
                    {
                        return _edidFilterVM.ShouldFilter(edid);
                    });
            }
        }

        /// <summary>
        /// Will refresh the filter.
        /// </summary>
        private void RefreshFilter()
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                RaisePropertyChanged(() => FilteredFavoriteEDIDs);
                (this.Menu as FavoriteCopyPasteMenuVM)?
                .ChangeMenuItemsState(this.FilteredFavoriteEDIDs);
            }, true);
        }

        #endregion Properties

        #region Initialization Methods

        /// <summary>
        /// Initialize any object.
        /// </summary>
        private void Init()
        {
            Menu = new FavoriteCopyPasteMenuVM(EDIDData);
            FavoriteDragDrop = new FavoriteDragDrop();
        }

        /// <summary>
        /// Initialize any events.
        /// </summary>
        private void InitEvents()
        {
            EDIDLibrarySingleton.Instance.OnFavortiesActivity
                += EDIDData_OnFavortiesActivity;

            EDIDData.OnEDIDFileSelectionChanged +=
                EDIDData_OnEDIDFileSelectionChanged;

            FavoriteDragDrop.AddtoFavorite +=
                FavoriteDragDrop_AddtoFavorite;

            _edidFilterVM.OnSelectionChanged +=
                EDIDFilterVM_OnSelectionChanged;
        }

        /// <summary>
        /// Capabilities as necessary IF the Favorites List is empty.  
        /// This will happen on initial work on an instance, but will not
        /// happen again on other instances, because the favorites list will be shared
        /// from then on.
        /// </summary>
        private void InitFavoriteFilter()
        {
            if (!this.EDIDData.FavoriteEDIDCollection.ToList().Any())
            {
                var service = GetService<IEDIDLibraryService>();

                if (service.CurrentFavoriteStatus ==
                    EDIDLibraryActivityEventArgs.Status.Stable)
                {
                    service.ResetFavoritesToDefaultAsync();
                }

                return;
            }

            RefreshFilter();
            AreEDIDsLoading = false;
        }
        #endregion Initialization Methods

        #region EventHandlers

        /// <summary>
        /// Events the handler for when EDIDData.SelectedFavoriteEDIDFile changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EDIDData_OnEDIDFileSelectionChanged(object sender, EventArgs e)
        {
            (this.Menu as FavoriteCopyPasteMenuVM)?
                .ChangeMenuItemsState(this.FilteredFavoriteEDIDs);
        }

        /// <summary>
        /// The event handler when then filter is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EDIDFilterVM_OnSelectionChanged(object sender, FilterColumnVM e)
        {
            RefreshFilter();
        }

        /// <summary>
        /// The event handle for when the favorites change.
        /// </summary>
        /// <param name="sender">The EDIDLibrarySingleton (a.k.a the time keeper)
        /// that is notifying us that something changed on the list.</param>
        /// <param name="e">Should not be null, description of what happened.</param>
        private void EDIDData_OnFavortiesActivity(object sender, EDIDLibraryActivityEventArgs e)
        {
            //Establish an error...
            #region Handle the errored activity
            if (e.Error != null)
            {
                LoggerInstance.WriteError(
                    exception: new Exception("EDID library service activity error in mainEDIDBaseVM.", e.Error),
                    category: Category.Exception,
                    priority: 0);

                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    ServiceContainer.Instance.GetService<IMessageBoxService>()
                    .Show(ResourceLocator.GetResourceString("MsgBox_ProcessingFavoriteEDIDsFailedMessage"),
                        ResourceLocator.GetResourceString("Fixed_EDIDMinder"),
                        MessageBoxButton.OK,
                        MessageBoxImage.Hand);
                }
                , true);
            } 
            #endregion

            AreEDIDsLoading = true;

            //Process the filter first.
            RefreshFilter();

            switch (e.State)
            {
                case EDIDLibraryActivityEventArgs.Status.ChangedAdd:
                    {
                        var edidToLookFor = e.ChangedEDIDCollection?.FirstOrDefault();
                        //This method will cause VMs to be saved to
                        //the local collection if they are loaded from the library
                        //or it will save an external EDID file to the local collection.
                        var favEDID = EDIDManagerHelper.Locator.LookUpEDID(
                            edidToLookFor, this.FilteredFavoriteEDIDs, 
                            this._edidFilterVM,
                            ServiceContainer.Instance
                            .GetService<IMessageBoxService>());

                        if (favEDID != null && favEDID.HorizontalResolution != 0 && favEDID.VerticalResolution != 0)
                        {
                            EDIDData.SelectedFavoriteEDIDFile = favEDID ??
                                this.FilteredFavoriteEDIDs.FirstOrDefault() ?? EDIDData.SelectedFavoriteEDIDFile;
                        }
                        (this.Menu as FavoriteCopyPasteMenuVM)?
                        .ChangeMenuItemsState(this.FilteredFavoriteEDIDs);
                    }
                    AreEDIDsLoading = false;
                    break;
                
                case EDIDLibraryActivityEventArgs.Status.InitCompleted:
                    //This case is to handle the selected EDID even if it does not get updated.
                    if (EDIDData.SelectedFavoriteEDIDFile == null)
                    {
                        EDIDData.SelectedFavoriteEDIDFile = this.FilteredFavoriteEDIDs.FirstOrDefault() ??
                            EDIDData.SelectedFavoriteEDIDFile;
                    }

                    AreEDIDsLoading = false;
                    break;

                case EDIDLibraryActivityEventArgs.Status.Uninitialized:
                case EDIDLibraryActivityEventArgs.Status.InitStarted:
                case EDIDLibraryActivityEventArgs.Status.ChangedRemove:
                case EDIDLibraryActivityEventArgs.Status.Stable:
                case EDIDLibraryActivityEventArgs.Status.InProgress:
                case EDIDLibraryActivityEventArgs.Status.MissingLibrary:
                    //Nothing is really needed here.
                    AreEDIDsLoading = false;
                    break;
                default:
                    throw new NotImplementedException(
                        "EDIDData_OnFavortiesActivity doesn't handle enum type "
                        + e.State.ToString());
            }
        }
        
        /// <summary>
        /// This method handles the event for when something is added to the
        /// favorites library from the drag and drop event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FavoriteDragDrop_AddtoFavorite(object sender, EventArgs e)
        {
            var service = ServiceContainer.Instance.GetService<IMessageBoxService>();

            if (sender is IEDIDOutputVM)
            {
                var output = sender as IEDIDOutputVM;

                var edidFile = output.EDIDContent.EDIDParameter.EDID.EDIDFile;
                if (this.EDIDData.FavoriteEDIDCollection.ToList().Contains(edidFile, new Comparer.EDIDEqualityComparer()))
                {
                    //If it's in the favorites, select it from the favorites
                    EDIDData.SelectedFavoriteEDIDFile = EDIDData.FavoriteEDIDCollection.Where(edidVM => edidVM.Equals(edidFile)).First();
                }
                else if (this.EDIDData.AvailableEDIDCollection.ToList().Contains(edidFile, new Comparer.EDIDEqualityComparer()))
                {
                    //If it's in the Available, select it from the available
                    var edid = EDIDData.AvailableEDIDCollection.Where(availableEDID => edidFile.Equals(availableEDID)).First() as IEDIDFileVM;

                    //Also, add the selection to the favorites.
                    EDIDLibrarySingleton.Instance.UpdateFavorites(ChangeType.Add, edid);
                }
                else
                {
                    //Instead of Keeping the temporary VM around, save it to a new EDID File
                    output.EDIDContent.SaveEDID.Execute(null);

                    //Also, add the selection to the favorites.
                    EDIDLibrarySingleton.Instance.UpdateFavorites(ChangeType.Add, edidFile);
                }
            }
            else if (sender is IEDIDFileVM)
            {
                var edidFile = sender as IEDIDFileVM;

                if (this.EDIDData.FavoriteEDIDCollection.ToList().Contains(edidFile, new Comparer.EDIDEqualityComparer()))
                {
                    //If it's in the favorites, select it from the favorites
                    EDIDData.SelectedFavoriteEDIDFile = EDIDData.FavoriteEDIDCollection.Where(edidVM => edidVM.Equals(edidFile)).First();
                }
                else
                {
                    // Otherwise add this edid to favorites.
                    EDIDLibrarySingleton.Instance.UpdateFavorites(ChangeType.Add, edidFile);
                }
            }
            else
            {
                service.Show(ResourceLocator.GetResourceString("MsgBox_OnlyEdidFileCanAddedToFavorites"),
                    ResourceLocator.GetResourceString("Fixed_EDIDMinder"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
            }
        }
        #endregion EventHandlers

        #region CleanUp

        /// <summary>
        /// Cleans up.
        /// </summary>
        protected override void CleanUp()
        {
            if (this.FavoriteDragDrop != null)
            {
                this.FavoriteDragDrop.AddtoFavorite -= FavoriteDragDrop_AddtoFavorite;
            }

            if (this.EDIDData != null)
            {
                EDIDLibrarySingleton.Instance.OnFavortiesActivity
                    -= EDIDData_OnFavortiesActivity;
                EDIDData.OnEDIDFileSelectionChanged
                    -= EDIDData_OnEDIDFileSelectionChanged;
            }

            _edidFilterVM.OnSelectionChanged -= EDIDFilterVM_OnSelectionChanged;

            base.CleanUp();

            this.Menu?.Dispose();

            this.Menu = null;
            this.FavoriteDragDrop = null;
            EDIDData = null;
            _edidFilterVM = null;
        }

        #endregion
    }
}
