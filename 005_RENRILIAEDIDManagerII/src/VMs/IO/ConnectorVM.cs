/*
 * Describes a connector by a name parameter and a set of supported video formats; a missing name
 * becomes a parameter holding "Any", and a null or empty format array is replaced by the full list
 * of ten DisplayPort, VGA, DVI and HDMI formats.
 */
using RENRILIA.EDIDManager.II.Enums;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using System.Linq;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.EDIDManager.II.VMs.IO
{
    public class ConnectorVM : ViewModelBase, IConnectorVM
    {
        #region Public Propeties
        public EDIDVideoFormat[] SupportedVideoFormats { get; set; }
        public ParameterVM<string> Name { get; private set; }
        #endregion

        #region Constructor
        public ConnectorVM(ParameterVM<string> name = null, EDIDVideoFormat[] supportedVideoFormats = null)
        {
            Name = name ?? Disposable(new ParameterVM<string>("Any", null));
            SupportedVideoFormats = supportedVideoFormats;

            // Example: passing new EDIDVideoFormat[0] gives Count() of 0, so the default list is
            // used just as for null.
            if (SupportedVideoFormats == null || (supportedVideoFormats != null && supportedVideoFormats.Count()<=0))
            {
                SupportedVideoFormats = new[] {
                    EDIDVideoFormat.DisplayPortVersion11,
                    EDIDVideoFormat.DisplayPortVersion12,
                    EDIDVideoFormat.DisplayPortVersion14,
                    EDIDVideoFormat.VGA,
                    EDIDVideoFormat.DualLinkDVI,
                    EDIDVideoFormat.SingleLinkDVI,
                    EDIDVideoFormat.HDMIv13,
                    EDIDVideoFormat.HDMIv14,
                    EDIDVideoFormat.HDMIv20,
                    EDIDVideoFormat.HDMIv21
                };
            }

        }
        #endregion

        #region Protected Methods
        protected override void CleanUp()
        {
            base.CleanUp();
            Name=null;
            SupportedVideoFormats=null;
        }
        #endregion
    }
}
