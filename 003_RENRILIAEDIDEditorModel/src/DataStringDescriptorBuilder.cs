/*
 * Turns the monitor ASCII string descriptors found at one descriptor address into model
 * data-string descriptors appended to the VESA block of a shared content DTO. Build scans the
 * whole array and, for each match, resets a cached descriptor so the lazy property creates a fresh
 * one, fills in its address and text, and adds it.
 */
using System;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public class DataStringDescriptorBuilder : IEDIDContentDTOBuilder
    {
        private readonly IEDIDContentDTO _edidContentDTO;
        private readonly IEDIDMonitorASCIIStringDescriptor[] _asciStringDescriptors;
        private readonly DescriptorAddress _descriptorAddress;
        private IDataStringDescriptor _dataStringDescriptor;

        public DataStringDescriptorBuilder(IEDIDContentDTO edidContentDTO,
                                           IEDIDMonitorASCIIStringDescriptor[] asciStringDescriptors,
                                           DescriptorAddress descriptorAddress)
        {
            _edidContentDTO = edidContentDTO;
            _asciStringDescriptors = asciStringDescriptors;
            _descriptorAddress = descriptorAddress;
        }

        public IEDIDContentDTO Build()
        {
            foreach (var asciStringDescriptor in _asciStringDescriptors)
            {
                // The address enum is compared by its integer value with BeginAddress; several
                // matches give several descriptors, and no match leaves the DTO unchanged.
                if (asciStringDescriptor.BeginAddress == (Int32) this._descriptorAddress)
                {
                    // Without this reset the lazy getter would hand back the previous object, and
                    // the same instance would be added a second time.
                    ResetCurrentDataStringDescriptor();
                    this.DataStringDescriptor.DescriptorAddress = this._descriptorAddress;
                    this.BuildDataString(asciStringDescriptor.ASCIIStringDescriptor);

                    _edidContentDTO.VESABlock.Descriptors.Add(DataStringDescriptor);
                }
            }

            return _edidContentDTO;
        }

        private void BuildDataString(string dataValue)
        {
            this.DataStringDescriptor.DataString = dataValue;
        }

        public void ResetCurrentDataStringDescriptor()
        {
            _dataStringDescriptor = null;
        }

        private IDataStringDescriptor DataStringDescriptor
        {
            // Creates the descriptor on the first read after a reset and returns that same one
            // until the next reset.
            get { return _dataStringDescriptor ?? (_dataStringDescriptor = new DataStringDescriptor()); }
        }
    }
}
