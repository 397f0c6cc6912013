/*
 * Writes an EDID file's bytes into every input of the second inputs-box tab, with no validation,
 * connection check or mismatch tracking. The constructor refuses data whose custom slot count is
 * below the number of non-null, EDID-supported inputs. It also requires the assignment-inputs
 * object. Anything other than an EDID file is not assigned; instead a localized error box is
 * shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Helpers;
using RENRILIA.EDIDManager.II.Optional_Features.Contracts;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using Lanterex.CDA.Parameter;
using Lanterex.Windows.Controls.MessageBox;
using Lanterex.Windows.Resources.Properties;

namespace RENRILIA.EDIDManager.II.Optional_Features.VMs.Assignments
{
    public class EDIDAssignmentInputsBoxTab2 : BaseEDIDAssignment, IEDIDAssignment
    {
        private IEDIDDataRepositoryVM EDIDData;

        private IEDIDAssignmentInputs EDIDAssignmentInputs;

        private IEDIDConverter _edidConverter;

        public EDIDAssignmentInputsBoxTab2(IEDIDDataRepositoryVM edidData,
            IEDIDAssignmentInputs edidAssignmentInputs,
            IEDIDConverter edidConverter = null) : base()
        {
            // edidData must be non-null because it is dereferenced before any check. For example,
            // 4 custom slots against 5 supported inputs throws, while 5 against 5 passes.
            if (edidData.EDIDTable.CustomEDIDSlots.Count() < edidData.InputCollection.Count(input => input != null && input.EDIDContent.Flags.IsEDIDSupported))
            {
                throw new InvalidOperationException(
                    "The number of custom slots should be equal or greater, to use this OneToOneAssignment class.");
            }
            if (edidAssignmentInputs == null)
            {
                throw new InvalidOperationException("edidAssignmentInputs cannot be null.");
            }
            EDIDData = edidData;
            EDIDAssignmentInputs = edidAssignmentInputs;
            _edidConverter = edidConverter;
        }

        public void AssignEDIDToInputs(IEDIDVM ToAssignEDID, IEnumerable<IEDIDInputVM> InputsList)
        {
            // No timing conflicts validation for InputsTabBox tab 2.
            if (ToAssignEDID is IEDIDFileVM)
            {
                var edidFileVM = ToAssignEDID as IEDIDFileVM;
                foreach (var input in InputsList)
                {
                    // When a converter is given, it runs once per input and its output replaces
                    // the raw EDIDBuffer. Without a converter, each input is assigned EDIDBuffer
                    // directly.
                    var bytes = _edidConverter == null
                        ? edidFileVM.EDIDBuffer
                        : _edidConverter.Convert(edidFileVM);
                    input.EDIDContent.EDIDParameter.EDID.EDIDData.Value = bytes;
                }
            }
            else
            {
                // The error box is shown through DispatcherHelper on the UI thread, and no input
                // is changed.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    string primaryMsg = ResourceLocator.GetResourceString("Msg_CannotCompleteEDIDAssignment");
                    string caption = ResourceLocator.GetResourceString("Fixed_EDIDMinder");
                    ServiceContainer.Instance.GetService<IMessageBoxService>().Show(primaryMsg, caption, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                }, true);
            }
        }

        /// <summary>
        /// Releases the repository and assignment-inputs references.
        /// </summary>
        public void Dispose()
        {
            EDIDData = null;
            EDIDAssignmentInputs = null;
        }
    }
}
