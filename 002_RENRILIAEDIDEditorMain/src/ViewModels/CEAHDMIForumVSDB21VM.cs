/*
 * Presents the fields of an HDMI Forum vendor-specific data block as display strings and builds
 * the report rows for it on top of the base block view model. Each property reads the wrapped
 * block held by the base as _hdmiForumVSDB and formats one field in one of three ways: through the
 * shared StringDisplayHelper, as a bare "1"/"0" flag, or as a Hz value. GenerateReportRowContent
 * extends the base report and adds only the groups that the block's payload length covers.
 */
using System.Collections.Generic;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using RENRILIA.EDIDEditor.Model;
using Lanterex.Windows.Data.Validation.Rules;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
  /// <summary>
  /// Adds to the base block view model the fields read from a longer block payload; the constructor
  /// passes the block straight to the base, and the properties here read it back through the base's
  /// _hdmiForumVSDB field.
  /// </summary>
  internal class CEAHDMIForumVSDB21VM : CEAHDMIForumVSDBVM, ICEAHDMIForumVSDB21VM
  {
    public CEAHDMIForumVSDB21VM(ICEAHDMIForumVendorSpecificDataBlock hdmiForumVSDB)
      : base(hdmiForumVSDB)
    {
    }

    public string FixedRateLink
    {
      get
      {
        // This property and DSCFixedRateLink use the same max-FRL formatter, one on the link's own
        // rate and one on the DSC rate.
        return Helpers.StringDisplayHelper.GetMaxFRLDisplayString(this._hdmiForumVSDB.FixedLinkRate);
      }
    }

    public string MDelta
    {
      get
      {
        // Shown as a bit: "1" only when the field equals Supported.Yes, and "0" for every other
        // value; CinemaVRR, CNMVRR and FAPA_Start follow the same rule.
        return this._hdmiForumVSDB.MDelta.Equals(Supported.Yes) ? "1" : "0";
      }
    }

    public string CinemaVRR
    {
      get
      {
        return this._hdmiForumVSDB.CinemaVRR.Equals(Supported.Yes) ? "1" : "0";
      }
    }

    public string CNMVRR
    {
      get
      {
        return this._hdmiForumVSDB.CNMVRR.Equals(Supported.Yes) ? "1" : "0";
      }
    }

    public string FastVActive
    {
      get
      {
        // Unlike the bit-style flags, this uses the shared supported/not-supported wording; ALLM
        // and the DSC capability flags do the same.
        return Helpers.StringDisplayHelper.GetSupportedDisplayString(this._hdmiForumVSDB.FastVActive);
      }
    }

    public string ALLM
    {
      get
      {
        return Helpers.StringDisplayHelper.GetSupportedDisplayString(this._hdmiForumVSDB.ALLM);
      }
    }

    public string FAPA_Start
    {
      get
      {
        return this._hdmiForumVSDB.FAPA_Start.Equals(Supported.Yes) ? "1" : "0";
      }
    }

    public string VRRMax
    {
      get
      {
        // Zero means no ceiling, so it reads "No Upper Limit"; any other value is shown with its
        // unit, e.g. 144 becomes "144 Hz".
        return this._hdmiForumVSDB.VRRMax == 0 ? "No Upper Limit" : this._hdmiForumVSDB.VRRMax.ToString() + " Hz";
      }
    }

    public string VRRMin
    {
      get
      {
        // Here zero reads "Not Supported" instead of a limit; any other value is shown with its
        // unit, e.g. 48 becomes "48 Hz".
        return this._hdmiForumVSDB.VRRMin == 0 ? "Not Supported" : this._hdmiForumVSDB.VRRMin.ToString() + " Hz";
      }
    }

    public string DSC1p2
    {
      get
      {
        return Helpers.StringDisplayHelper.GetSupportedDisplayString(this._hdmiForumVSDB.DSC1p2);
      }
    }

    public string DSCNative420
    {
      get
      {
        return Helpers.StringDisplayHelper.GetSupportedDisplayString(this._hdmiForumVSDB.DSCNative420);
      }
    }

    public string DSCAllBpp
    {
      get
      {
        return Helpers.StringDisplayHelper.GetSupportedDisplayString(this._hdmiForumVSDB.DSCAllBpp);
      }
    }

    public string DSC16Bpc
    {
      get
      {
        return Helpers.StringDisplayHelper.GetSupportedDisplayString(this._hdmiForumVSDB.DSC16Bpc);
      }
    }

    public string DSC12Bpc
    {
      get
      {
        return Helpers.StringDisplayHelper.GetSupportedDisplayString(this._hdmiForumVSDB.DSC12Bpc);
      }
    }

    public string DSC10Bpc
    {
      get
      {
        return Helpers.StringDisplayHelper.GetSupportedDisplayString(this._hdmiForumVSDB.DSC10Bpc);
      }
    }

    public string DSCFixedRateLink
    {
      get
      {
        return Helpers.StringDisplayHelper.GetMaxFRLDisplayString(this._hdmiForumVSDB.DSC_Max_FRL_Rate);
      }
    }

    public string DSCMaxSlices
    {
      get
      {
        return Helpers.StringDisplayHelper.GetMaxDSCSlicesDisplayString(this._hdmiForumVSDB.DSCMaxSlices);
      }
    }

    public string DSCTotalChunkBytes

    {
      get
      {
        return this._hdmiForumVSDB.DSCTotalChunkBytes.ToString();
      }
    }

    /// <inheritdoc />
    public new IList<IReportRowVM> GenerateReportRowContent()
    {
      IList<IReportRowVM> reportRow = new List<IReportRowVM>();

      // Read once; the three thresholds below compare against it, so each group appears only when
      // the payload is long enough to hold its fields.
      var payloadLength = _hdmiForumVSDB.PayloadLength;
      reportRow = base.GenerateReportRowContent();
      // Drops the base report's last row; the final Add below puts an empty TitleIndentedVM back
      // at the end, after the rows added here.
      reportRow.RemoveAt(reportRow.Count - 1);

      // The fixed-rate-link row is added whatever the payload length.
      reportRow.Add(new RowWith2ColumnsIndentedVM(this.ResourceLocator.GetResourceString("Fixed_Max_FRL_Rate"), this.FixedRateLink));

      // Example: a payload length of 9 adds this group of six rows, but not the VRR pair (which
      // needs 10) or the DSC group (which needs 13).
      if (payloadLength >= 8)
      {
        reportRow.Add(new RowWith2ColumnsIndentedVM(this.ResourceLocator.GetResourceString("Fixed_FAPA_Start"), this.FAPA_Start));
        reportRow.Add(new RowWith2ColumnsIndentedVM(this.ResourceLocator.GetResourceString("Fixed_ALLM"), this.ALLM));
        reportRow.Add(new RowWith2ColumnsIndentedVM(this.ResourceLocator.GetResourceString("Fixed_FVA"), this.FastVActive));
        reportRow.Add(new RowWith2ColumnsIndentedVM(this.ResourceLocator.GetResourceString("Fixed_CNMVRR"), this.CNMVRR));
        reportRow.Add(new RowWith2ColumnsIndentedVM(this.ResourceLocator.GetResourceString("Fixed_CinemaVRR"), this.CinemaVRR));
        reportRow.Add(new RowWith2ColumnsIndentedVM(this.ResourceLocator.GetResourceString("Fixed_MDelta"), this.MDelta));
      }

      if (payloadLength >= 10)
      {
        reportRow.Add(new RowWith2ColumnsIndentedVM(this.ResourceLocator.GetResourceString("Fixed_VRRMin"), this.VRRMin));
        reportRow.Add(new RowWith2ColumnsIndentedVM(this.ResourceLocator.GetResourceString("Fixed_VRRMax"), this.VRRMax));
      }

      if (payloadLength >= 13)
      {
        // A heading row with no value, followed by three rows one indent deeper for the DSC
        // bits-per-component flags; the remaining DSC rows go back to the single indent.
        reportRow.Add(new RowWith1ColumnVM(this.ResourceLocator.GetResourceString("Fixed_DSCDeepColor")));
        reportRow.Add(new RowWith2ColumnsLevel2IndentVM(this.ResourceLocator.GetResourceString("Fixed_DSC10Bpc"), this.DSC10Bpc));
        reportRow.Add(new RowWith2ColumnsLevel2IndentVM(this.ResourceLocator.GetResourceString("Fixed_DSC12Bpc"), this.DSC12Bpc));
        reportRow.Add(new RowWith2ColumnsLevel2IndentVM(this.ResourceLocator.GetResourceString("Fixed_DSC16Bpc"), this.DSC16Bpc));
        reportRow.Add(new RowWith2ColumnsIndentedVM(this.ResourceLocator.GetResourceString("Fixed_DSCAllBpp"), this.DSCAllBpp));
        reportRow.Add(new RowWith2ColumnsIndentedVM(this.ResourceLocator.GetResourceString("Fixed_DSCNative420"), this.DSCNative420));
        reportRow.Add(new RowWith2ColumnsIndentedVM(this.ResourceLocator.GetResourceString("Fixed_DSC1p2"), this.DSC1p2));
        reportRow.Add(new RowWith2ColumnsIndentedVM(this.ResourceLocator.GetResourceString("Fixed_DSCMaxSlices"), this.DSCMaxSlices));
        reportRow.Add(new RowWith2ColumnsIndentedVM(this.ResourceLocator.GetResourceString("Fixed_DSC_FRL_Rate"), this.DSCFixedRateLink));
        reportRow.Add(new RowWith2ColumnsIndentedVM(this.ResourceLocator.GetResourceString("Fixed_DSCTotalChunkBytes"), this.DSCTotalChunkBytes));
      }

      // Closing empty row, always added last, after whichever optional groups were included.
      reportRow.Add(new TitleIndentedVM(string.Empty));

      return reportRow;
    }
  }
}
