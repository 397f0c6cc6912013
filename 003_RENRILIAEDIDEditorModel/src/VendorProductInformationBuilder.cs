/*
 * Copies vendor and product ID fields and the structure version from two EDID library segments
 * into the DTO's VESA block. Build runs six independent steps, each writing one
 * VendorProductInformation property, then returns the same DTO it was given, now changed. The
 * DTO's VESABlock must be set before Build, because every step dereferences it.
 */
using System;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public class VendorProductInformationBuilder : IEDIDContentDTOBuilder
    {
        private readonly IEDIDContentDTO _edidContentDTO;
        private readonly IEDIDVendorProductID _vendorProductIDSegment;
        private readonly IEDIDStructureVersion _structureVersionSegment;

        public VendorProductInformationBuilder(IEDIDContentDTO edidContentDTO, IEDIDVendorProductID vendorProductIDSegment,
            IEDIDStructureVersion structureVersionSegment)
        {
            _edidContentDTO = edidContentDTO;
            _vendorProductIDSegment = vendorProductIDSegment;
            _structureVersionSegment = structureVersionSegment;
        }

        public IEDIDContentDTO Build()
        {
            BuildManufacturerID();
            BuildProductCode();
            BuildSerialNumber();
            BuildWeekOfManufacture();
            BuildYearOfManufacture();
            BuildEDIDVersion();

            return _edidContentDTO;
        }

        /// <summary>
        /// Combines the two numbers into a System.Version, e.g. 1 and 4 give 1.4; a negative number
        /// makes the Version constructor throw ArgumentOutOfRangeException.
        /// </summary>
        private void BuildEDIDVersion()
        {
            int versionNumber = _structureVersionSegment.VersionNumber;
            int revisionNumber = _structureVersionSegment.RevisionNumber;
            _edidContentDTO.VESABlock.VendorProductInformation.Version = new Version(versionNumber, revisionNumber);
        }

        private void BuildManufacturerID()
        {
            _edidContentDTO.VESABlock.VendorProductInformation.ManufacturerID = _vendorProductIDSegment.ManufactureID;
        }

        private void BuildProductCode()
        {
            _edidContentDTO.VESABlock.VendorProductInformation.ProductCode = _vendorProductIDSegment.IDProductCode;
        }

        /// <summary>
        /// Stores the serial number as its ToString text, because the model holds it as a string.
        /// </summary>
        private void BuildSerialNumber()
        {
            _edidContentDTO.VESABlock.VendorProductInformation.SerialNumber =
                _vendorProductIDSegment.SerialNumber.ToString();
        }

        private void BuildWeekOfManufacture()
        {
            _edidContentDTO.VESABlock.VendorProductInformation.WeekOfManufacture =
                _vendorProductIDSegment.WeekOfManufacture;
        }

        private void BuildYearOfManufacture()
        {
            _edidContentDTO.VESABlock.VendorProductInformation.YearOfManufacture =
                _vendorProductIDSegment.YearOfManufacture;
        }
    }
}
