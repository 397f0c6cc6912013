/*
 * Plain option holders that views read to decide which library, filter and inputs-box parts to
 * show and how to label them. Each class is filled once by its constructor from optional
 * arguments, and every property stays publicly settable afterwards. The inputs-box flags also set
 * the order and width of the grid columns. For any header or button caption passed as an empty
 * string, they fetch a localized text by resource key instead.
 */
using System;
using RENRILIA.EDIDManager.II.Contracts.Flags;

namespace RENRILIA.EDIDManager.II.VMs.Flags
{
    public class AvailableLibraryViewFlags : IEDIDAvailableLibraryViewFlags
    {
        /// <summary>
        /// The true initializer is always overwritten, because the class's only constructor assigns
        /// this property from its argument.
        /// </summary>
        public bool ShowAddToEDIDLibraryButton { get; set; } = true;

        public AvailableLibraryViewFlags(bool showAddToEDIDLibraryButton = true)
        {
            this.ShowAddToEDIDLibraryButton = showAddToEDIDLibraryButton;
        }
    }

    /// <summary>
    /// Visibility of the four filter groups; with no arguments every filter is shown.
    /// </summary>
    public class FilterViewFlags
    {
        public bool ResolutionFilterVisibility { get; set; }
        public bool RefreshRateFilterVisibility { get; set; }
        public bool VideoFilterVisibility { get; set; }
        public bool AudioFilterVisibility { get; set; }

        public FilterViewFlags(bool resolutionFilterVisibility = true,
                                bool refreshRateFilterVisibility = true,
                                bool videoFilterVisibility = true,
                                bool audioFilterVisibility = true)
        {
            ResolutionFilterVisibility = resolutionFilterVisibility;
            RefreshRateFilterVisibility = refreshRateFilterVisibility;
            VideoFilterVisibility = videoFilterVisibility;
            AudioFilterVisibility = audioFilterVisibility;
        }
    }

    /// <summary>
    /// Column layout and captions for an inputs grid: each column has a visibility flag, a display
    /// index fixing its order, and a header.
    /// </summary>
    public class InputsBoxViewFlags
    {
        public string MatrixHeader { get; set; }
        public string MatrixTitle { get; set; }

        public bool CheckBoxVisibility { get; set; }

        public bool SourceVisibility { get; set; }
        /// <summary>
        /// By default the display indexes run 1 to 5, giving the order Source, Connector, Timing,
        /// Video, Audio.
        /// </summary>
        public int SourceDisplayIndex { get; set; } = 1;
        /// <summary>
        /// These header initializers never survive construction, because the constructor's header
        /// arguments default to empty, and an empty header always triggers a resource lookup that
        /// replaces it.
        /// </summary>
        public string SourceHeader { get; set; } = "Source";

        public bool ConnectorVisibility { get; set; }
        public int ConnectorDisplayIndex { get; set; } = 2;
        /// <summary>
        /// Connector is the only column with a configurable width; 75 is the default both here and
        /// in the constructor.
        /// </summary>
        public int ConnectorDisplayWidth { get; set; } = 75;
        public string ConnectorHeader { get; set; } = "Connector";

        public bool TimingsVisibility { get; set; }
        public int TimingsDisplayIndex { get; set; } = 3;
        public string TimingsHeader { get; set; } = "Timing";

        public bool VideoVisibility { get; set; }
        public int VideoDisplayIndex { get; set; } = 4;
        public string VideoHeader { get; set; } = "Video";

        public bool AudioVisibility { get; set; }
        public int AudioDisplayIndex { get; set; } = 5;
        public string AudioHeader { get; set; } = "Audio";

        public string AssignButtonContent { get; set; }
        public bool AssignButtonVisibility { get; set; }

        public string AssignAllButtonContent { get; set; }
        public bool AssignAllButtonVisibility { get; set; }

        /// <summary>
        /// Every argument is optional, so a call with no arguments yields all columns and both
        /// buttons visible, indexes 1 to 5, the default matrix title and localized headers and
        /// captions.
        /// </summary>
        public InputsBoxViewFlags(string matrixHeader = "",
                                    string matrixTitle = "PCS-Module",
                                    bool checkBoxVisibility = true,
                                    bool sourceVisibility = true,
                                    int sourceDisplayIndex = 1,
                                    string sourceHeader = "",
                                    bool connectorVisibility = true,
                                    int connectorDisplayIndex = 2,
                                    string connectorHeader = "",
                                    bool timingsVisibility = true,
                                    int timingsDisplayIndex = 3,
                                    string timingsHeader = "",
                                    bool videoVisibility = true,
                                    int videoDisplayIndex = 4,
                                    string videoHeader = "",
                                    bool audioVisibility = true,
                                    int audioDisplayIndex = 5,
                                    string audioHeader = "",
                                    string assignButtonContent = "",
                                    bool assignButtonVisibility = true,
                                    string assignAllButtonContent = "",
                                    bool assignAllButtonVisibility = true,
                                    int connectorDisplayWidth = 75)
        {
            // Only an exact empty string triggers the localized lookup: matrixHeader "In" is kept
            // as is, while a null argument is stored as null rather than replaced.
            this.MatrixHeader = (matrixHeader == string.Empty) ? Lanterex.Windows.Resources.Properties.ResourceManagerService.Instance.GetResourceString("Fixed_InputsAllCaps") : matrixHeader;
            this.MatrixTitle = matrixTitle;

            this.CheckBoxVisibility = checkBoxVisibility;

            this.SourceVisibility = sourceVisibility;
            SourceDisplayIndex = sourceDisplayIndex;
            this.SourceHeader = (sourceHeader == string.Empty) ? Lanterex.Windows.Resources.Properties.ResourceManagerService.Instance.GetResourceString("Fixed_Source") : sourceHeader;

            this.ConnectorVisibility = connectorVisibility;
            ConnectorDisplayIndex = connectorDisplayIndex;
            this.ConnectorHeader = (connectorHeader == string.Empty) ? Lanterex.Windows.Resources.Properties.ResourceManagerService.Instance.GetResourceString("Fixed_Connector") : connectorHeader;

            this.TimingsVisibility = timingsVisibility;
            TimingsDisplayIndex = timingsDisplayIndex;
            this.TimingsHeader = (timingsHeader == string.Empty) ? Lanterex.Windows.Resources.Properties.ResourceManagerService.Instance.GetResourceString("Fixed_Timing") : timingsHeader;

            // Audio is assigned before Video here; the order has no effect because each assignment
            // only sets its own properties.
            this.AudioVisibility = audioVisibility;
            AudioDisplayIndex = audioDisplayIndex;
            this.AudioHeader = (audioHeader == string.Empty) ? Lanterex.Windows.Resources.Properties.ResourceManagerService.Instance.GetResourceString("Fixed_Audio") : audioHeader;

            this.VideoVisibility = videoVisibility;
            VideoDisplayIndex = videoDisplayIndex;
            this.VideoHeader = (videoHeader == string.Empty) ? Lanterex.Windows.Resources.Properties.ResourceManagerService.Instance.GetResourceString("Fixed_Video") : videoHeader;

            // Button captions follow the same rule: an empty argument means the localized Assign
            // or Assign-to-all text is used.
            this.AssignButtonContent = (assignButtonContent == string.Empty) ? Lanterex.Windows.Resources.Properties.ResourceManagerService.Instance.GetResourceString("Fixed_Assign") : assignButtonContent;
            this.AssignButtonVisibility = assignButtonVisibility;

            this.AssignAllButtonContent = (assignAllButtonContent == string.Empty) ? Lanterex.Windows.Resources.Properties.ResourceManagerService.Instance.GetResourceString("Fixed_AssignToAll") : assignAllButtonContent;
            this.AssignAllButtonVisibility = assignAllButtonVisibility;
            // Width is copied last and, unlike the headers, has no fallback, so a zero or negative
            // value is stored unchanged.
            this.ConnectorDisplayWidth = connectorDisplayWidth;
        }
    }
}
