using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using MigraDoc.DocumentObjectModel;
using PdfSharp.Pdf.IO;
using RENRILIA.EDIDEditor.Facade;
using RENRILIA.EDIDEditor.Main;
using RENRILIA.EDIDEditor.Main.ViewModels;
using RENRILIA.Tests.EDIDEditor.Facade;
using Xunit;

namespace RENRILIA.Tests.EDIDEditor.Main
{
    public class EDIDReportSaverVMTests
    {
        // EDIDReportVM builds the detailed timing rows, whose validation rules are WPF types; the other sections' rows are taken as it takes them.
        private class Report : IEDIDReportVM
        {
            public ObservableCollection<IReportRowVM> ReportRows { get; } = new ObservableCollection<IReportRowVM>();
            public void ShowHexData(bool isHexDataShown) { }
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
            public void Dispose() { }
        }

        [Fact]
        public void SaveAsPDF_WritesTheReportRowsAsAPDF()
        {
            var factory = new ViewModelFactory(new EDIDFileOperations().OpenEDIDBuffer(TestEdid.WithCea()));
            var report = new Report();
            report.ReportRows.Add(new MainHeaderRowVM("Summary"));
            foreach (var row in factory.CreateSummaryVM().GenerateReportRowContent()
                .Concat(new[] { Block0SectionType.HexData, Block0SectionType.VendorProductInfo, Block0SectionType.ColorCharacteristics, Block0SectionType.Timings }
                    .SelectMany(x => factory.CreateBlock0VM(x).GenerateReportRowContent()))
                .Concat(factory.CreateCEABlockVM(CEABlockSectionType.DataBlock, 1).SelectMany(x => x.GenerateReportRowContent())))
            {
                report.ReportRows.Add(row);
            }
            string path = Path.Combine(Directory.CreateTempSubdirectory("report").FullName, "report.pdf");

            // the PDF is then handed to the shell, which may have no viewer here
            var shellError = Record.Exception(() => new EDIDReportSaverVM().SaveAsPDF(report, new Document(), path));

            Assert.True(shellError == null || shellError is Win32Exception, shellError?.ToString());
            Assert.True(PdfReader.Open(path, PdfDocumentOpenMode.Import).PageCount >= 2);
        }
    }
}
