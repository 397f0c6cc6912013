/*
 * Tests three infrastructure services. The first is the process-wide ServiceContainer singleton,
 * whose registration is undone in finally so that other tests never see IProbe. The second is
 * MostRecentProjectsXmlService, a bounded newest-first list kept in an XML file. The third is
 * OpenSaveModuleConfigService, which keeps settings with defaults in a file. Files go under a
 * GUID-named temporary folder per test-class instance, removed in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using RENRILIA.Infrastructure.Services;
using Xunit;

namespace RENRILIA.Tests.RENRILIA.Infrastructure
{
    public class ServicesTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "renrilia-infra-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_dir)) { Directory.Delete(_dir, true); }
        }

        /// <summary>
        /// Private types, so the registration cannot clash with services that other code registers.
        /// </summary>
        private interface IProbe { }

        private class Probe : IProbe { }

        [Fact]
        public void ServiceContainerAddsGetsAndRemovesByContract()
        {
            var container = ServiceContainer.Instance;
            Type added = null;
            EventHandler<ServiceAddedEventArg> handler = (s, e) => added = e.ServiceContract;
            container.onServiceAdded += handler;
            try
            {
                Assert.Null(container.GetService<IProbe>());
                int created = 0;
                // created staying 0 after AddService, then reaching 1 after two GetService calls
                // that return the same object, shows the factory runs on first request and its
                // result is reused.
                container.AddService<IProbe>(null, () => { created++; return new Probe(); });
                Assert.Equal(typeof(IProbe), added);
                Assert.True(container.IsServiceAvailable<IProbe>());
                Assert.Equal(0, created);
                Assert.Same(container.GetService<IProbe>(), container.GetService<IProbe>());
                Assert.Equal(1, created);
                container.RemoveService<IProbe>();
                Assert.False(container.IsServiceAvailable<IProbe>());
            }
            finally
            {
                container.onServiceAdded -= handler;
                container.RemoveService<IProbe>();
            }
        }

        [Fact]
        public void RecentItemsKeepNewestFirstUpToTheMaximumAndAreReadBack()
        {
            var file = Path.Combine(_dir, "recent.xml");
            var service = new MostRecentProjectsXmlService(3, file);
            string removed = null;
            service.ItemRemoved += i => removed = i;
            // With a maximum of 3, the fourth insert leaves A.BIN, c.bin, b.bin. The fifth leaves
            // d.bin, A.BIN, c.bin, and b.bin is the last item reported removed.
            foreach (var item in new[] { "a.bin", "b.bin", "c.bin", "A.BIN", "d.bin" })
            {
                service.InsertItem(item);
            }
            Assert.Equal(new[] { "d.bin", "A.BIN", "c.bin" }, service.RecentItems());
            Assert.Equal("b.bin", removed);

            service.RemoveItem("c.bin");
            // A new service over the same file must read the shortened list, so RemoveItem writes
            // to the file.
            Assert.Equal(new[] { "d.bin", "A.BIN" }, new MostRecentProjectsXmlService(3, file).RecentItems());
        }

        [Fact]
        public void SettingsFallBackToDefaultsAreSavedAndReadBackAndReset()
        {
            var file = Path.Combine(_dir, "settings.xml");
            var settings = new OpenSaveModuleConfigService("EDIDEditor", file);
            var property = settings.Sections["EDIDEditor"].Groups["Dialogs"].Properties["WelcomeWindow"];
            // The default is set before the value is read, so an unset property reads as true.
            property.DefaultValue = true;
            Assert.True(Convert.ToBoolean(property.Value));

            property.Value = false;
            // A new instance reads false, so setting Value alone stores it to the file.
            var reread = new OpenSaveModuleConfigService("EDIDEditor", file);
            var rereadProperty = reread.Sections["EDIDEditor"].Groups["Dialogs"].Properties["WelcomeWindow"];
            rereadProperty.DefaultValue = true;
            Assert.False(Convert.ToBoolean(rereadProperty.Value));

            // ResetToDefaults brings back the default. A third instance finds HasValue false, so
            // the stored value is cleared from the file too.
            reread.ResetToDefaults();
            Assert.True(Convert.ToBoolean(rereadProperty.Value));
            Assert.False(new OpenSaveModuleConfigService("EDIDEditor", file).Sections["EDIDEditor"].Groups["Dialogs"].Properties["WelcomeWindow"].HasValue);
        }
    }
}
