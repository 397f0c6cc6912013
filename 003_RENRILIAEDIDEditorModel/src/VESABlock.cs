/*
 * Model of the base EDID block: vendor and product info, display parameters, color
 * characteristics, established and standard timings, descriptors, the extension count and the
 * checksum. Most parts are created on their first get and then returned as the same instance, so
 * callers fill them in place. DisplayParameters has a setter instead and stays null until
 * assigned, so a VGA or v1.4 parameter type can be chosen.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public class VESABlock : IVESABlock
    {
        private IVendorProductInformation _vendorProductInformation;
        private IDisplayParameters _displayParameters;
        private IColorCharacteristics _colorCharacteristics;
        private IList<string> _establishedTimings;
        private IList<IStandardTiming> _standardTimings;
        private IList<IDescriptor> _descriptors;

        #region Properties

        public IVendorProductInformation VendorProductInformation
        {
            get { return _vendorProductInformation ?? (_vendorProductInformation = new VendorProductInformation()); }
        }

        public IDisplayParameters DisplayParameters
        {
            get { return _displayParameters; }
            set { _displayParameters = value; }
        }

        public IColorCharacteristics ColorCharacteristics
        {
            get { return _colorCharacteristics ?? (_colorCharacteristics = new ColorCharacteristics()); }
        }

        public IList<string> EstablishedTimings
        {
            get { return _establishedTimings ?? (_establishedTimings = new List<string>()); }
        }

        public IList<IStandardTiming> StandardTimings
        {
            get { return _standardTimings ?? (_standardTimings = new List<IStandardTiming>()); }
        }

        public IList<IDescriptor> Descriptors
        {
            get { return _descriptors ?? (_descriptors = new List<IDescriptor>()); }
        }

        /// <summary>
        /// Plain integers that default to 0; nothing in this class recomputes them when other
        /// fields change.
        /// </summary>
        public int ExtensionBlock { get; set; }
        public int Checksum { get; set; }

        #endregion
    }
}
