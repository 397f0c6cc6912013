/*
 * Drives the EDID manager view model against a StandInDevice and the on-disk library under the
 * working directory. The fixture registers services, builds the device and one Manager, and every
 * test in the class shares them, so selection flags, slots, filters and search text set by one
 * test carry into the next. Several tests therefore undo their changes in finally. The library's
 * contents can appear later than the call that changes them, so tests poll with WaitFor before
 * asserting on the available list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using EDIDManagerHost;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Contracts.Services;
using RENRILIA.EDIDManager.II.Controllers;
using RENRILIA.EDIDManager.II.Enums;
using RENRILIA.EDIDManager.II.Factory;
using RENRILIA.EDIDManager.II.Helpers;
using RENRILIA.EDIDManager.II.Services;
using RENRILIA.EDIDManager.II.Singletons;
using RENRILIA.EDIDManager.II.Validation;
using RENRILIA.EDIDManager.II.VMs;
using RENRILIA.EDIDManager.II.VMs.Data_Repository;
using RENRILIA.EDIDManager.II.VMs.IO;
using RENRILIA.EDIDManager.II.VMs.Menus;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Tests.EDIDEditor.Facade;
using Xunit;

namespace RENRILIA.Tests.EDIDManager.II
{
    /// <summary>The manager as the example host creates it, with the view models its presenters would show
    /// (the presenters' WPF views can't load here). The library lives under the working directory.</summary>
    public class EDIDManagerFixture
    {
        /// <summary>
        /// Gives tests typed access to the presenters' view models by overriding
        /// InitializePresenters to cast the base class's instances to their concrete types and keep
        /// them in public fields.
        /// </summary>
        public class Manager : EDIDManagerVM
        {
            /// <summary>
            /// EDIDLibraryFolders.All makes the available list cover every library folder,
            /// including the factory and downloads folders the tests look in.
            /// </summary>
            public Manager(StandInDevice d) : base(d.Connected, d.Table, d.Inputs, d.Outputs, EDIDLibraryFolders.All) { }
            public AvailableLibraryVM Available;
            public FavoriteLibraryVM Favorites;
            public MatchOutputVM MatchOutput;
            public InputsBoxVM InputsBox;

            protected override void InitializePresenters()
            {
                Available = (AvailableLibraryVM)GetAvailableLibraryVMInstance();
                Favorites = (FavoriteLibraryVM)GetFavoriteLibraryVMInstance();
                MatchOutput = (MatchOutputVM)GetMatchOutputVMInstance();
                InputsBox = (InputsBoxVM)GetInputsBoxVMInstance();
            }
        }

        public EDIDManagerFixture()
        {
            // Services are registered first, so the container already holds them when the device
            // and the view model are created.
            Program.RegisterServices();
            Device = new StandInDevice();
            VM = new Manager(Device);
        }

        public StandInDevice Device { get; }
        public Manager VM { get; }
    }

    public class EDIDManagerTests : IClassFixture<EDIDManagerFixture>
    {
        private readonly EDIDManagerFixture _f;

        public EDIDManagerTests(EDIDManagerFixture f)
        {
            _f = f;
        }

        /// <summary>
        /// Polls up to 100 times at 100 ms, about ten seconds in all, then asserts the condition
        /// once more, so a condition that never holds fails as an assertion rather than hanging.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(100);
            Assert.True(condition());
        }

        /// <summary>
        /// Builds a fresh array on each access, so each WaitFor poll sees the filtered list as it
        /// is at that moment.
        /// </summary>
        private IEDIDVM[] Available => _f.VM.Available.FilteredAvailableEDIDs.ToArray();

        [Fact]
        public void ListsTheFactoryLibraryAndFindsAnEDIDDroppedIntoDownloadsBySearch()
        {
            // The factory library is expected to hold three EDIDs whose paths contain "Factory".
            WaitFor(() => Available.Count(e => e.FilePath.Contains("Factory")) == 3);

            // The GUID makes the probe's name unique, so searching for it below should match
            // exactly one library entry.
            string file = Path.Combine(EdidManagerGlobal.Paths.DownloadsFolder, "Probe " + Guid.NewGuid().ToString("N") + ".bin");
            File.WriteAllBytes(file, TestEdid.WithCea());
            try
            {
                WaitFor(() => Available.Any(e => e.FilePath.EndsWith(Path.GetFileName(file))));
                // The search uses the name without its extension; Assert.Single shows the filter
                // narrows the list to this one file.
                _f.VM.Available.SearchFileNameText = Path.GetFileNameWithoutExtension(file);
                Assert.Equal(file, Assert.Single(Available).FilePath);
            }
            finally
            {
                // Clearing the search and deleting the file restores the shared list, and the wait
                // after the finally block confirms the library has dropped the file.
                _f.VM.Available.SearchFileNameText = "";
                File.Delete(file);
            }
            WaitFor(() => !Available.Any(e => e.FilePath == file));
        }

        [Fact]
        public void FavouritesAreKeptAcrossRunsAndTheSelectedOneIsRemoved()
        {
            WaitFor(() => Available.Length >= 3);
            var data = _f.VM.EDIDData;
            var edid = (IEDIDFileVM)Available.First(e => e.FilePath.Contains("2160p30"));
            // The favourite is added through the library singleton but checked through a new
            // EDIDLibraryService, so the check reads the stored favourites rather than the view
            // model's collection.
            EDIDLibrarySingleton.Instance.UpdateFavorites(ChangeType.Add, edid);
            WaitFor(() => new EDIDLibraryService().GetFavoriteEDIDs().Any(e => e.FilePath == edid.FilePath));

            data.SelectedFavoriteEDIDFile = data.FavoriteEDIDCollection.First(e => e.FilePath == edid.FilePath);
            // The selected library file is set to an entry other than the favourite, so only the
            // favourite selection tells Delete what to remove.
            data.SelectedEDIDFile = Available.First(e => e != data.SelectedFavoriteEDIDFile);
            ((FavoriteCopyPasteMenuVM)_f.VM.Favorites.Menu).Delete.Execute(null);
            WaitFor(() => new EDIDLibraryService().GetFavoriteEDIDs().All(e => e.FilePath != edid.FilePath));
        }

        [Fact]
        public void FilterShowsOnlyTheChosenResolution()
        {
            WaitFor(() => Available.Length >= 3);
            // Column 3 fills only after the library loads, so the test waits for more than two
            // items before checking that none of them starts with "Fixed_".
            WaitFor(() => _f.VM.EDIDFilterVM.Columns[3].Items.Count() > 2);
            Assert.DoesNotContain(_f.VM.EDIDFilterVM.Columns[3].Items, i => i.Value.StartsWith("Fixed_"));
            var resolution = _f.VM.EDIDFilterVM.Columns[0];
            // Choosing the item that starts with "4K" should leave only EDIDs 3840 pixels wide.
            // ClearCommand in finally removes the filter, and the last wait checks that 1920-wide
            // entries come back.
            resolution.SelectedItem = resolution.Items.First(i => i.Value.StartsWith("4K"));
            try
            {
                Assert.NotEmpty(Available);
                Assert.All(Available, e => Assert.Equal(3840, e.HorizontalResolution));
            }
            finally
            {
                _f.VM.EDIDFilterVM.ClearCommand.Execute(null);
            }
            WaitFor(() => Available.Any(e => e.HorizontalResolution == 1920));
        }

        [Fact]
        public void AssignsAnEDIDToInputsThroughACustomSlotOnlyWhileConnected()
        {
            // Only the first two inputs are used, and both must end up on the same slot.
            var inputs = _f.Device.Inputs.Take(2).ToList();
            var edid = EDIDVMFactory.CreateEDIDVM(TestEdid.WithCea());

            // While the device is disconnected, assignment must leave both selections at 0, so no
            // slot is used.
            _f.Device.IsConnected = false;
            _f.VM.EDIDAssignment.AssignEDIDToInputs(edid, inputs);
            Assert.All(inputs, i => Assert.Equal(0, i.EDIDContent.EDIDParameter.EDIDSelection.Value));

            _f.Device.IsConnected = true;
            _f.VM.EDIDAssignment.AssignEDIDToInputs(edid, inputs);
            // Once connected, the chosen slot must be above 2 and no higher than
            // StandInDevice.LastInputSlot. The device subsystem must hold the EDID bytes in that
            // slot, and the input must report the 1920 width of TestEdid.WithCea().
            int slot = inputs[0].EDIDContent.EDIDParameter.EDIDSelection.Value;
            Assert.True(slot > 2 && slot <= StandInDevice.LastInputSlot);
            Assert.Equal(slot, inputs[1].EDIDContent.EDIDParameter.EDIDSelection.Value);
            Assert.Equal(edid.EDIDBuffer, _f.Device.Subsystem.AllEDIDSlots[slot].EDIDData.Value);
            Assert.Equal(1920, inputs[0].EDIDContent.EDIDParameter.EDID.HorizontalResolution);
        }

        [Fact]
        public void SavesTheConnectedOutputsEDIDToTheDownloadsLibrary()
        {
            IEDIDFileVM saved = null;
            // The callback gets a success flag and the file. The assert right after the call
            // expects the callback to have run before SaveEDID returns with a successful save.
            _f.Device.Outputs[0].EDIDContent.EDIDParameter.EDID.SaveEDID((ok, file) => saved = ok ? file : null);
            Assert.NotNull(saved);
            try
            {
                // Full paths are compared so that a relative and an absolute form of the downloads
                // folder still match. The saved bytes must equal the data held in output slot 1.
                Assert.Equal(Path.GetFullPath(EdidManagerGlobal.Paths.DownloadsFolder), Path.GetFullPath(Path.GetDirectoryName(saved.FilePath)));
                Assert.Equal(_f.Device.Subsystem.AllEDIDSlots[StandInDevice.OutputSlot1].EDIDData.Value, File.ReadAllBytes(saved.FilePath));
                var library = ServiceContainer.Instance.GetService<IEDIDLibraryService>();
                WaitFor(() => library.GetLibraryEDIDs(EDIDLibraryFolders.Downloads).Any(e => e.FilePath.EndsWith(Path.GetFileName(saved.FilePath))));
            }
            finally
            {
                File.Delete(saved.FilePath);
            }
        }

        [Fact]
        public void CommonTimingsAreThoseOfTheSelectedConnectedOutputs()
        {
            // CommonTimingsVM is built over the shared data repository and filter. Selecting all
            // outputs through the command should make 1080p @60Hz common to them, and 4K @30Hz
            // not.
            var common = new CommonTimingsVM(_f.VM.EDIDData, _f.VM.EDIDFilterVM);
            _f.VM.EDIDData.OutputSelectionChangedCommand.Execute(_f.Device.Outputs.ToList());
            Assert.Equal(_f.Device.Outputs, _f.VM.EDIDData.SelectedOutputs);
            Assert.Contains(common.CommonTimings, t => t.TimingsToString == "1080p @60Hz");
            Assert.DoesNotContain(common.CommonTimings, t => t.TimingsToString == "4K @30Hz");
            common.Dispose();
        }

        [Fact]
        public void AssignAllGivesEveryInputTheSelectedLibraryEDID()
        {
            WaitFor(() => Available.Length >= 3);
            // Selecting the 2160p30 library file and running AssignAll should give every input 4K
            // @30Hz timings and 2-channel audio.
            _f.VM.EDIDData.SelectedEDIDFile = Available.First(e => e.FilePath.Contains("2160p30"));
            _f.VM.InputsBox.AssignAllCommand.Execute(null);
            Assert.All(_f.Device.Inputs, i => Assert.Equal("4K @30Hz", i.EDIDContent.EDIDParameter.EDID.TimingsToString));
            Assert.All(_f.Device.Inputs, i => Assert.Equal("2Ch", i.EDIDContent.EDIDParameter.EDID.AudioFormatToString));
        }

        [Fact]
        public void MatchOutputGivesTheSelectedInputsTheConnectedDisplaysEDID()
        {
            var input = _f.Device.Inputs[2].EDIDContent;
            // Only input 2 is flagged as selected. MatchOutput should move it to
            // StandInDevice.DefaultOutputSlot and give it the connected display's 1080p @60Hz
            // timings.
            input.Flags.IsSelected = true;
            _f.VM.MatchOutput.MatchOutputCommand.Execute(null);
            Assert.Equal(StandInDevice.DefaultOutputSlot, input.EDIDParameter.EDIDSelection.Value);
            Assert.Equal("1080p @60Hz", input.EDIDParameter.EDID.TimingsToString);
        }

        [Fact]
        public void SelectAllStaysTickedWhileAnInputIsDisabled()
        {
            var disabled = _f.Device.Inputs[1].EDIDContent.Flags;
            // With input 1 disabled, setting select-all must still read true afterwards, while the
            // disabled input stays unselected.
            disabled.IsEnabled = false;
            try
            {
                _f.VM.InputsBox.AreAllInputsSelected = true;
                Assert.True(_f.VM.InputsBox.AreAllInputsSelected);
                Assert.False(disabled.IsSelected);
            }
            finally
            {
                // The device is shared with the other tests, so every selection flag is cleared
                // and the input is enabled again.
                foreach (var input in _f.Device.Inputs)
                    input.EDIDContent.Flags.IsSelected = false;
                disabled.IsEnabled = true;
            }
        }

        [Fact]
        public void InputsAddedAfterTheHostReplacesItsInputCollectionAreReported()
        {
            // A separate repository over empty collections keeps the shared manager untouched.
            var data = new EDIDDataRepositoryVM(new EDIDLibraryController(EDIDLibraryFolders.All), _f.Device.Connected,
                _f.Device.Table, new ObservableCollection<IEDIDInputVM>(), new ObservableCollection<IEDIDOutputVM>());
            var replaced = new ObservableCollection<IEDIDInputVM>();
            // After UpdateInputCollection swaps in a new collection, items added to that new
            // collection must be reported through OnInputsCollectionChanged. The handler treats a
            // null NewItems as empty.
            data.UpdateInputCollection(replaced);
            var added = new List<object>();
            data.OnInputsCollectionChanged += (s, e) => added.AddRange(e.NewItems?.Cast<object>() ?? Enumerable.Empty<object>());

            replaced.Add(_f.Device.Inputs[0]);
            Assert.Equal(new object[] { _f.Device.Inputs[0] }, added);
        }

        [Fact]
        public void AnInputFindsItsEDIDInvalidForAFormatOrTimingItsConnectorTakesNot()
        {
            var content = _f.Device.Inputs[3].EDIDContent;
            // Input 3 is put on slot 0, the same EDID that Validate is given below.
            content.EDIDParameter.EDIDSelection.Value = 0;
            Assert.True(content.EDIDParameter.Validator.VideoFormatValidity.ConditionMet);
            // A connector that takes only HDMI 1.4 and 2.0 makes the video format check fail, and
            // Validate reports a video mismatch.
            content.UpdateConnector(new ConnectorVM(null, new[] { EDIDVideoFormat.HDMIv14, EDIDVideoFormat.HDMIv20 }), new List<IEDIDTiming>());
            Assert.False(content.EDIDParameter.Validator.VideoFormatValidity.ConditionMet);
            Assert.Equal(MismatchTypes.Video,
                content.EDIDParameter.Validator.Validate(_f.Device.Table.AllEDIDSlots[0]).MismatchType);

            // A default connector whose timing list holds slot 0 is expected to make the format
            // check pass again while the timing check stays false.
            content.UpdateConnector(new ConnectorVM(), new List<IEDIDTiming> { _f.Device.Table.AllEDIDSlots[0] });
            Assert.True(content.EDIDParameter.Validator.VideoFormatValidity.ConditionMet);
            Assert.False(content.EDIDParameter.Validator.TimingValidity.ConditionMet);
        }
    }
}
