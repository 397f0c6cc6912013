/*
 * Yes/No flag whose Yes is bit 6 (64) and whose No is zero.
 */
using System.ComponentModel;

namespace RENRILIA.EDIDEditor.Model
{
    public enum Speaker
    {
        [Description("Yes")]
        Yes = 64,
        [Description("No")]
        No = 0
    }
}
