/*
 * The skins the Sync styles come in; SkinnedResourceDictionary loads the light or the dark source.
 */
namespace Lanterex.Windows.Controls.Sync
{
    public enum Skin
    {
        Light,
        Dark
    }
}
