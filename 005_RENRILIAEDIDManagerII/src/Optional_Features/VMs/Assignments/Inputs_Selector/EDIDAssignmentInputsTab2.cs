/*
 * Does the same gathering as the repository-wide input selector, but over a collection handed in
 * by the caller instead of the repository's input collection. GetToAssignInputs keeps inputs and
 * sub-inputs that support EDID and are selected, and GetToAssignAllInputs keeps those that support
 * EDID. The selected EDID still comes from the repository, so this class needs both references.
 */
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.IO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace RENRILIA.EDIDManager.II.Optional_Features.VMs.Assignments.Inputs_Selector
{
    public class EDIDAssignmentInputsTab2 : IEDIDAssignmentInputs
    {
        /// <summary>
        /// Held by reference, so items that its owner adds or removes before a call are seen by
        /// that call.
        /// </summary>
        private ObservableCollection<IEDIDInputVM> _tab2Collection;
        private IEDIDDataRepositoryVM _edidData;

        #region "Constructor"

        public EDIDAssignmentInputsTab2(IEDIDDataRepositoryVM edidData, ObservableCollection<IEDIDInputVM> tab2Collection)
        {
            _edidData = edidData;
            _tab2Collection = tab2Collection;
        }

        #endregion
        #region "Public Methods"

        public IEnumerable<IEDIDInputVM> GetToAssignInputs()
        {
            IList<IEDIDInputVM> toAssignInputsList = new List<IEDIDInputVM>();

            foreach (var input in _tab2Collection)
            {
                if (input != null && input.EDIDContent.Flags.IsEDIDSupported && input.EDIDContent.Flags.IsSelected)
                {
                    toAssignInputsList.Add(input);
                }
                // Sub-inputs are collected one level deep, directly after their parent, even when
                // the parent itself did not qualify.
                ObservableCollection<IEDIDInputVM> subInputs = input != null ? input.EDIDContent?.SubInputs : null;
                if (subInputs != null)
                {
                    foreach (var subInput in subInputs)
                    {
                        if (subInput != null && subInput.EDIDContent.Flags.IsEDIDSupported && subInput.EDIDContent.Flags.IsSelected)
                        {
                            toAssignInputsList.Add(subInput);
                        }
                    }
                }
            }
            // Returns a new list on each call, so later changes to the collection do not alter an
            // earlier result.
            return toAssignInputsList.AsEnumerable();
        }

        public IEnumerable<IEDIDInputVM> GetToAssignAllInputs()
        {
            IList<IEDIDInputVM> toAssignInputsList = new List<IEDIDInputVM>();

            foreach (var input in _tab2Collection)
            {
                if (input != null && input.EDIDContent.Flags.IsEDIDSupported)
                {
                    toAssignInputsList.Add(input);
                }
                ObservableCollection<IEDIDInputVM> subInputs = input != null ? input.EDIDContent?.SubInputs : null;
                if (subInputs != null)
                {
                    foreach (var subInput in subInputs)
                    {
                        if (subInput != null && subInput.EDIDContent.Flags.IsEDIDSupported)
                        {
                            toAssignInputsList.Add(subInput);
                        }
                    }
                }
            }
            return toAssignInputsList.AsEnumerable();
        }

        /// <summary>
        /// Reads the repository, not the tab collection.
        /// </summary>
        public IEDIDVM GetSelectedEDID()
        {
            return _edidData.SelectedEDIDFile;
        }
        #endregion

        /// <summary>
        /// Drops both references; later calls fail on them.
        /// </summary>
        public void Dispose()
        {
            _edidData = null;
            _tab2Collection = null;
        }
    }
}
