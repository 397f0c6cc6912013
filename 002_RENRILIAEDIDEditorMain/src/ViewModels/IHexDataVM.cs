/*
 * Report row content that carries raw bytes as an IList<byte>, leaving any hex formatting to
 * whoever reads HexData.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.Generic;

    using RENRILIA.Infrastructure.Interfaces;

    public interface IHexDataVM : IViewModel, IReportRowContent
    {
        #region Properties
        
        IList<byte> HexData { get; }

        #endregion Properties
    }
}
