/*
 * An object that releases what it holds when its view is done with it; AboutBoxWindow calls it
 * when it closes.
 */
namespace Lanterex.Windows.Controls.AboutBox
{
    public interface ICleanup
    {
        void Cleanup();
    }
}
