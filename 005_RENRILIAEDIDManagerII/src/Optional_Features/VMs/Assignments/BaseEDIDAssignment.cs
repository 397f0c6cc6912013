/*
 * Shared base for EDID assignment view models. A subclass records validation mismatches through
 * SetMismatchType while it assigns, then calls ShowMismatchMessage once to report the worst one.
 * Which mismatch wins depends only on the enum's underlying values. The report goes to a handler
 * picked at construction: either a delegate the caller supplies or a built-in method that shows a
 * localized message box through the message box service. Nothing here clears _mismatchType between
 * assignments, so subclasses must reset it themselves.
 */
using System;
using System.Windows;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Helpers;
using RENRILIA.EDIDManager.II.Validation;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.ViewModels;
using Lanterex.Windows.Controls.MessageBox;

namespace RENRILIA.EDIDManager.II.Optional_Features.VMs.Assignments
{
    public class BaseEDIDAssignment : ViewModelBase
    {
        /// <summary>
        /// Highest mismatch recorded so far. Subclasses set it back to None at the start of each
        /// assignment because SetMismatchType can only raise it.
        /// </summary>
        protected MismatchTypes _mismatchType;
        private Action<IEDIDVM> _timingMismatchMsgAction;
        private Action<IEDIDVM> _videoMismatchMsgAction;

        /// <summary>
        /// A null delegate falls back to the built-in message box method, so both handlers stay
        /// non-null until CleanUp.
        /// </summary>
        protected BaseEDIDAssignment(Action<IEDIDVM> timingMismatchMsgAction = null,
                                     Action<IEDIDVM> videoMismatchMsgAction = null)
        {
            _timingMismatchMsgAction = timingMismatchMsgAction ?? ShowTimingMismatchMessage;
            _videoMismatchMsgAction = videoMismatchMsgAction ?? ShowVideoMismatchMessage;
        }

        /// <summary>
        /// Picks the handler by the recorded type. None shows nothing, and an enum value not
        /// covered here throws ArgumentOutOfRangeException. The null-conditional calls make this a
        /// no-op after CleanUp has cleared the handlers.
        /// </summary>
        protected void ShowMismatchMessage(IEDIDVM toAssignEDID)
        {
            switch (_mismatchType)
            {
                case MismatchTypes.None:
                    break;
                case MismatchTypes.Video:
                    _videoMismatchMsgAction?.Invoke(toAssignEDID);
                    break;
                case MismatchTypes.Timing:
                    _timingMismatchMsgAction?.Invoke(toAssignEDID);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(_mismatchType.ToString() + "is not implemented in ShowMismatchMessage method.");
            }
        }

        /// <summary>
        /// Keeps the larger of the current and new values, compared by underlying enum number, so a
        /// lower-ranked result reported later never replaces a higher one. For example, once a
        /// value greater than None is stored, passing None leaves it unchanged.
        /// </summary>
        protected void SetMismatchType(MismatchTypes mismatchType)
        {
            if (mismatchType > _mismatchType)
            {
                _mismatchType = mismatchType;
            }
        }

        /// <summary>
        /// The EDID must implement IEDIDTiming or the cast throws InvalidCastException. Its
        /// TimingsToString fills the localized template, and the OK button is relabelled with a
        /// localized caption.
        /// </summary>
        private void ShowTimingMismatchMessage(IEDIDVM toAssignEDID)
        {
            IMessageBoxService service = GetService<IMessageBoxService>();
            string timingMismatchMessage = string.Format(ResourceLocator.GetResourceString("Msg_EDIDMinder_4KMismatch"), ((IEDIDTiming)toAssignEDID).TimingsToString);
            AdvancedMessageBoxSettings msgBoxSettings = new AdvancedMessageBoxSettings();
            msgBoxSettings.CustomButtonCaptions[MessageBoxResult.OK] = ResourceLocator.GetResourceString("Fixed_Close");
            service.Show(timingMismatchMessage, ResourceLocator.GetResourceString("Fixed_EDIDMinder"), MessageBoxButton.OK, MessageBoxImage.Hand, msgBoxSettings);
        }

        /// <summary>
        /// VideoFormatRank is cast to EDIDVideoFormat, then turned into a display name for the
        /// localized template by GetVideoMismatchMessage.
        /// </summary>
        private void ShowVideoMismatchMessage(IEDIDVM toAssignEDID)
        {
            IMessageBoxService service = GetService<IMessageBoxService>();
            string videoMismatchMessage = GetVideoMismatchMessage((Enums.EDIDVideoFormat)toAssignEDID.VideoFormatRank, ResourceLocator);
            AdvancedMessageBoxSettings msgBoxSettings = new AdvancedMessageBoxSettings();
            msgBoxSettings.CustomButtonCaptions[MessageBoxResult.OK] = ResourceLocator.GetResourceString("Fixed_Close");
            service.Show(videoMismatchMessage, ResourceLocator.GetResourceString("Fixed_EDIDMinder"), MessageBoxButton.OK, MessageBoxImage.Hand, msgBoxSettings);
        }

        private static string GetVideoMismatchMessage(Enums.EDIDVideoFormat toAssignEDIDFormat,
                                               Infrastructure.Contracts.Resources.IResourceLocator resourceLocator)
        {
            string videoFormat = EdidManagerGlobal.Converters.ConvertVideoFormatToDisplayString(toAssignEDIDFormat);
            return string.Format(resourceLocator.GetResourceString("MsgBox_EDID_MismatchVideoFormatMessage"),
                videoFormat);
        }

        /// <summary>
        /// Drops both handler references before base cleanup, so any later ShowMismatchMessage
        /// reports nothing.
        /// </summary>
        protected override void CleanUp()
        {
            _timingMismatchMsgAction = null;
            _videoMismatchMsgAction = null;
            base.CleanUp();
        }
    }
}
