using System.Diagnostics.CodeAnalysis;

namespace RENRILIA.EDIDEditor.Main
{
    /// <summary>
    /// Global properties related to this module which can be referenced by the application or visa versa
    /// </summary>
    public static class GlobalProp
    {
        #region CommandID/CommandGroupID

        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
        public struct CommandID
        {
            /// <summary>
            /// ID used for the About RENRILIA command
            /// </summary>
            public static readonly string AboutRENRILIA = "Application.Command.AboutRENRILIA";
        }
        #endregion
    }
}
