/*
 * Holds one on-screen-display icon for data binding: its enum name, image URI, empty flag and
 * readable description. The parameterless constructor builds a placeholder icon. The other
 * constructor sets the empty flag by comparing the image URI with the placeholder URI, and reads
 * the description from the enum member's DescriptionAttribute. The properties are plain
 * auto-properties, so setting them raises no change notification. Notifications are sent only when
 * OnPropertyChanged is called, which this class never does itself.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Lanterex.Windows.Controls.OSDCustomiser.Models;

#endregion

namespace Lanterex.Windows.Controls.OSDCustomiser.ViewModels
{
    public class IconVMBase : INotifyPropertyChanged
    {
        #region FIELDS

        /// <summary>
        /// Serves both as the default image and as the reference value that decides IsEmpty.
        /// </summary>
        Uri placeHolderUri = new Uri(@"pack://application:,,,/Lanterex.Windows.Controls;component/Resources/OSD/EmptyIcon.png");

        #endregion

        #region PROPERTIES

        private const string BASE_URI = "pack://application:,,,/Lanterex.Windows.Controls;component/Resources/OSD/";

        public string IconDescription { get; set; }

        public Uri ImageSource { get; set; }

        public bool IsEmpty { get; set; }

        public OSDMenuIcons IconName { get; set; }

        #endregion

        #region EVENTS

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region CONSTRUCTOR

        public IconVMBase()
        {
            ImageSource = placeHolderUri;
            IsEmpty = true;
            IconName = OSDMenuIcons.Empty;
            IconDescription = string.Empty;
        }

        public IconVMBase(OSDMenuIcons iconName, Uri imgSrc)
        {
            ImageSource = imgSrc;
            IconName = iconName;
            // Uri equality compares by value, so a separately built URI with the same pack string
            // still counts as empty; IsEmpty is not re-evaluated if ImageSource changes later.
            if (ImageSource == placeHolderUri)
                IsEmpty = true;
            else
                IsEmpty = false;

            IconDescription = GetEnumDescription(iconName);
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Retrieves the description attribute if there is one on the enum value.
        /// If no description is assigned then the ToString() value is returned.
        /// </summary>
        private static string GetEnumDescription(Enum value)
        {
            var descriptionAttributes = value.GetType().
               GetField(value.ToString()).
               GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];

            if (descriptionAttributes.Length > 0)
                return descriptionAttributes[0].Description;
            else
                return value.ToString();
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null-conditional call makes raising the event with no subscribers a no-op;
            // CallerMemberName supplies the calling property's name.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
