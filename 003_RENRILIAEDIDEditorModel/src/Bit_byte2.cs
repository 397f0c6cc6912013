/*
 * Yes/No flag enums in which each Yes value is a single bit of a byte and each No value is zero,
 * so a flag can be tested or set with a bitwise AND or OR; the Description attributes supply
 * display text.
 */
using System.ComponentModel;

namespace RENRILIA.EDIDEditor.Model
{
    public enum SiL_SiR
    {
        [Description("Yes")]
        Yes = 64,
        [Description("No")]
        No = 0
    }

    public enum SLD
    {
        [Description("Yes")]
        Yes = 32,
        [Description("No")]
        No = 0
    }

    public enum RLC_RRC
    {
        [Description("Yes")]
        Yes = 64,
        [Description("No")]
        No = 0
    }

    public enum LS_RS
    {
        [Description("Yes")]
        Yes = 8,
        [Description("No")]
        No = 0
    }

    /// <summary>
    /// LFE1 uses bit 1 (2), while LFE2 uses bit 4 (16); SiL_SiR and RLC_RRC both use bit 6 (64), in
    /// separate enums.
    /// </summary>
    public enum LFE1
    {
        [Description("Yes")]
        Yes = 2,
        [Description("No")]
        No = 0
    }

    public enum LFE2
    {
        [Description("Yes")]
        Yes = 16,
        [Description("No")]
        No = 0
    }
}
