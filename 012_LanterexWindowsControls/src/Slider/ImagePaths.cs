/*
 * Holds one shared set of thumb bitmaps, loaded once from application resources, for the slider
 * thumbs to swap between as their state changes. The nested static classes Default, MouseDown,
 * MouseOver and Focused each hold the pack URI strings for one state. Those strings are both the
 * source of each BitmapImage and its key in the matching dictionary, so callers look an image up
 * with a string from the nested class for that state. The first read of Instance builds the object
 * and fills all four dictionaries before any other thread can see it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Threading;

namespace Lanterex.Windows.Controls.Slider
{
    /// <summary>
    /// Contains refrences to the images at all 4 states for the soft slider thumbs
    /// </summary>
    internal class ImagePaths
    {
        #region Singleton Instance

        /// <summary>
        /// Declared volatile so that a thread seeing a non-null value also sees the dictionaries
        /// that LoadImages filled before the assignment.
        /// </summary>
        private static volatile ImagePaths instance;
        /// <summary>
        /// Private lock object used only by the Instance getter, so no outside code can hold the
        /// same lock.
        /// </summary>
        private static object syncRoot = new Object();
        /// <summary>
        /// Lazily created singleton that uses double-checked locking: the first null check skips
        /// the lock once the instance exists, and the second check inside the lock keeps two racing
        /// threads from each building and loading a copy.
        /// </summary>
        public static ImagePaths Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            // Built and loaded in a local variable and published only at the end,
                            // so other threads never see an instance whose dictionaries are still
                            // empty or half filled.
                            ImagePaths created = new ImagePaths();
                            Thread.MemoryBarrier();
                            created.LoadImages();
                            // Publishing happens after LoadImages returns; if loading throws,
                            // instance stays null and the next read tries again with a fresh
                            // object.
                            instance = created;
                        }
                    }
                }

                return instance;
            }
        }


        #endregion

        #region Images

        /// <summary>
        /// Picks the image variant: the main thumb, or the soft thumb drawn at the top right or
        /// bottom right.
        /// </summary>
        public enum ThumbType { Main, TopRight, BottomRight };

        /// <summary>
        /// Pack URIs for the resting state; these exact strings are also the keys of DefaultImages.
        /// </summary>
        internal static class Default
        {
            public static string MainThumb = "pack://application:,,,/Lanterex.Windows.Controls;component/Resources/Thumb_Normal.png";
            public static string TopRight = "pack://application:,,,/Lanterex.Windows.Controls;component/Resources/SoftThumb_Normal_TopRight.png";
            public static string BottomRight = "pack://application:,,,/Lanterex.Windows.Controls;component/Resources/SoftThumb_Normal_BottomRight.png";

            /// <summary>
            /// Finds the variant by suffix match against each URI in turn, so a full pack URI or
            /// any longer string that ends with it both match; a null uri throws when EndsWith is
            /// called on it.
            /// </summary>
            public static ThumbType GetLocation(string uri)
            {
                if (uri.EndsWith(MainThumb))
                {
                    return ThumbType.Main;
                }
                else if (uri.EndsWith(TopRight))
                {
                    return ThumbType.TopRight;
                }
                else if (uri.EndsWith(BottomRight))
                {
                    return ThumbType.BottomRight;
                }

                // A string that matches none of the three falls back to Main, so an unknown URI
                // cannot be told apart from the main thumb by the result.
                return ThumbType.Main;
            }
        }
        /// <summary>
        /// Pack URIs for the pressed state; these exact strings are the keys of MouseDownImages.
        /// GetLocation works the same as Default.GetLocation.
        /// </summary>
        internal static class MouseDown
        {
            public static string MainThumb = "pack://application:,,,/Lanterex.Windows.Controls;component/Resources/Thumb_MouseDown.png";
            public static string TopRight = "pack://application:,,,/Lanterex.Windows.Controls;component/Resources/SoftThumb_MouseDown_TopRight.png";
            public static string BottomRight = "pack://application:,,,/Lanterex.Windows.Controls;component/Resources/SoftThumb_MouseDown_BottomRight.png";

            public static ThumbType GetLocation(string uri)
            {
                if (uri.EndsWith(MainThumb))
                {
                    return ThumbType.Main;
                }
                else if (uri.EndsWith(TopRight))
                {
                    return ThumbType.TopRight;
                }
                else if (uri.EndsWith(BottomRight))
                {
                    return ThumbType.BottomRight;
                }

                return ThumbType.Main;
            }
        }
        /// <summary>
        /// Pack URIs for the hover state; these exact strings are the keys of MouseOverImages.
        /// </summary>
        internal static class MouseOver
        {
            public static string MainThumb = "pack://application:,,,/Lanterex.Windows.Controls;component/Resources/Thumb_Hover.png";
            public static string TopRight = "pack://application:,,,/Lanterex.Windows.Controls;component/Resources/SoftThumb_Hover_TopRight.png";
            public static string BottomRight = "pack://application:,,,/Lanterex.Windows.Controls;component/Resources/SoftThumb_Hover_BottomRight.png";

            public static ThumbType GetLocation(string uri)
            {
                if (uri.EndsWith(MainThumb))
                {
                    return ThumbType.Main;
                }
                else if (uri.EndsWith(TopRight))
                {
                    return ThumbType.TopRight;
                }
                else if (uri.EndsWith(BottomRight))
                {
                    return ThumbType.BottomRight;
                }

                return ThumbType.Main;
            }
        }
        /// <summary>
        /// Pack URIs for the focused state; these exact strings are the keys of FocusedImages.
        /// </summary>
        internal static class Focused
        {
            public static string MainThumb = "pack://application:,,,/Lanterex.Windows.Controls;component/Resources/Thumb_Focus.png";
            public static string TopRight = "pack://application:,,,/Lanterex.Windows.Controls;component/Resources/SoftThumb_Focus_TopRight.png";
            public static string BottomRight = "pack://application:,,,/Lanterex.Windows.Controls;component/Resources/SoftThumb_Focus_BottomRight.png";

            public static ThumbType GetLocation(string uri)
            {
                if (uri.EndsWith(MainThumb))
                {
                    return ThumbType.Main;
                }
                else if (uri.EndsWith(TopRight))
                {
                    return ThumbType.TopRight;
                }
                else if (uri.EndsWith(BottomRight))
                {
                    return ThumbType.BottomRight;
                }

                return ThumbType.Main;
            }
        }

        #endregion
        #region Image Collections

        /// <summary>
        /// Created on first access, so LoadImages can Add to it without a separate setup step; the
        /// same lazy pattern backs the other three dictionaries.
        /// </summary>
        public Dictionary<string, BitmapImage> DefaultImages
        {
            get
            {
                if (_Default == null)
                {
                    _Default = new Dictionary<string, BitmapImage>();
                }
                return _Default;
            }
        }
        public Dictionary<string, BitmapImage> MouseDownImages
        {
            get
            {
                if (_MouseDown == null)
                {
                    _MouseDown = new Dictionary<string, BitmapImage>();
                }
                return _MouseDown;
            }
        }
        public Dictionary<string, BitmapImage> MouseOverImages
        {
            get
            {
                if (_MouseOver == null)
                {
                    _MouseOver = new Dictionary<string, BitmapImage>();
                }
                return _MouseOver;
            }
        }
        public Dictionary<string, BitmapImage> FocusedImages
        {
            get
            {
                if (_Focused == null)
                {
                    _Focused = new Dictionary<string, BitmapImage>();
                }
                return _Focused;
            }
        }

        /// <summary>
        /// Backing fields for the four dictionaries; each is null until its property is first read.
        /// </summary>
        private Dictionary<string, BitmapImage> _Default;
        private Dictionary<string, BitmapImage> _MouseDown;
        private Dictionary<string, BitmapImage> _MouseOver;
        private Dictionary<string, BitmapImage> _Focused;

        #endregion
        #region Private Methods

        /// <summary>
        /// Adds twelve entries, three per state, each keyed by the same URI string it is loaded
        /// from. Dictionary.Add throws on a duplicate key, so this must run only once per instance,
        /// which the Instance getter ensures.
        /// </summary>
        private void LoadImages()
        {
            //Create the Default images
            DefaultImages.Add(ImagePaths.Default.MainThumb, new BitmapImage(new Uri(ImagePaths.Default.MainThumb)));
            // Each BitmapImage is made from an absolute pack URI, so it resolves against the named
            // resource assembly whatever assembly uses it.
            DefaultImages.Add(ImagePaths.Default.TopRight, new BitmapImage(new Uri(ImagePaths.Default.TopRight)));
            DefaultImages.Add(ImagePaths.Default.BottomRight, new BitmapImage(new Uri(ImagePaths.Default.BottomRight)));

            //Create the MouseDown images
            MouseDownImages.Add(ImagePaths.MouseDown.MainThumb, new BitmapImage(new Uri(ImagePaths.MouseDown.MainThumb)));
            MouseDownImages.Add(ImagePaths.MouseDown.TopRight, new BitmapImage(new Uri(ImagePaths.MouseDown.TopRight)));
            MouseDownImages.Add(ImagePaths.MouseDown.BottomRight, new BitmapImage(new Uri(ImagePaths.MouseDown.BottomRight)));

            //Create the Mouseover images
            MouseOverImages.Add(ImagePaths.MouseOver.MainThumb, new BitmapImage(new Uri(ImagePaths.MouseOver.MainThumb)));
            MouseOverImages.Add(ImagePaths.MouseOver.TopRight, new BitmapImage(new Uri(ImagePaths.MouseOver.TopRight)));
            MouseOverImages.Add(ImagePaths.MouseOver.BottomRight, new BitmapImage(new Uri(ImagePaths.MouseOver.BottomRight)));

            //Create the Focused images
            FocusedImages.Add(ImagePaths.Focused.MainThumb, new BitmapImage(new Uri(ImagePaths.Focused.MainThumb)));
            FocusedImages.Add(ImagePaths.Focused.TopRight, new BitmapImage(new Uri(ImagePaths.Focused.TopRight)));
            FocusedImages.Add(ImagePaths.Focused.BottomRight, new BitmapImage(new Uri(ImagePaths.Focused.BottomRight)));
        }
        #endregion
    }
}
