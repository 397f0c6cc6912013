/*
 * A resource dictionary that loads one of two sources, picked by GlobalSkin.Value. It reloads when
 * the global skin changes or when either source is set.
 */
using System;
using System.Windows;

namespace Lanterex.Windows.Controls.Sync
{
    public class SkinnedResourceDictionary : ResourceDictionary
    {
        private Uri _lightSkinSource;
        private Uri _darkSkinSource;

        public SkinnedResourceDictionary()
        {
            // The static event keeps its handlers alive. Capturing only a weak reference stops
            // that handler from keeping this dictionary alive. After collection the handler finds
            // no target and does nothing.
            var weakSelf = new WeakReference<SkinnedResourceDictionary>(this);
            GlobalSkin.SkinChanged += () =>
            {
                if (weakSelf.TryGetTarget(out var dictionary))
                {
                    dictionary.UpdateSource();
                }
            };
        }

        public Uri LightSkinSource
        {
            get => _lightSkinSource;
            set
            {
                _lightSkinSource = value;
                UpdateSource();
            }
        }

        public Uri DarkSkinSource
        {
            get => _darkSkinSource;
            set
            {
                _darkSkinSource = value;
                UpdateSource();
            }
        }

        private void UpdateSource()
        {
            // Light picks LightSkinSource; any other skin value picks DarkSkinSource.
            var uri = GlobalSkin.Value == Skin.Light ? LightSkinSource : DarkSkinSource;

            // A null source leaves the current content in place. Skipping an equal Uri avoids
            // reloading the same dictionary.
            if (uri != null && Source != uri)
            {
                Source = uri;
            }
        }
    }
}
