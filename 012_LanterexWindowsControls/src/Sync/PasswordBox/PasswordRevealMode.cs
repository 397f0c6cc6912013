/*
 * When a password box assisted by PasswordBoxAssist shows its password in plain text: while the
 * reveal button is held, always, or never.
 */
namespace Lanterex.Windows.Controls.Sync.PasswordBox
{
    public enum PasswordRevealMode
    {
        Peek,
        Visible,
        Hidden
    }
}
