/*
 * Provides the abstract base for entries in a font chooser list, each a TextBlock that carries a
 * display name and a read-only flag saying whether its font is a symbol font. Subclasses fill the
 * display name from a font's localized name dictionary through the shared helpers and set the flag
 * from GetIsSymbolFont through the internal key. Items sort case-insensitively by display name in
 * the current culture, and ToString returns that same name, so two items compare name to name.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

#endregion

namespace Lanterex.Windows.Controls
{
    internal abstract class FontChooserListBoxItem : TextBlock, IComparable
    {
#region Constants and Fields

        /// <summary>
        /// The key is internal so that subclasses in this assembly can set the flag with SetValue;
        /// the default is false.
        /// </summary>
        internal static readonly DependencyPropertyKey IsSymbolFontPropertyKey =
            DependencyProperty.RegisterReadOnly("IsSymbolFont",
                                                typeof(bool),
                                                typeof(FontChooserListBoxItem),
                                                new FrameworkPropertyMetadata(false,
                                                                              OnIsSymbolFontPropertyChanged));

        /// <summary>
        /// Public identifier for reading or binding the flag; setting it through this identifier
        /// instead of the key throws.
        /// </summary>
        public static readonly DependencyProperty IsSymbolFontProperty = IsSymbolFontPropertyKey.DependencyProperty;

        /// <summary>
        /// Defaults to an empty string and binds two-way unless a binding says otherwise.
        /// </summary>
        public static readonly DependencyProperty DisplayNameProperty =
            DependencyProperty.Register("DisplayName",
                                        typeof(string),
                                        typeof(FontChooserListBoxItem),
                                        new FrameworkPropertyMetadata(string.Empty,
                                                                      FrameworkPropertyMetadataOptions
                                                                          .BindsTwoWayByDefault,
                                                                      OnDisplayNamePropertyChanged));

#endregion

#region Constructors and Destructors

        public FontChooserListBoxItem() {}

#endregion

#region Public Properties

        public bool IsSymbolFont
        {
            get
            {
                return (bool)GetValue(IsSymbolFontProperty);
            }
            private set
            {
                SetValue(IsSymbolFontPropertyKey, value);
            }
        }

        public string DisplayName
        {
            get
            {
                return (string)GetValue(DisplayNameProperty);
            }
            set
            {
                SetValue(DisplayNameProperty, value);
            }
        }

        public int Index { get; set; }

#endregion

#region Public Methods and Operators

        /// <summary>
        /// Compares against obj's ToString, so obj must not be null; for another item this is its
        /// DisplayName, ignoring case.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            return string.Compare(DisplayName, obj.ToString(), true, CultureInfo.CurrentCulture);
        }

#endregion

#region Methods

        protected string GetDisplayName(LanguageSpecificStringDictionary dictionary)
        {
            return getDisplayName(dictionary);
        }

        /// <summary>
        /// Static form so a display name can be computed without creating an item; the protected
        /// overloads delegate here.
        /// </summary>
        internal static string getDisplayName(LanguageSpecificStringDictionary dictionary)
        {
            return NameDictionaryHelper.GetDisplayName(dictionary);
        }

        protected string GetDisplayName(FontFamily family)
        {
            return getDisplayName(family.FamilyNames);
        }

        internal static string getDisplayName(FontFamily family)
        {
            return NameDictionaryHelper.GetDisplayName(family.FamilyNames);
        }

        private ICollection<Typeface> GetTypefaces(FontFamily fontFamily)
        {
            return fontFamily.GetTypefaces();
        }

        /// <summary>
        /// Returns true at the first typeface that yields a glyph typeface with Symbol set;
        /// typefaces whose glyph data cannot be loaded are skipped, and an empty collection gives
        /// false.
        /// </summary>
        protected bool GetIsSymbolFont(FontFamily fontFamily)
        {
            foreach (Typeface typeface in GetTypefaces(fontFamily))
            {
                GlyphTypeface glyphTypeface = null;
                if (typeface.TryGetGlyphTypeface(out glyphTypeface) && glyphTypeface.Symbol)
                {
                    return true;
                }
            }
            return false;
        }

        private static void OnIsSymbolFontPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }

        private static void OnDisplayNamePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Returns the display name so that CompareTo and any text rendering of the item use the
        /// same string.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

#endregion
    }
}
