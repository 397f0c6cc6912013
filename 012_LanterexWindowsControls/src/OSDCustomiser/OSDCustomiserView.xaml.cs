/*
 * Builds an editor for an on-screen-display icon grid: a WPF control that is its own binding
 * source, combining plain properties that raise PropertyChanged with dependency properties set by
 * the host. At construction, Initialise works out the grid size, builds a blank editable grid
 * (CustomIcons), parses the current menu and the available icons from comma-separated two-line
 * text, and wires up commands and drop handlers. Every edit goes through UpdateCustomIcon, which
 * replaces one slot, moves the selection and rewrites CustomIconsOutput in the same two-line text
 * format. Slots are interleaved: even indices form the first column (the first text line) and odd
 * indices the second. Changing the row or column selection rebuilds the grid and empties it.
 */
using Lanterex.Windows.Controls.Command;
using Lanterex.Windows.Controls.OSDCustomiser.Models;
using Lanterex.Windows.Controls.OSDCustomiser.ViewModels;
using Lanterex.Windows.Controls.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace Lanterex.Windows.Controls.OSDCustomiser
{
    /// <summary>
    ///     Interaction logic for OSDCustomiserView.xaml
    /// </summary>
    public partial class OSDCustomiserView : INotifyPropertyChanged
    {
        #region Properties

        #region View Model

        /// <summary>
        /// Dropdown choices for the grid height. InitializeRowsAndColumns rebuilds this as a new
        /// collection and announces it by name, because the auto-property raises no notification of
        /// its own.
        /// </summary>
        public ObservableCollection<int> RowNumberCandidates { get; set; }
        /// <summary>
        /// Column choices, built the same way as RowNumberCandidates, from 1 up to
        /// MaxPossibleColumns.
        /// </summary>
        public ObservableCollection<int> ColumnNumberCandidates { get; set; }

        /// <summary>
        /// The editable grid, with one CustomIconVM per slot, indexed 0 to rows*columns-1. Each
        /// slot's Index must equal its position, because UpdateCustomIcon writes back to
        /// CustomIcons[icon.Index]. The instance is created once and then cleared and refilled, so
        /// bindings keep the same collection.
        /// </summary>
        public ObservableCollection<CustomIconVM> CustomIcons { get; set; }
        /// <summary>
        /// The menu shown for reference, parsed by FillUpIcons from CurrentIconsInput, DefaultMenu
        /// or _defaultMenu. Only InitializeCurrentIcons fills it; no edit path writes to it.
        /// </summary>
        public ObservableCollection<CustomIconVM> CurrentIcons { get; set; }
        /// <summary>
        /// Holds one item, the trash bin image. The drag handlers swap that item between Trash and
        /// TrashHover at index 0.
        /// </summary>
        public ObservableCollection<IconVMBase> TrashIcons { get; set; }
        /// <summary>
        /// Target slot for AddIconCommand. UpdateCustomIcon moves it to the first empty slot after
        /// each change. Setting it raises no change notification.
        /// </summary>
        public CustomIconVM SelectedCustomIcon { get; set; }
        /// <summary>
        /// The palette of icons the user can add. InitializeAvailableIcons replaces it with a new
        /// collection on every call, which is why that method announces "AvailableIcons" by name.
        /// </summary>
        public ObservableCollection<IconVMBase> AvailableIcons { get; set; }

        /// <summary>
        /// Source icon for AddIconCommand; it is set to the first available icon whenever the
        /// palette is not empty.
        /// </summary>
        public IconVMBase SelectedAvailableIcon { get; set; }

        public ICommand AddIconCommand { get; set; }
        public ICommand ClearIconCommand { get; set; }

        /// <summary>
        /// Backing field. The setter compares against it, so an unchanged value raises neither the
        /// private event nor PropertyChanged, and the grid is not rebuilt.
        /// </summary>
        private int _selectedNumberOfRows;

        public int SelectedNumberOfRows
        {
            get { return _selectedNumberOfRows; }
            set
            {
                if (value != _selectedNumberOfRows)
                {
                    _selectedNumberOfRows = value;
                    // Raised before PropertyChanged. Once InitializeRowsAndColumns has subscribed,
                    // this rebuilds CustomIcons as an empty grid of the new size, discarding any
                    // placed icons.
                    _selectedNumberOfRowsChanged?.Invoke(this, EventArgs.Empty);
                    OnPropertyChanged();
                }
            }
        }

        private int _selectedNumberOfColumns;

        public int SelectedNumberOfColumns
        {
            get { return _selectedNumberOfColumns; }
            set
            {
                if (value != _selectedNumberOfColumns)
                {
                    _selectedNumberOfColumns = value;
                    _selectedNumberOfColumnsChanged?.Invoke(this, EventArgs.Empty);
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Column count of the read-only current menu, taken from the dimensions FillUpIcons
        /// returns: 1 or 2.
        /// </summary>
        private int _currentMenuNumberOfColumns;

        public int CurrentMenuNumberOfColumns
        {
            get { return _currentMenuNumberOfColumns; }
            set
            {
                if (value != _currentMenuNumberOfColumns)
                {
                    _currentMenuNumberOfColumns = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Row count of the current menu: the length of the longer of its two id lines.
        /// </summary>
        private int _currentMenuNumberOfRows;

        public int CurrentMenuNumberOfRows
        {
            get { return _currentMenuNumberOfRows; }
            set
            {
                if (value != _currentMenuNumberOfRows)
                {
                    _currentMenuNumberOfRows = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Height of the palette grid. It is DEFAULT_MAX_ROWS when the palette is built from the
        /// enum, otherwise the length of the longest line of AvailableIconsInput.
        /// </summary>
        private int _availableIconsNumberOfRows;

        public int AvailableIconsNumberOfRows
        {
            get { return _availableIconsNumberOfRows; }
            set
            {
                if (value != _availableIconsNumberOfRows)
                {
                    _availableIconsNumberOfRows = value;
                    OnPropertyChanged();
                }
            }
        }

        private int _availableIconsNumberOfColumns;

        public int AvailableIconsNumberOfColumns
        {
            get { return _availableIconsNumberOfColumns; }
            set
            {
                if (value != _availableIconsNumberOfColumns)
                {
                    _availableIconsNumberOfColumns = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion // View Model

        #region Dependency Properties

        /// <summary>
        /// Upper bound of the row dropdown, and also the row count used when NumberOfRows is 0. Any
        /// change reruns InitializeRowsAndColumns.
        /// </summary>
        public static readonly DependencyProperty MaxPossibleRowsProperty =
            DependencyProperty.Register("MaxPossibleRows", typeof(int), typeof(OSDCustomiserView),
                                        new FrameworkPropertyMetadata(DEFAULT_MAX_ROWS, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnRowOrColumnPropertyChanged));

        public int MaxPossibleRows
        {
            get { return (int)GetValue(MaxPossibleRowsProperty); }
            set { SetValue(MaxPossibleRowsProperty, value); }
        }

        public static readonly DependencyProperty MaxPossibleColumnsProperty =
            DependencyProperty.Register("MaxPossibleColumns", typeof(int), typeof(OSDCustomiserView),
                                        new FrameworkPropertyMetadata(DEFAULT_MAX_COLUMNS, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnRowOrColumnPropertyChanged));

        public int MaxPossibleColumns
        {
            get { return (int)GetValue(MaxPossibleColumnsProperty); }
            set { SetValue(MaxPossibleColumnsProperty, value); }
        }

        /// <summary>
        /// Row count requested by the host. The default of 0 means "use MaxPossibleRows"; any
        /// change reruns InitializeRowsAndColumns.
        /// </summary>
        public static readonly DependencyProperty NumberOfRowsProperty =
            DependencyProperty.Register("NumberOfRows", typeof(int), typeof(OSDCustomiserView),
                                        new FrameworkPropertyMetadata(DEFAULT_DROPDOWN_SELECTION, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnRowOrColumnPropertyChanged));

        public int NumberOfRows
        {
            get { return (int)GetValue(NumberOfRowsProperty); }
            set { SetValue(NumberOfRowsProperty, value); }
        }

        /// <summary>
        /// Same rule for columns: 0 falls back to MaxPossibleColumns.
        /// </summary>
        public static readonly DependencyProperty NumberOfColumnsProperty =
            DependencyProperty.Register("NumberOfColumns", typeof(int), typeof(OSDCustomiserView),
                                        new FrameworkPropertyMetadata(DEFAULT_DROPDOWN_SELECTION, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnRowOrColumnPropertyChanged));

        public int NumberOfColumns
        {
            get { return (int)GetValue(NumberOfColumnsProperty); }
            set { SetValue(NumberOfColumnsProperty, value); }
        }

        /// <summary>
        /// Output only. CustomIconsOutput is rewritten by CustomIconsToTextFileContent after every
        /// grid change, and because it binds two-way by default the value flows back to a bound
        /// source.
        /// </summary>
        public static readonly DependencyProperty CustomIconsOutputProperty =
            DependencyProperty.Register("CustomIconsOutput", typeof(string), typeof(OSDCustomiserView),
            new FrameworkPropertyMetadata(string.Empty,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public string CustomIconsOutput
        {
            get { return (string)GetValue(CustomIconsOutputProperty); }
            set { SetValue(CustomIconsOutputProperty, value); }
        }

        /// <summary>
        /// Highest-priority source for the current menu, read only inside InitializeCurrentIcons.
        /// It has no change callback, so a later change shows only when DefaultMenu changes and
        /// triggers a re-read.
        /// </summary>
        public static readonly DependencyProperty CurrentIconsInputProperty =
            DependencyProperty.Register("CurrentIconsInput", typeof(string), typeof(OSDCustomiserView),
                                        new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault), null);
        public string CurrentIconsInput
        {
            get { return (string)GetValue(CurrentIconsInputProperty); }
            set { SetValue(CurrentIconsInputProperty, value); }
        }

        /// <summary>
        /// Fallback current menu, used when CurrentIconsInput is empty. Changing it re-parses the
        /// current menu.
        /// </summary>
        public static readonly DependencyProperty DefaultMenuProperty =
            DependencyProperty.Register("DefaultMenu", typeof (string), typeof (OSDCustomiserView),
                                        new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, DefaultMenuPropertyChangedCallback));
        public string DefaultMenu
        {
            get { return (string)GetValue(DefaultMenuProperty); }
            set { SetValue(DefaultMenuProperty, value); }
        }

        /// <summary>
        /// Optional palette text in the same two-line comma-separated form; empty means every enum
        /// icon is offered. Changing it rebuilds the palette.
        /// </summary>
        public static readonly DependencyProperty AvailableIconsInputProperty =
            DependencyProperty.Register("AvailableIconsInput", typeof(string), typeof(OSDCustomiserView),
                                        new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, AvailableIconsInputPropertyChangedCallback));
        public string AvailableIconsInput
        {
            get { return (string)GetValue(AvailableIconsInputProperty); }
            set { SetValue(AvailableIconsInputProperty, value); }
        }

        /// <summary>
        /// Heading text for the current menu, defaulting to a localised resource string.
        /// </summary>
        public static readonly DependencyProperty CurrentMenuTitleProperty =
            DependencyProperty.Register("CurrentMenuTitle", typeof(string), typeof(OSDCustomiserView),
            new FrameworkPropertyMetadata(Properties.Resources.OSDCustomiser_CurrentMenu,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public string CurrentMenuTitle
        {
            get { return (string)GetValue(CurrentMenuTitleProperty); }
            set { SetValue(CurrentMenuTitleProperty, value); }
        }

        #endregion // Dependency Properties

        #endregion // Properties

        #region Constructor

        public OSDCustomiserView()
        {
            InitializeComponent();
            Initialise();
        }

        #endregion // Constructor

        #region Methods

        /// <summary>
        /// Order matters: rows and columns come first because InitializeCustomIcons sizes the grid
        /// from SelectedNumberOfRows and SelectedNumberOfColumns, and the commands come after
        /// CustomIcons exists because CanClearIconCommand reads it. Calling this again rebuilds all
        /// collections, commands and drop handlers.
        /// </summary>
        public void Initialise()
        {
            InitializeRowsAndColumns();
            InitializeCustomIcons();
            InitializeCurrentIcons();
            InitializeAvailableIcons();
            InitializeTrashIcons();
            InitializeCommands();
            InitializeDragDrop();
        }

        #region Drag Drop

        /// <summary>
        /// Drop target for the editable grid. Its Dropped event supplies the target slot index and
        /// the dragged icon, and CustomIconsDropHandler_Dropped chooses between add and swap.
        /// </summary>
        public DropVM<IconVMBase> CustomIconsDropHandler { get; set; }
        /// <summary>
        /// Drop target for the trash bin; it also raises drag-over and drag-leave events that
        /// switch the bin image.
        /// </summary>
        public DropVM<IconVMBase> RemoveIconDropHandler { get; set; }

        #endregion // Drag Drop

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters call this without
        /// arguments; other methods pass the names of the properties they replace explicitly.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion // PropertyChanged

        #region Dependency Property Changed

        /// <summary>
        /// Shared by all four size properties. Any change recomputes the selections and the
        /// dropdown lists, and may empty the grid through the subscribed handler.
        /// </summary>
        private static void OnRowOrColumnPropertyChanged(DependencyObject senderObject, DependencyPropertyChangedEventArgs a)
        {
            (senderObject as OSDCustomiserView)?.InitializeRowsAndColumns();
        }

        /// <summary>
        /// Re-parses the current menu. The same re-read also picks up any change in
        /// CurrentIconsInput.
        /// </summary>
        private static void DefaultMenuPropertyChangedCallback(DependencyObject senderObject, DependencyPropertyChangedEventArgs a)
        {
            (senderObject as OSDCustomiserView)?.InitializeCurrentIcons();
        }
        private static void AvailableIconsInputPropertyChangedCallback(DependencyObject senderObject, DependencyPropertyChangedEventArgs a)
        {
            (senderObject as OSDCustomiserView)?.InitializeAvailableIcons();
        }

        #endregion

        #region View Models

        /// <summary>
        /// Subscribed to both selection events. Rebuilding empties every slot and resets the
        /// output, so resizing loses any placed icons.
        /// </summary>
        private void SelectedRowColumnNumber_OnModelValueChanged(object a, EventArgs __)
        {
            InitializeCustomIcons();
        }

        private void InitializeRowsAndColumns()
        {
            // 0 stands for "not set" and falls back to the maximum; for example, NumberOfRows 0
            // with MaxPossibleRows 9 gives 9 rows. During the constructor the events have no
            // subscribers yet, so this sets the value without building the grid; Initialise builds
            // it next.
            SelectedNumberOfRows = (NumberOfRows == 0) ? MaxPossibleRows : NumberOfRows;
            SelectedNumberOfColumns = (NumberOfColumns == 0) ? MaxPossibleColumns : NumberOfColumns;

            // New collections are made on each run, counting from 1 up to the maximum inclusive;
            // for example, MaxPossibleColumns 2 gives 1 and 2. A maximum below 1 gives an empty
            // list.
            RowNumberCandidates = new ObservableCollection<int>();

            for (int i = STARTING_DROPDOWN_OPTION; i <= MaxPossibleRows; i++)
            {
                RowNumberCandidates.Add(i);
            }

            ColumnNumberCandidates = new ObservableCollection<int>();

            for (int i = STARTING_DROPDOWN_OPTION; i <= MaxPossibleColumns; i++)
            {
                ColumnNumberCandidates.Add(i);
            }

            // Removing before adding leaves exactly one subscription per event however many times
            // this method runs, so a single size change rebuilds the grid only once.
            if (_selectedNumberOfRowsChanged != null)
            {
                _selectedNumberOfRowsChanged -= SelectedRowColumnNumber_OnModelValueChanged;
            }
            if (_selectedNumberOfColumnsChanged != null)
            {
                _selectedNumberOfColumnsChanged -= SelectedRowColumnNumber_OnModelValueChanged;
            }
            _selectedNumberOfRowsChanged += SelectedRowColumnNumber_OnModelValueChanged;
            _selectedNumberOfColumnsChanged += SelectedRowColumnNumber_OnModelValueChanged;

            // These properties are plain or have just been replaced, so the view is told about
            // them by name. The selections are announced again in case their setters skipped
            // notifying because the value was unchanged.
            OnPropertyChanged("ColumnNumberCandidates");
            OnPropertyChanged("RowNumberCandidates");
            OnPropertyChanged("SelectedNumberOfRows");
            OnPropertyChanged("SelectedNumberOfColumns");
        }

        private void InitializeCustomIcons()
        {
            if (CustomIcons == null)
            {
                CustomIcons = new ObservableCollection<CustomIconVM>();
            }

            // Clearing keeps the same collection instance, so bound views update through
            // collection events.
            CustomIcons.Clear();

            // One blank slot is made per cell, numbered in the interleaved order; for example, 9
            // rows by 2 columns gives slots 0 to 17.
            for (int i = STARTING_ICON_INDEX; i < (SelectedNumberOfRows * SelectedNumberOfColumns); i++)
            {
                var iconVM = new CustomIconVM(i);
                CustomIcons.Add(iconVM);
            }

            // Slot 0 is read directly here, so the grid needs at least one slot. Regenerating the
            // output makes CustomIconsOutput match the now blank grid.
            SelectedCustomIcon = CustomIcons[STARTING_ICON_INDEX];
            CustomIconsToTextFileContent();
        }

        private void InitializeCurrentIcons()
        {
            if (CurrentIcons == null)
            {
                CurrentIcons = new ObservableCollection<CustomIconVM>();
            }

            CurrentIcons.Clear();

            String currentMenuText;

            // Precedence is CurrentIconsInput, then DefaultMenu, then the built-in _defaultMenu;
            // null and empty both count as absent.
            if (!string.IsNullOrEmpty(CurrentIconsInput))
            {
                currentMenuText = CurrentIconsInput;
            }
            else if (!string.IsNullOrEmpty(DefaultMenu))
            {
                currentMenuText = DefaultMenu;
            }
            else
            {
                currentMenuText = _defaultMenu;
            }

            // The chosen text is never empty here, so FillUpIcons always reads a first line and
            // returns dimensions rather than null.
            var currnetIconsDimensions = FillUpIcons(currentMenuText, CurrentIcons);

            CurrentMenuNumberOfRows = currnetIconsDimensions.Item1;
            CurrentMenuNumberOfColumns = currnetIconsDimensions.Item2;
        }

        private void InitializeAvailableIcons()
        {
            // A new collection is made each time, so earlier palette contents are dropped and the
            // property is announced at the end.
            AvailableIcons = new ObservableCollection<IconVMBase>();

            if (string.IsNullOrEmpty(AvailableIconsInput))
            {
                var items = Enum.GetValues(typeof(OSDMenuIcons));

                foreach (OSDMenuIcons icon in items)
                {
                    if (icon != OSDMenuIcons.Empty) // Skip Empty from being displayed as an available icon, as it contradicts
                    {                               // with manually specifying Empty icons via AvailableIconsInput property
                        var iconVM = GetIcon(icon);

                        // Custom Icons - Hide icons marked as empty. Useful for instances where we don't want an icon in the setting but available.
                        if (!iconVM.IsEmpty)
                        {
                            AvailableIcons.Add(iconVM);
                        }
                    }
                }
                // The enum-based palette has a fixed 9 by 2 layout, however many icons it holds.
                AvailableIconsNumberOfRows = DEFAULT_MAX_ROWS;
                AvailableIconsNumberOfColumns = DEFAULT_MAX_COLUMNS;
            }
            else
            {
                // Text input sets the palette's shape the same way as for the current menu: the
                // number of lines gives the columns, and the longer line gives the rows.
                Tuple<int, int> availableIconsDimensions = FillUpIcons(AvailableIconsInput, AvailableIcons);
                AvailableIconsNumberOfRows = availableIconsDimensions.Item1;
                AvailableIconsNumberOfColumns = availableIconsDimensions.Item2;
            }

            // Guarded because input that yields no icons would make index 0 throw; in that case
            // the selection stays as it was.
            if (AvailableIcons.Any())
            {
                SelectedAvailableIcon = AvailableIcons[STARTING_ICON_INDEX];
            }

            OnPropertyChanged("AvailableIcons");
        }

        private void InitializeTrashIcons()
        {
            // One fixed item, so the handlers can replace index 0 to show either the hover bin or
            // the normal bin.
            TrashIcons = new ObservableCollection<IconVMBase>
            {
                GetIcon(OSDMenuIcons.Trash)
            };
        }

        private void InitializeCommands()
        {
            // RelayCommand pairs each handler with a predicate that decides when the command is
            // enabled.
            AddIconCommand = new RelayCommand(AddIconCommandHandler, CanAddIconCommand);
            ClearIconCommand = new RelayCommand(ClearIconCommandHandler, CanClearIconCommand);
        }

        private void InitializeDragDrop()
        {
            // The handlers are created after CustomIcons and TrashIcons exist, because their
            // callbacks index into those collections.
            CustomIconsDropHandler = new DropVM<IconVMBase>();
            CustomIconsDropHandler.Dropped += CustomIconsDropHandler_Dropped;

            RemoveIconDropHandler = new DropVM<IconVMBase>();
            RemoveIconDropHandler.Dropped += RemoveIconDropHandler_Dropped;
            RemoveIconDropHandler.OnDragOver += RemoveIconDropHandler_DragOvered;
            RemoveIconDropHandler.OnDragLeave += RemoveIconDropHandler_DragLeft;
        }

        /// <summary>
        /// Parses up to two lines of comma-separated numeric ids and appends one CustomIconVM per
        /// cell to collection, without clearing it first. The first line supplies the even slots
        /// and the second line the odd slots; the shorter line is padded with Empty. Returns (rows,
        /// columns), or null when the text has no first line. Lines after the second are ignored.
        /// </summary>
        private Tuple<int, int> FillUpIcons<T>(string iconsToUse, ObservableCollection<T> collection) where T : IconVMBase
        {
            using (var sr = new StringReader(iconsToUse))
            {
                var firstLine = sr.ReadLine();
                var secondLine = sr.ReadLine();

                // Tokens that are blank after trimming are dropped, so the trailing ", " written
                // by CustomIconsToTextFileContent and spaces between commas do not create cells.
                // Kept tokens are not trimmed, but int.Parse accepts surrounding white space.
                var itemsRow1 = firstLine?.Split(SPLIT_CHAR).Where(s => !String.IsNullOrEmpty(s.Trim())).ToList();
                var itemsRow2 = secondLine?.Split(SPLIT_CHAR).Where(s => !String.IsNullOrEmpty(s.Trim())).ToList();

                if (itemsRow1 == null)
                {
                    return null;
                }

                // There are two columns whenever a second line exists with any characters, even if
                // it holds no ids. For example, _defaultMenu has two lines of 7 ids, giving 7 rows
                // and 2 columns, or 14 slots.
                var colCount = string.IsNullOrEmpty(secondLine) ? ONE_COLUMN : TWO_COLUMN;
                var rowCount = Math.Max(itemsRow1.Count, itemsRow2?.Count ?? 0);

                var iconName = OSDMenuIcons.Empty;
                for (var i = 0; i < (rowCount * colCount); i++)
                {
                    iconName = GetIconNameForIndex(i, colCount, itemsRow1, itemsRow2);
                    var iconVmBase = GetIcon(iconName);
                    // Each cell gets index i, so its position in the collection and its Index
                    // agree.
                    var customIcon = new CustomIconVM(i, iconVmBase.IconName, iconVmBase.ImageSource) as T;
                    collection.Add(customIcon);
                }
                OnPropertyChanged("collection");
                return new Tuple<int, int>(rowCount, colCount);
            }
        }

        /// <summary>
        /// Maps a slot index to an enum value. With two columns and a non-empty second line, even
        /// indices read row1Ids and odd indices read row2Ids, both at position index/2; otherwise
        /// row1Ids is read straight through. For example, index 5 maps to row2Ids[2].
        /// </summary>
        private static OSDMenuIcons GetIconNameForIndex(int iconIndex, int columnCount, List<string> row1Ids, List<string> row2Ids)
        {
            OSDMenuIcons iconName;
            // If the second line has no ids, the two-column grid is filled from row1Ids in order,
            // and slots past its end become Empty.
            if (columnCount == TWO_COLUMN && row2Ids.Any())
            {
                // Integer division already drops the remainder, so indices 4 and 5 both map to row
                // 2.
                var rowIndex = (int)Math.Floor((decimal)(iconIndex / 2));
                if (IsFirstColumn(iconIndex))
                {
                    iconName = (OSDMenuIcons)GetIconId(row1Ids, rowIndex);
                }
                else
                {
                    iconName = (OSDMenuIcons)GetIconId(row2Ids, rowIndex);
                }
            }
            else
            {
                iconName = (OSDMenuIcons)GetIconId(row1Ids, iconIndex);
            }
            return iconName;
        }

        /// <summary>
        /// Returns the parsed id at index, or Empty's value when index is past the end of the list.
        /// int.Parse throws FormatException on a non-numeric token and OverflowException on one
        /// outside the int range.
        /// </summary>
        private static int GetIconId(List<string> ids, int index)
        {
            if (index < ids.Count)
            {
                // The caller casts the number to OSDMenuIcons without a range check; a number with
                // no matching case in GetIcon becomes the parameterless icon.
                return int.Parse(ids[index]);
            }

            return (int)OSDMenuIcons.Empty;
        }

        /// <summary>
        /// Builds a new IconVMBase on every call, pairing the enum value with a pack URI to an
        /// image file under ICON_FILEPATH, so no instance is shared between collections.
        /// </summary>
        private IconVMBase GetIcon(OSDMenuIcons iconName)
        {
            IconVMBase icon;

            switch (iconName)
            {
                case OSDMenuIcons.Arrows:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + ARROWS_ICON));
                    break;
                case OSDMenuIcons.AutoImage:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + AUTO_IMAGE_ICON));
                    break;
                case OSDMenuIcons.Camera:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + CAMERA_ICON));
                    break;
                case OSDMenuIcons.Freeze:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + FREEZE_ICON));
                    break;
                case OSDMenuIcons.Clear:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + CLEAR_ICON));
                    break;
                case OSDMenuIcons.Colors:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + COLORS_ICON));
                    break;
                case OSDMenuIcons.Ellipse:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + ELLIPSE_ICON));
                    break;
                case OSDMenuIcons.Eraser:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + ERASER_ICON));
                    break;
                case OSDMenuIcons.Spotlight:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + SPOTLIGHT_ICON));
                    break;
                case OSDMenuIcons.Font:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + FONT_ICON));
                    break;
                case OSDMenuIcons.Freehand:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + FREEHAND_ICON));
                    break;
                case OSDMenuIcons.Inputs:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + INPUTS_ICON));
                    break;
                case OSDMenuIcons.Line:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + LINE_ICON));
                    break;
                case OSDMenuIcons.Mute:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + MUTE_ICON));
                    break;
                case OSDMenuIcons.Paint:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + PAINT_ICON));
                    break;
                case OSDMenuIcons.Pan:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + PAN_ICON));
                    break;
                case OSDMenuIcons.Highlighter:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + HIGHLIGHTER_ICON));
                    break;
                case OSDMenuIcons.Pointer:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + POINTER_ICON));
                    break;
                case OSDMenuIcons.Rectangle:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + RECTANGLE_ICON));
                    break;
                case OSDMenuIcons.Redo:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + REDO_ICON));
                    break;
                case OSDMenuIcons.Whiteboard:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + WHITEBOARD_ICON));
                    break;
                case OSDMenuIcons.Thickness:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + THICKNESS_ICON));
                    break;
                case OSDMenuIcons.Tools:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + TOOLS_ICON));
                    break;
                case OSDMenuIcons.Undo:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + UNDO_ICON));
                    break;
                case OSDMenuIcons.Zoom:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + ZOOM_ICON));
                    break;
                case OSDMenuIcons.Trash:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + TRASH_ICON));
                    break;
                case OSDMenuIcons.TrashHover:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + TRASH_HOVER_ICON));
                    break;
                case OSDMenuIcons.WindowPresets:
                    icon = new IconVMBase(iconName, new Uri(ICON_FILEPATH + WINDOW_PRESETS_ICON));
                    break;
                // Empty, and any value without its own case, produce the parameterless IconVMBase.
                case OSDMenuIcons.Empty:
                default:
                    icon = new IconVMBase();
                    break;
            }
            return icon;
        }

        /// <summary>
        /// Enabled only when both a palette icon and a target slot are selected.
        /// </summary>
        private bool CanAddIconCommand()
        {
            return SelectedAvailableIcon != null && SelectedCustomIcon != null;
        }

        /// <summary>
        /// Copies the palette icon into the selected slot, replacing whatever was there.
        /// </summary>
        private void AddIconCommandHandler()
        {
            AddCustomIcon(SelectedCustomIcon.Index, SelectedAvailableIcon);
        }

        /// <summary>
        /// Enabled while at least one slot holds an icon, so clearing an already blank grid is
        /// disabled.
        /// </summary>
        private bool CanClearIconCommand()
        {
            return CustomIcons.Any(i => !i.IsEmpty);
        }

        /// <summary>
        /// Rebuilding gives a blank grid of the same size and resets the selection and the output.
        /// </summary>
        private void ClearIconCommandHandler()
        {
            InitializeCustomIcons();
        }

        /// <summary>
        /// iInsertIndex is the target slot. A drag that started in the grid itself swaps two slots;
        /// a drag from elsewhere copies the icon in, unless the icon is empty.
        /// </summary>
        private void CustomIconsDropHandler_Dropped(int iInsertIndex, IconVMBase iconSource)
        {
            if (!CustomIconsDropHandler.IsSelfDrag)
            {
                if (!iconSource.IsEmpty)
                {
                    AddCustomIcon(iInsertIndex, iconSource);
                }
            }
            else
            {
                SwapCustomIcon(iInsertIndex, iconSource);
            }
        }

        /// <summary>
        /// The dragged item must be a CustomIconVM, because its Index names the slot to blank. The
        /// bin image is reset because the drag-over handler left it showing the hover image.
        /// </summary>
        private void RemoveIconDropHandler_Dropped(int iInsertIndex, IconVMBase iconSource)
        {
            RemoveCustomIcon((CustomIconVM)iconSource);
            TrashIcons[0] = GetIcon(OSDMenuIcons.Trash);
        }

        private void RemoveCustomIcon(CustomIconVM selectedCustomIcon)
        {
            RemoveCustomIcon(selectedCustomIcon.Index);
        }

        /// <summary>
        /// Blanks a slot by putting in a new index-only icon, the same kind InitializeCustomIcons
        /// creates.
        /// </summary>
        private void RemoveCustomIcon(int index)
        {
            CustomIconVM icon = new CustomIconVM(index);
            UpdateCustomIcon(icon);
        }

        private void RemoveIconDropHandler_DragOvered(object sender, EventArgs e)
        {
            TrashIcons[0] = GetIcon(OSDMenuIcons.TrashHover);
        }

        private void RemoveIconDropHandler_DragLeft(object sender, EventArgs e)
        {
            TrashIcons[0] = GetIcon(OSDMenuIcons.Trash);
        }

        /// <summary>
        /// A new CustomIconVM is made instead of reusing the palette item, so the slot carries its
        /// own index and the palette stays unchanged.
        /// </summary>
        private void AddCustomIcon(int index, IconVMBase iconAvailable)
        {
            CustomIconVM icon = new CustomIconVM(index, iconAvailable.IconName, iconAvailable.ImageSource);
            UpdateCustomIcon(icon);
        }

        /// <summary>
        /// Exchanges the contents of the target slot and of the slot the dragged icon came from.
        /// For example, dragging slot 3 holding Zoom onto slot 0 holding Pan leaves Zoom in slot 0
        /// and Pan in slot 3. Both new icons are built before either write, so the first write does
        /// not change what the second copies. Dropping a slot on itself rewrites it unchanged.
        /// </summary>
        private void SwapCustomIcon(int insertIndex, IconVMBase iconDragged)
        {
            CustomIconVM icon = new CustomIconVM(((CustomIconVM)iconDragged).Index, CustomIcons[insertIndex].IconName, CustomIcons[insertIndex].ImageSource);
            CustomIconVM swappedIcon = new CustomIconVM(insertIndex, iconDragged.IconName, iconDragged.ImageSource);

            UpdateCustomIcon(icon);
            UpdateCustomIcon(swappedIcon);
        }

        /// <summary>
        /// The single path for every grid change: it replaces the slot at icon.Index, picks the
        /// next selection and rewrites the output text. icon.Index must lie between 0 and Count-1,
        /// or the indexer throws.
        /// </summary>
        private void UpdateCustomIcon(CustomIconVM icon)
        {
            // Setting by index raises a Replace change on the collection, so bound views redraw
            // only that slot.
            CustomIcons[icon.Index] = icon;
            // The changed slot is selected unless an empty slot exists, in which case the first
            // empty one wins, so repeated Add commands fill the gaps in order. For example, with
            // slots 0 and 2 empty, adding into slot 0 moves the selection to slot 2.
            SelectedCustomIcon = icon;

            // Updates selected icon to an empty icon if encountered
            foreach (var customIcon in CustomIcons)
            {
                if (customIcon.IsEmpty)
                {
                    SelectedCustomIcon = customIcon;
                    break;
                }
            }

            OnPropertyChanged("CustomIcons");
            CustomIconsToTextFileContent();
        }

        /// <summary>
        /// Writes the grid as text that FillUpIcons can read back: even slots go to the first line
        /// and odd slots to the second, each IconOutputId followed by ", ". For example, a 2 by 2
        /// grid holding a, b, c, d in slots 0 to 3 gives "a, c, ", then a line break, then "b, d,
        /// ".
        /// </summary>
        private void CustomIconsToTextFileContent()
        {
            var textOutputRow1 = string.Empty;
            var textOutputRow2 = string.Empty;

            for (var i = 0; i < CustomIcons.Count; i++ )
            {
                CustomIconVM icon = CustomIcons[i];

                // With one column the slot index still alternates between even and odd, so the
                // column count is checked first to keep every slot on the first line.
                if (SelectedNumberOfColumns == ONE_COLUMN || IsFirstColumn(i))
                {
                    textOutputRow1 += icon.IconOutputId + OUTPUT_DELIMITER;
                }
                else
                {
                    textOutputRow2 += icon.IconOutputId + OUTPUT_DELIMITER;
                }
            }

            // The line break is added only when the second line has content, so a single-column
            // grid gives one line, which FillUpIcons reads back as one column. The explicit
            // notification serves the view's own binding, alongside the dependency property
            // change.
            CustomIconsOutput = textOutputRow1 + NewLineIfNeeded(textOutputRow2) + textOutputRow2;
            OnPropertyChanged("CustomIconsOutput");
        }

        /// <summary>
        /// Even indices are the first column; both reading and writing the text rely on this.
        /// </summary>
        private static bool IsFirstColumn(int index)
        {
            return index%2 == 0;
        }

        private static string NewLineIfNeeded(string textOutputRow2)
        {
            if (!string.IsNullOrEmpty(textOutputRow2))
            {
                return Environment.NewLine;
            }
            return string.Empty;
        }

        #endregion // View Models

        #endregion //Methods

        #region Fields

        /// <summary>
        /// Built-in current menu, used when neither CurrentIconsInput nor DefaultMenu is set: two
        /// lines of seven ids, read as 7 rows by 2 columns. Each line ends with the delimiter,
        /// which the parser drops.
        /// </summary>
        private String _defaultMenu = "29, 9, 15, 17, 4, 20, 19, " +
                                      Environment.NewLine +
                                      "8, 13, 16, 18, 5, 21, 14, ";

        /// <summary>
        /// Default for MaxPossibleRows, and the fixed height of the enum-based palette.
        /// </summary>
        private const int DEFAULT_MAX_ROWS = 9;
        private const int DEFAULT_MAX_COLUMNS = 2;
        /// <summary>
        /// A size property left at this value means "use the maximum".
        /// </summary>
        private const int DEFAULT_DROPDOWN_SELECTION = 0;
        /// <summary>
        /// Smallest value offered in the row and column dropdowns.
        /// </summary>
        private const int STARTING_DROPDOWN_OPTION = 1;
        private const int STARTING_ICON_INDEX = 0;
        /// <summary>
        /// Pack URI prefix; GetIcon appends one of the file names below.
        /// </summary>
        private const String ICON_FILEPATH = "pack://application:,,,/Lanterex.Windows.Controls;component/Resources/OSD/";
        /// <summary>
        /// Input separator. White space around ids is tolerated, but the separator itself must be a
        /// comma.
        /// </summary>
        private const Char SPLIT_CHAR = ',';
        private const int ONE_COLUMN = 1;
        private const int TWO_COLUMN = 2;
        private const String ARROWS_ICON = "Arrows.bmp";
        private const String AUTO_IMAGE_ICON = "AutoImage.bmp";
        private const String CAMERA_ICON = "Camera.bmp";
        private const String FREEZE_ICON = "Freeze.bmp";
        private const String CLEAR_ICON = "Clear.bmp";
        private const String COLORS_ICON = "Colors.bmp";
        private const String ELLIPSE_ICON = "Ellipse.bmp";
        private const String ERASER_ICON = "Eraser.bmp";
        private const String SPOTLIGHT_ICON = "Spotlight.bmp";
        private const String FONT_ICON = "Font.bmp";
        private const String FREEHAND_ICON = "Freehand.bmp";
        private const String INPUTS_ICON = "Inputs.bmp";
        private const String LINE_ICON = "Line.bmp";
        private const String MUTE_ICON = "Mute.bmp";
        private const String PAINT_ICON = "Paint.bmp";
        private const String PAN_ICON = "Pan.bmp";
        private const String HIGHLIGHTER_ICON = "Highlighter.bmp";
        private const String POINTER_ICON = "Pointer.bmp";
        private const String RECTANGLE_ICON = "Rectangle.bmp";
        private const String REDO_ICON = "Redo.bmp";
        private const String WHITEBOARD_ICON = "Whiteboard.bmp";
        private const String THICKNESS_ICON = "Thickness.bmp";
        private const String TOOLS_ICON = "Tools.bmp";
        private const String UNDO_ICON = "Undo.bmp";
        private const String ZOOM_ICON = "Zoom.bmp";
        private const String TRASH_ICON = "trash.png";
        private const String TRASH_HOVER_ICON = "trash_hover.png";
        private const String WINDOW_PRESETS_ICON = "WindowPreset.bmp";
        /// <summary>
        /// Written after every id, including the last one; the parser ignores the empty token this
        /// leaves.
        /// </summary>
        private const String OUTPUT_DELIMITER = ", ";

        /// <summary>
        /// Private events, not exposed to XAML. InitializeRowsAndColumns subscribes
        /// SelectedRowColumnNumber_OnModelValueChanged to both, and the selection setters raise
        /// them.
        /// </summary>
        private EventHandler _selectedNumberOfRowsChanged;
        private EventHandler _selectedNumberOfColumnsChanged;

        #endregion // Fields
    }


}
