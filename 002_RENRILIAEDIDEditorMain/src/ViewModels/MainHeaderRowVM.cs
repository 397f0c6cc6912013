/*
 * Immutable holder for a main header's text, exposed through IMainHeaderRowVM.
 */
using RENRILIA.EDIDEditor.Main.Interfaces;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class MainHeaderRowVM:IMainHeaderRowVM
    {
        #region Constructor

        public MainHeaderRowVM(string headerText)
        {
            _headerText = headerText;
        }

        #endregion Constructor

        #region IReportRowVM Members

        /// <summary>
        /// Set only by the constructor, so HeaderText never changes after creation.
        /// </summary>
        private readonly string _headerText;
        public string HeaderText
        {
            get { return _headerText; }
        }

        #endregion IReportRowVM Members

    }
}
