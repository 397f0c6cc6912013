/*
 * Holds application-wide constants: identity strings, the recent-file limit, default library
 * folder fragments, settings keys and menu identifiers. The settings keys sit in internal nested
 * structs, so only this assembly can reach them. The menu identifiers are public and come in two
 * forms: short plain names, and keys that carry the Contract.Menu prefix.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.EDIDEditor.Model;

    #region Constants

    public static class Constants
    {
        public const string CompanyName = "Lanterex";

        public const string Product = "EDID Manager";

        public const string PartNumber = "79-536-01";

        /// <summary>
        /// Maximum number of recent-file entries, here 3.
        /// </summary>
        public const int MaxRecentFiles = 3;

        /// <summary>
        /// Both library paths begin with a backslash, so concatenating one onto a folder path gives
        /// a single separator. The library path ends with a separator and the downloads path does
        /// not, which matters when a file name is appended to either.
        /// </summary>
        public const string DefaultEDIDLibraryPath = @"\Lanterex\EDID Library\";

        public const string DefaultEDIDLibraryDownloadsPath = @"\Lanterex\EDID Library\Downloads";

        /// <summary>
        /// These keys are static readonly rather than const, so callers read the values at run time
        /// instead of embedding them when compiled.
        /// </summary>
        internal struct Settings
        {
            public static readonly string AppName = "EDIDEditor";

            /// <summary>
            /// The group name and the entry key are used together to address the welcome-window
            /// setting.
            /// </summary>
            internal struct Dialogs
            {
                public static readonly string PropertyGroupName = "Dialogs";
                public static readonly string WelcomeWindowDialog = "WelcomeWindowDisplay";
            }
        }

        #region MenuIDs

        /// <summary>
        /// The suppression attribute silences the code-analysis rule against visible nested types,
        /// which this public nested class would otherwise trigger.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public static class MenuIDs
        {
            /// <summary>
            /// The short identifiers have no prefix, unlike the Contract.Menu keys below them.
            /// </summary>
            public const string New = "New";
            public const string Open = "Open";
            public const string OpenRecent = "Open Recent";
            public const string SaveAsPDF = "Save as PDF";
            public const string Exit = "Exit";
            public const string NewMenu = "Contract.Menu.NewMenu";
            public const string OpenMenu = "Contract.Menu.OpenMenu";
            /// <summary>
            /// Reuses the Open menu key, so the recent-files entry and the Open entry resolve to
            /// the same contract string, and changing OpenMenu changes both.
            /// </summary>
            public const string OpenRecentMenu = OpenMenu;           
            public const string SaveMenu = "Contract.Menu.SaveMenu";
            public const string SaveAsMenu = "Contract.Menu.SaveAsMenu";
            public const string SaveAsPDFMenu = "Contract.Menu.SaveAsPDFMenu";
            public const string ExitMenu = "Contract.Menu.ExitMenu";

            public const string RevertAllChangesMenu = "Contract.Menu.RevertAllChangesMenu";
            public const string TransferEDIDMenu = "Contract.Menu.TransferEDIDMenu";

            public const string ShowHexDataMenu = "Contract.Menu.ShowHexDataMenu";

            public const string EnableEDIDEditorMenu = "Contract.Menu.EnableEDIDEditorMenu";
            public const string SoftwareSettings = "SoftwareSettings";
            public const string EDIDEditorHelp = "EDIDEditorHelp";
            public const string About = "About";

            public const string SoftwareSettingsMenu = "Contract.Menu.SoftwareSettingsMenu";
            public const string EDIDEditorHelpMenu = "Contract.Menu.EDIDEditorHelpMenu";
            public const string AboutMenu = "Contract.Menu.AboutMenu";
        }
        #endregion
    }

    #endregion
}
