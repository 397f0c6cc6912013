/*
 * Supplies the text an About dialog binds to. Derived view models override the virtual getters to
 * set the title, application name and part number; the other captions come from resource strings.
 * Licenses are added through AddLicense and gathered in an observable collection that views read
 * through Licenses. Changing VersionCount tells bound views to re-read ApplicationVersion, and
 * Dispose runs Cleanup for derived types to release what they hold.
 */
namespace Lanterex.Windows.Controls.AboutBox
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using Resources.Properties;

    /// <summary>
    /// Base class for all AboutBox viewmodels.
    /// </summary>
    public abstract class AboutBoxViewModel : INotifyPropertyChanged, ICleanup, IDisposable
    {
        #region Fields
        /// <summary>
        /// Caches the design-mode test for the whole process; null means it has not been worked out
        /// yet.
        /// </summary>
        private static bool? _isInDesignMode;
        /// <summary>
        /// An ObservableCollection, so a view bound to Licenses sees each license as it is added.
        /// </summary>
        internal IList<LicensePart> _Licenses = new ObservableCollection<LicensePart>();
        /// <summary>
        /// Placeholder values shown until a derived class overrides the matching virtual getter; no
        /// setter writes these fields.
        /// </summary>
        private string _WindowTitle = "Title Goes Here";
        private string _ApplicationName = "Application Name Goes here";
        private string _PartNumber = "Part #??-???-??";
        private int _VersionCount = 3;
        private string _okButtonText = Lanterex.Windows.Resources.Properties.Resources.Fixed_OK;
        #endregion

        #region Construction and Destruction
        /// <summary>
        /// Initializes a new instance of the <see cref="AboutBoxViewModel"/> class.
        /// </summary>
        protected AboutBoxViewModel()
        {
            // Goes through the setter, but no handler can be attached yet during construction, so
            // no event is raised here.
            this.VersionCount = 3;
        }
        #endregion

        #region Events
        /// <summary>
        /// Event raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the control is in design mode (running in Blend or Visual Studio).
        /// </summary>
        public static bool IsInDesignModeStatic
        {
            get
            {
                // Only the first call does the lookup; later calls return the cached answer.
                if (!_isInDesignMode.HasValue)
                {
                    var prop = DesignerProperties.IsInDesignModeProperty;
                    // The designer changes the default value of IsInDesignModeProperty for
                    // FrameworkElement, so reading that default reveals whether a design surface
                    // is hosting the code.
                    _isInDesignMode
                        = (bool)DependencyPropertyDescriptor.FromProperty(prop, typeof(FrameworkElement))
                            .Metadata.DefaultValue;

                    // If the default says not in design mode, a process named like "devenv" is
                    // still treated as the designer.
                    if (!_isInDesignMode.Value && Process.GetCurrentProcess().ProcessName.StartsWith("devenv", StringComparison.Ordinal))
                    {
                        _isInDesignMode = true;
                    }
                }

                return _isInDesignMode.Value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the control is in design mode (running under Blend or Visual Studio).
        /// </summary>
        public bool IsInDesignMode
        {
            // An instance wrapper, so XAML bindings can reach the static result.
            get { return IsInDesignModeStatic; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Invoked when this object is being removed from the application and will be subject to garbage collection.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources;
        /// false to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Cleanup runs only on an explicit Dispose, where disposing is true; a derived
            // override should call this base method to keep that.
            if (disposing)
            {
                this.Cleanup();
            }
        }

        /// <summary>
        /// Disposes this object, releasing all resources used and cleaning up bindings.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Called when this object is no longer needed. It allows you to perform any cleanup operations before this object is destroyed.
        /// </summary>
        public virtual void Cleanup()
        {
        }

        /// <summary>
        /// Raises the PropertyChanged event if needed.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        public virtual void RaisePropertyChanged(string propertyName)
        {
            // Copies the handler to a local first, so a subscriber leaving between the null check
            // and the call cannot make the call fail.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <typeparam name="T">Type of the property.</typeparam>
        /// <param name="propertyExpression">An expression identifying the property.</param>
        public virtual void RaisePropertyChanged<T>(System.Linq.Expressions.Expression<System.Func<T>> propertyExpression)
        {
            // Gets the name from the expression, then sends it through the string overload, so an
            // override of that overload also sees these events.
            string propertyName = Core.PropertySupport.ExtractPropertyName(propertyExpression);
            this.RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Warns the developer if this object does not have a public property with the specified name.
        /// This method does not exist in a Release build.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real, public, instance property on this object.
            if (this.GetType().GetProperty(propertyName) == null)
            {
                // Only Debug builds run this check, because the Conditional attribute drops calls
                // when DEBUG is not defined; GetProperty finds only public properties.
                throw new ArgumentException("Property not found", propertyName);
            }
        }
        
        /// <summary>
        /// Adds a license that will be displayed in the License portion of the AboutBox.
        /// </summary>
        /// <param name="licenseName">The name/title of the license.</param>
        /// <param name="license">Byte array representing the license document.</param>
        /// <param name="fileExtension">The file extension that should be used when writing the file to disk.</param>
        public void AddLicense(string licenseName, byte[] license, string fileExtension)
        {
            // The name and extension must be non-empty and the data must hold at least one byte;
            // each failure throws before anything is added.
            if (string.IsNullOrEmpty(licenseName))
            {
                throw new ArgumentNullException("licenseName cannot be null!");
            }

            if (string.IsNullOrEmpty(fileExtension))
            {
                throw new ArgumentNullException("fileExtension cannot be null!");
            }

            if (license == null)
            {
                throw new ArgumentNullException("license cannot be null!");
            }

            if (license.Length == 0)
            {
                throw new ArgumentNullException("license contains no data!");
            }

            // Builds the license entry from the checked arguments and hands it to the private
            // overload to store.
            var part = new LicensePart(licenseName, license, fileExtension);

            AddLicense(part);
        }

        /// <summary>
        /// Adds a license that will be displayed in the License portion of the AboutBox.
        /// </summary>
        /// <param name="part">A <see cref="LicensePart"/> structure.</param>
        private void AddLicense(LicensePart part)
        {
            // Checked again so this overload holds its own rule even when called from somewhere
            // else.
            if (part == null)
            {
                throw new ArgumentNullException("part cannot be null!");
            }

            this._Licenses.Add(part);
        }

        /// <summary>
        /// Allows setting the text for the OK button.
        /// </summary>
        /// <param name="text">The text for the OK button.</param>
        public void SetOkButtonText(string text)
        {
            // Goes through the property so its check for an unchanged value applies here too.
            this.OKButtonText = text;
        }
        #endregion

        #region AboutBox Properties
        /// <summary>
        /// Gets a <see cref="IEnumerable{T}"/> containing parts that describe the licenses for the application.
        /// </summary>
        internal IEnumerable<LicensePart> Licenses
        {
            get
            {
                // AsEnumerable returns the same collection object with an IEnumerable type, so
                // views still bind to the live, observable list.
                return this._Licenses.AsEnumerable();
            }
        }

        /// <summary>
        /// Gets the text to be used for the label of the AboutBox.
        /// </summary>
        public virtual string WindowTitle
        {
            get { return this._WindowTitle; }
        }

        /// <summary>
        /// Gets the name of the application to be shown in the AboutBox.
        /// </summary>
        public virtual string ApplicationName
        {
            get { return this._ApplicationName; }
        }

        /// <summary>
        /// Gets the text used in front of the Part Number (defaults to Part #).
        /// </summary>
        public virtual string PartNumberLabel
        {
            // Unlike the placeholder getters, this default is a localized resource string.
            get { return Controls.Properties.Resources.Fixed_PartNumber; }
        }

        /// <summary>
        /// Gets the part number for the application, will be placed after the PartNumberLabel.
        /// </summary>
        public virtual string PartNumber
        {
            get { return this._PartNumber; }
        }

        /// <summary>
        /// Sets how many version components ApplicationVersion shows; Version.ToString throws when
        /// the count is below 0, above 4, or more than the version has.
        /// </summary>
        internal int VersionCount
        {
            get
            {
                return this._VersionCount;
            }
            set
            {
                this._VersionCount = value;
                if(PropertyChanged != null)
                {
                    // Raises the event under ApplicationVersion and not VersionCount, because
                    // views show only the formatted text made from this value.
                    this.PropertyChanged(this,new PropertyChangedEventArgs("ApplicationVersion"));
                }
            }
        }
        /// <summary>
        /// Gets the application version (defaults to 'Version #.#.#').
        /// </summary>
        public string ApplicationVersion
        {
            get
            {
                // Joins the localized label and the entry assembly's version cut to VersionCount
                // components, for example "Version 2.0.1" with the default of 3.
                return string.Format("{0} {1}", Controls.Properties.Resources.Fixed_Version
                                                , (System.Reflection.Assembly.GetEntryAssembly() ?? System.Reflection.Assembly.GetExecutingAssembly()).GetName().Version.ToString(this.VersionCount));
            }
        }


        /// <summary>
        /// Caption for the license agreement section, read from localized resources.
        /// </summary>
        public string LicenseAgreement
        {
            get
            {
                return Controls.Properties.Resources.Fixed_LicenseAgreementCaption;
            }
        }

        public string CopyrightLaw
        {
            get
            {
                return Controls.Properties.Resources.Fixed_CopyrightLaw;
            }
        }


        public string Copyright
        {
            get
            {
                return Core.Utilities.AssemblyInfoAttributes.Copyright;
            }
        }

        /// <summary>
        /// Caption for the details button, read from localized resources.
        /// </summary>
        public string DetailsButtonText
        {
            get
            {
                return Controls.Properties.Resources.Fixed_Details;
            }
        }

        /// <summary>
        /// Caption for the licenses button, read from localized resources.
        /// </summary>
        public string LicensesButtonText
        {
            get
            {
                return Controls.Properties.Resources.Fixed_Licenses;
            }
        }

        /// <summary>
        /// Starts as the localized Fixed_OK text; SetOkButtonText or this setter replaces it.
        /// </summary>
        public string OKButtonText
        {
            get 
            {
               return this._okButtonText;
            }
            set
            {
                // If the new text equals the current text, the field is left as it is.
                if(value != this._okButtonText)
                {
                    this._okButtonText = value;
                    this.RaisePropertyChanged("OKButtonText");
                }
            }

        }
        #endregion
    }
}
