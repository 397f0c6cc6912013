/*
 * Produces the report rows for a top-level header: one title row with the given text, followed by
 * an indented blank title row as a spacer.
 */
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Main.Interfaces;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class HeaderVM : ViewModel, IReportRowContent
    {
        #region Private Members

        /// <summary>
        /// Stored as given; a null or empty header is passed straight to the title row.
        /// </summary>
        private readonly string _header;

        #endregion //Private Members

        #region Constructor

        public HeaderVM(string header)
        {
            _header = header;
        }

        #endregion //Constructor

        #region Public Properties

        public IList<IReportRowVM> GenerateReportRowContent()
        {
            List<IReportRowVM> contentRow1 = new List<IReportRowVM>
            {
                new TitleRowVM(_header),
                new TitleIndentedVM(string.Empty)
            };
            return contentRow1;
        }

        #endregion //Public Properties
    }
}
