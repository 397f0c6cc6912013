/*
 * Yes/No flag enums for the Tp-prefixed channel pairs: each Yes is one bit of a byte and each No
 * is zero, with Description attributes giving display text.
 */
using System.ComponentModel;

namespace RENRILIA.EDIDEditor.Model
{
    public enum TpC
    {
        [Description("Yes")]
        Yes = 2,
        [Description("No")]
        No = 0
    }

    public enum TpBC
    {
        [Description("Yes")]
        Yes = 32,
        [Description("No")]
        No = 0
    }

    public enum TpLS_TpRS
    {
        [Description("Yes")]
        Yes = 8,
        [Description("No")]
        No = 0
    }

    public enum TpFC
    {
        [Description("Yes")]
        Yes = 4,
        [Description("No")]
        No = 0
    }

    /// <summary>
    /// TpFL_TpFR and TpBL_TpBR both take bit 0 (1), so they can only be told apart by which byte
    /// they are read from; TpSiL_TpSiR takes the top bit (128).
    /// </summary>
    public enum TpFL_TpFR
    {
        [Description("Yes")]
        Yes = 1,
        [Description("No")]
        No = 0
    }

    public enum TpBL_TpBR
    {
        [Description("Yes")]
        Yes = 1,
        [Description("No")]
        No = 0
    }

    public enum TpSiL_TpSiR
    {
        [Description("Yes")]
        Yes = 128,
        [Description("No")]
        No = 0
    }
}
