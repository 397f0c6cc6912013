/*
 * Builds report rows from a generated EDID through ViewModelFactory, saves them as a PDF and
 * checks the data block view models' report text. A stub IEDIDReportVM holds the rows in place of
 * EDIDReportVM.
 */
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
            /// <summary>
            /// The saver reads the rows from this collection, in the order they were added.
            /// </summary>
            public ObservableCollection<IReportRowVM> ReportRows { get; } = new ObservableCollection<IReportRowVM>();
            public void ShowHexData(bool isHexDataShown) { }
            /// <summary>
            /// The accessors do nothing, so handlers are never kept and the event never fires.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
            public void Dispose() { }
        }

        [Fact]
        public void SaveAsPDF_WritesTheReportRowsAsAPDF()
        {
            var factory = new ViewModelFactory(new EDIDFileOperations().OpenEDIDBuffer(TestEdid.WithCea()));
            var report = new Report();
            report.ReportRows.Add(new MainHeaderRowVM("Summary"));
            // The rows follow the report's order: the summary, then the base block sections, then
            // the data blocks of extension block 1.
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

            // The test passes if the save throws nothing or a Win32Exception; on failure, the
            // exception text is shown as the message.
            Assert.True(shellError == null || shellError is Win32Exception, shellError?.ToString());
            // The file is opened in import mode, and the rows must fill at least two pages.
            Assert.True(PdfReader.Open(path, PdfDocumentOpenMode.Import).PageCount >= 2);
        }

        [Fact]
        public void DataBlockRows_PreferenceForAMissingDTD_GivesAnEmptyRowForIt()
        {
            // video: VIC 16 (native), 4, 31, 3; video format preference: DTD 1, DTD 2, DTD 3 (there are two)
            var factory = new ViewModelFactory(new EDIDFileOperations().OpenEDIDBuffer(TestEdid.WithCea(new byte[] { 0x44, 0x90, 0x04, 0x1F, 0x03, 0xE4, 0x0D, 0x81, 0x82, 0x83 })));
            var preference = factory.CreateCEABlockVM(CEABlockSectionType.DataBlock, 1).OfType<VideoFormatPreferenceDataBlockVM>().Single();

            // The rows are generated before ListOfSVR is read.
            preference.GenerateReportRowContent();

            Assert.Equal(3, preference.ListOfSVR.Count);
            Assert.Contains("1920 x 1080", preference.ListOfSVR[0]);
            Assert.Contains("1280 x 720", preference.ListOfSVR[1]);
            // Only two DTDs exist, the base block's 1080p and the extension's 720p, so the
            // preference for DTD 3 gives an empty entry.
            Assert.Equal(string.Empty, preference.ListOfSVR[2]);
        }

        [Fact]
        public void DataBlockRows_SpeakerLocationWithAReservedSpeakerID_SaysReserved()
        {
            // speaker location: channel 0 active FL, channel 1 active speaker ID 30 (reserved)
            var factory = new ViewModelFactory(new EDIDFileOperations().OpenEDIDBuffer(TestEdid.WithCea(new byte[] { 0x44, 0x90, 0x04, 0x1F, 0x03, 0xE5, 0x14, 0x20, 0x00, 0x21, 0x1E })));
            var speakers = factory.CreateCEABlockVM(CEABlockSectionType.DataBlock, 1).OfType<SpeakerLocationDataBlockVM>().Single();

            // Speaker ID 30 has no name and is shown as "Reserved".
            Assert.Equal(new[] { "FL (Front Left)", "Reserved" }, speakers.ListOfSLD.Select(x => x.SpeakerID));
        }
    }
}
