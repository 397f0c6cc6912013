/*
 * Checks that WelcomeWindowVM shows the recent EDID files saved by MostRecentProjectsXmlService.
 * Two service instances share one XML file to stand for two runs, and the welcome list is checked
 * again after a new insert.
 */
using System;
using System.IO;
using RENRILIA.EDIDEditor.Main.ViewModels;
using RENRILIA.Infrastructure.Services;
using Xunit;

namespace RENRILIA.Tests.EDIDEditor.Main
{
    // Opening a file (EDIDEditorLiteVM.LoadEDID) builds its WPF presenters and the report's WPF validation rules,
    // so it can't run here; the welcome window's recent list runs without WPF.
    public class WelcomeWindowVMTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder under the temp path keeps the test apart from other runs; Dispose
        /// deletes it with its contents.
        /// </summary>
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "renrilia-main-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void ListsTheRecentFilesKeptAcrossRunsAndFollowsNewOnes()
        {
            var recentFile = Path.Combine(_dir, "recent.xml");
            // The list keeps at most 3 entries and is saved to recentFile.
            var firstRun = new MostRecentProjectsXmlService(3, recentFile);
            firstRun.InsertItem(Path.Combine(_dir, "a.bin"));
            firstRun.InsertItem(Path.Combine(_dir, "b.bin"));

            var nextRun = new MostRecentProjectsXmlService(3, recentFile);
            ServiceContainer.Instance.AddService<IMostRecentProjectsXmlService>(nextRun);
            var welcome = new WelcomeWindowVM();
            // The newest file comes first, and names are shown without folder or extension.
            Assert.Equal(new[] { "b", "a" }, welcome.RecentEDIDFiles);

            nextRun.InsertItem(Path.Combine(_dir, "a.bin"));
            // Inserting a.bin again moves it to the front without adding a second entry.
            Assert.Equal(new[] { "a", "b" }, welcome.RecentEDIDFiles);
            welcome.Dispose();
        }
    }
}
