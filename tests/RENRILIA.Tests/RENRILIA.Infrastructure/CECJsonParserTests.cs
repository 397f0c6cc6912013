/*
 * Round-trips CEC configuration through CECJsonParser. A device list and a map are written as JSON
 * into a temporary folder and read into one CECList, and the model is checked. The map file is
 * then deleted, written back from the model and parsed again. The map is read into the list
 * already filled from the device list, and its trigger and action ids name entries of that list.
 * Each test-class instance gets its own GUID-named folder, which Dispose removes.
 */
using System;
using System.IO;
using Lanterex.CDA.Subsystem;
using Newtonsoft.Json.Linq;
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Helpers;
using Xunit;

namespace RENRILIA.Tests.RENRILIA.Infrastructure
{
    public class CECJsonParserTests : IDisposable
    {
        /// <summary>
        /// Defines one contact-tally trigger with index 1, a video trigger, a fixed CEC action, and
        /// a user-defined action whose body holds ${dest} and ${data} placeholders with defaults
        /// for port, destination and data.
        /// </summary>
        private const string CecList = @"{
  'input-options': {
    'cec-port': { 'inputs': [ '1', '2' ] },
    'cec-dest': { 'inputs': [ { 'value': '0', 'description': 'TV' } ] }
  },
  'triggers': {
    'ct1': { 'type': 'contact-tally', 'index': 1, 'description': 'Contact',
             'input-types': { 'none': { 'description': 'None' }, 'toggle-switch': { 'description': 'Toggle' } } },
    'vid': { 'type': 'video', 'description': 'Video',
             'input-types': { 'video-present': { 'description': 'Present' }, 'video-not-present': { 'description': 'Absent' } } }
  },
  'actions': {
    'tv-on': { 'description': 'TV On', 'category': 'CEC', 'uri': '/cec:cec-port', 'body': { 'cmd_type': 4, 'cmd_data': '04' } },
    'user-cec': { 'description': 'User Defined Command', 'category': 'CEC', 'uri': '/cec:cec-port',
                  'body': { 'dest_addr': '${dest}', 'cmd_type': 1, 'cmd_data': '${data}' },
                  'defaults': { 'cec-port': '2', 'dest': '0', 'data': '36' } }
  },
  'options': { }
}";

        /// <summary>
        /// Ties the toggle-switch input type of ct1 to the tv-on action.
        /// </summary>
        private const string CecMap = @"{ 'map': [ { 'trigger-id': 'ct1', 'input-type': 'toggle-switch', 'actions-on': [ { 'id': 'tv-on' } ] } ] }";

        private readonly string _dir = Path.Combine(Path.GetTempPath(), "renrilia-cec-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_dir)) { Directory.Delete(_dir, true); }
        }

        [Fact]
        public void DeviceListAndMapAreReadIntoTheModelAndTheMapWrittenBack()
        {
            Directory.CreateDirectory(_dir);
            var path = Path.Combine(_dir, "device");
            File.WriteAllText(path + "\\CEClist.json", CecList);
            File.WriteAllText(path + "\\CECmap.json", CecMap);
            var list = new CECList();

            // The contact's description is expected to combine "Contact" with its index 1, and
            // NoneMode holds until a map is read. The user command takes port 2 and data 36 from
            // its defaults, and shows destination value 0 by its description "TV".
            Assert.True(CECJsonParser.GetCECListFromJsonFile(path, list));
            var tally = (ContactTally)list.Triggers["ct1"];
            Assert.Equal("Contact 1", tally.Description.Value);
            Assert.True(tally.NoneMode.Value);
            var userCommand = list.IDActions["user-cec"];
            Assert.True(userCommand.IsCECUserDefined.Value);
            Assert.Equal("2", userCommand.Port.Setting.Value);
            Assert.Equal("TV", userCommand.Destination.Setting.Value);
            Assert.Equal("36", userCommand.Command.Value);
            Assert.False(list.IDActions["tv-on"].IsUserDefined.Value);
            Assert.True(((VideoTrigger)list.DeviceTriggers["vid"]).VideoNotPresent.SelectedActions.SelectedActions[0].HasInactivity.Value);

            // Reading the map switches ct1 from None to ToggleSwitch mode and places tv-on first
            // among its on-actions.
            Assert.True(CECJsonParser.GetCECMapFromJsonFile(path, list));
            Assert.True(tally.ToggleSwitchMode.Value);
            Assert.False(tally.NoneMode.Value);
            Assert.Equal("tv-on", tally.SelectedActionsOn.SelectedActionsOnDevice[0].ActionInAvailable.ID.Value);

            // Deleting the map first means the parse below can only read what
            // GetJsonFileFromCECMap writes.
            File.Delete(path + "\\CECmap.json");
            Assert.True(CECJsonParser.GetJsonFileFromCECMap(path, list));
            var written = JObject.Parse(File.ReadAllText(path + "\\CECmap.json"));
            var contact = written["map"][0];
            Assert.Equal("ct1", (string)contact["trigger-id"]);
            Assert.Equal("toggle-switch", (string)contact["input-type"]);
            Assert.Equal("tv-on", (string)contact["actions-on"][0]["id"]);
        }
    }
}
