/*
 * Report row content for a video format preference data block that lists its SVR entries as
 * strings; with no access modifier, the interface is internal to its assembly.
 */
using System;
using System.Collections.Generic;
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    interface IVideoFormatPreferenceDataBlockVM : IViewModel, IReportRowContent
    {
        #region Properties

        List<String> ListOfSVR { get; }

        #endregion Properties
    }
}
