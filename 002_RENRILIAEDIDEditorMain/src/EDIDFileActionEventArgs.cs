/*
 * Event data carrying a single file path, set once in the constructor and exposed read-only
 * through FilePath.
 */
using System;

namespace RENRILIA.EDIDEditor.Main
{
    public class EDIDFileActionEventArgs : EventArgs
    {
        #region Local Variables

        private readonly string _filePath;

        #endregion

        public EDIDFileActionEventArgs(string filePath)
        {
            _filePath = filePath;
        }

        public string FilePath
        {
            get { return _filePath; }
        }
    }
}
