/*
 * Loads a device's CEC catalogue from CEClist.json into an ICECList, loads a saved
 * trigger-to-action mapping from CECmap.json onto the triggers it holds, and writes the current
 * mapping back to CECmap.json. The list loader fills port, destination and mute options, builds
 * ContactTally and VideoTrigger objects, and registers the actions from the file plus two built-in
 * ones. The map loader resolves trigger ids through DeviceTriggers and action ids through
 * IDActions, and silently skips ids it does not find. The writer mirrors the map loader: delays go
 * out in milliseconds and come back in seconds, and port placeholders in action URIs are filled in
 * on write and stripped out on read. Each public method returns false as soon as any exception
 * occurs, keeping whatever it had already applied to the ICECList, and returns true only when
 * every step succeeds.
 */
using Lanterex.CDA.Parameter;
using Lanterex.CDA.Subsystem;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;
using System.IO;

using Action = Lanterex.CDA.Subsystem.Action;

namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Helpers
{
    /// <summary>
    /// Stateless helper: every value it reads or produces is held by the ICECList passed into each
    /// call.
    /// </summary>
    public static class CECJsonParser
    {
        /// <summary>
        /// Parses four top-level sections in a fixed order: input-options, triggers, actions,
        /// options. The first exception in any section ends the load with false. Triggers, options
        /// and actions registered before that point stay in deviceCECList.
        /// </summary>
        public static bool GetCECListFromJsonFile(string path, ICECList deviceCECList)
        {
            try
            {
                // The file name is appended to the folder with a backslash. A missing or
                // unreadable file throws, and the outer catch turns that into false.
                string listJson = File.ReadAllText(path + "\\CEClist.json");
                JObject cecListObject = JsonConvert.DeserializeObject<JObject>(listJson);

                // Each property name selects which option set receives entries, and unrecognised
                // names are ignored. If "input-options" is absent, the indexer yields null and
                // Children() throws, so the load fails.
                foreach (JProperty item in cecListObject["input-options"].Children())
                {
                    try
                    {
                        if (item.Value != null)
                        {
                            switch (item.Name)
                            {
                                case "cec-port":
                                    // Port inputs are bare strings used both as option key and
                                    // display text, so ["1","2"] becomes the pairs 1→1 and 2→2.
                                    foreach (JToken inputValue in item.Value["inputs"])
                                    {
                                        deviceCECList.Port.SettingOptions[inputValue.ToString()] = inputValue.ToString();
                                    }
                                    break;
                                case "rs232-port":
                                    foreach (JToken inputValue in item.Value["inputs"])
                                    {
                                        deviceCECList.RS232Port.SettingOptions[inputValue.ToString()] = inputValue.ToString();
                                    }
                                    break;
                                case "cec-dest":
                                    // Destination inputs are objects. Their "value" becomes the
                                    // key, which GetBody later parses back to an integer
                                    // dest_addr, and their "description" becomes the display text.
                                    foreach (JToken inputValue in item.Value["inputs"])
                                    {
                                        deviceCECList.Destination.SettingOptions[inputValue["value"].ToString()] = inputValue["description"].ToString();
                                    }
                                    break;
                                case "av-mute":
                                    {
                                        // Either an "inputs" or a singular "input" array is
                                        // accepted for mute modes. When both exist, only "inputs"
                                        // is read.
                                        if (item.Value["inputs"] != null)
                                        {
                                            foreach (JToken inputValue in item.Value["inputs"])
                                            {
                                                deviceCECList.AVMuteModeOptions[inputValue["value"].ToString()] = inputValue["description"].ToString();
                                            }
                                        }
                                        else if (item.Value["input"] != null)
                                        {
                                            foreach (JToken inputValue in item.Value["input"])
                                            {
                                                deviceCECList.AVMuteModeOptions[inputValue["value"].ToString()] = inputValue["description"].ToString();
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any malformed option entry aborts the whole load rather than skipping
                        // just that entry.
                        return false;
                    }
                }

                // In the triggers section, each property name is the trigger id and its "type"
                // chooses the class built. Entries of any other type are skipped without consuming
                // an index.
                JToken triggersArray = cecListObject["triggers"];

                // One counter numbers contact tallies, video triggers and their sub-triggers
                // together. A contact tally followed by a video trigger with two input types gets
                // 1, then 2 for the video trigger and 3 and 4 for its sub-triggers.
                int triggerIndex = 0;

                foreach (JProperty item in triggersArray.Children())
                {
                    try
                    {
                        // A trigger without "type" makes ToString run on null, which fails the
                        // load.
                        string generalType = item.Value["type"].ToString();
                        switch (generalType)
                        {
                            case "contact-tally":
                                {
                                    triggerIndex += 1;
                                    ContactTally contactTally = new ContactTally(triggerIndex);
                                    // An index of -1 marks a group switch. Its tally id then falls
                                    // back to the description text, while the description always
                                    // gets the index appended, for example "Contact" with 3 gives
                                    // "Contact 3" and with -1 gives "Contact -1". A non-numeric
                                    // index throws and fails the load.
                                    int index = Convert.ToInt32(item.Value["index"].ToString());
                                    contactTally.GroupSwitchMode.SyncValue(index == -1);
                                    contactTally.ID.SyncValue(item.Name);
                                    contactTally.TriggerType = generalType;
                                    contactTally.ContactTallyID.SyncValue((index != -1 ? index.ToString() : item.Value["description"].ToString()));
                                    contactTally.Description.SyncValue(item.Value["description"].ToString() + " " + index.ToString());
                                    // Mode options are rebuilt per tally: cleared, filled from the
                                    // device-wide ModeOptions, then extended with this trigger's
                                    // own input-types. An input type whose name matches a
                                    // device-wide option replaces that option's description.
                                    contactTally.Mode.SettingOptions.Clear();

                                    foreach (string option in deviceCECList.ModeOptions.Keys)
                                    {
                                        contactTally.Mode.SettingOptions[option] = deviceCECList.ModeOptions[option];
                                    }

                                    contactTally.RepeatRate.SettingOptions = deviceCECList.RepeatRateOptions;
                                    contactTally.AVMuteMode.SettingOptions = deviceCECList.AVMuteModeOptions;

                                    foreach (JProperty inputModeOption in item.Value["input-types"].Children())
                                    {
                                        contactTally.Mode.SettingOptions[inputModeOption.Name] = inputModeOption.Value["description"].ToString();
                                    }

                                    // Defaults and the input-group update run only after every
                                    // option set has been assigned. The tally is then registered
                                    // under the same id through both AddTrigger and AddCECTrigger.
                                    contactTally.SetToDefault();
                                    contactTally.UpdateInputGroup();
                                    deviceCECList.AddTrigger(item.Name, contactTally);
                                    deviceCECList.AddCECTrigger(item.Name, contactTally);
                                }
                                break;
                            // A video entry becomes a parent VideoTrigger registered only via
                            // AddCECTrigger. Each of its input types becomes a plain Trigger
                            // registered via AddTrigger under the input-type name.
                            case "video":
                                {
                                    triggerIndex += 1;
                                    VideoTrigger videoTrigger = new VideoTrigger(triggerIndex);
                                    videoTrigger.ID.SyncValue(item.Name);
                                    videoTrigger.TriggerType = generalType;
                                    videoTrigger.Description.SyncValue(item.Value["description"].ToString());

                                    foreach (JProperty inputType in item.Value["input-types"].Children())
                                    {
                                        triggerIndex += 1;
                                        Trigger video = new Trigger(triggerIndex);
                                        video.ID.SyncValue(inputType.Name);
                                        video.Description.SyncValue(inputType.Value["description"].ToString());

                                        // Only the input types named video-present and
                                        // video-not-present are attached to the parent; any others
                                        // are registered but not linked. AddInactivityAction and
                                        // the map loader both read VideoNotPresent, so video
                                        // entries are expected to list that input type.
                                        if (video.ID.Value == "video-present")
                                        {
                                            videoTrigger.VideoPresent = video;
                                        }
                                        else if (video.ID.Value == "video-not-present")
                                        {
                                            videoTrigger.VideoNotPresent = video;
                                        }

                                        deviceCECList.AddTrigger(inputType.Name, video);
                                    }

                                    deviceCECList.AddCECTrigger(item.Name, videoTrigger);
                                }
                                break;
                        }
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }

                // Action numbering restarts independently of trigger numbering. The pre-increment
                // at construction makes the first action number 1.
                triggerIndex = 0;
                foreach (JProperty item in cecListObject["actions"].Children())
                {
                    // Actions lacking either description or category are skipped and consume no
                    // number.
                    if (item.Value["description"] != null && item.Value["category"] != null)
                    {
                        Action action = new Action(++triggerIndex);
                        action.ID.SyncValue(item.Name.ToString());
                        action.Description.SyncValue(item.Value["description"].ToString());
                        action.SetCategory(item.Value["category"].ToString());
                        // An action counts as user-defined only when its description is exactly
                        // "User Defined Command".
                        action.IsUserDefined.SyncValue(action.Description.Value == "User Defined Command");

                        if (item.Value["uri"] != null)
                        {
                            action.URI.SyncValue(item.Value["uri"].ToString());

                            // A colon in the URI marks a port placeholder. The placeholder name
                            // decides whether the action's port takes the CEC or RS-232 port
                            // options. The two checks are independent, so a URI naming both ends
                            // up with the RS-232 options.
                            if (action.URI.Value.Contains(":"))
                            {
                                if (action.URI.Value.Contains("cec-port"))
                                {
                                    action.Port.SetSettingWithOptions(deviceCECList.Port);
                                }

                                if (action.URI.Value.Contains("rs232-port"))
                                {
                                    action.Port.SetSettingWithOptions(deviceCECList.RS232Port);
                                }
                            }
                        }

                        // CEC actions take the device's destination options and read cmd_type from
                        // the body, stopping at the first cmd_type found. The body must be a JSON
                        // object, since each child is cast to JProperty. A missing body, or a
                        // non-integer cmd_type, makes the whole load return false.
                        if (action.Category.Value == "CEC")
                        {
                            action.Destination.SetSettingWithOptions(deviceCECList.Destination);

                            foreach (JToken commandTypeItem in item.Value["body"])
                            {
                                JProperty commandType = (JProperty)commandTypeItem;

                                if (commandType.Name == "cmd_type")
                                {
                                    try
                                    {
                                        action.CommandType.SyncValue(Convert.ToInt32(commandType.Value));
                                        break;
                                    }
                                    catch (Exception)
                                    {
                                        return false;
                                    }
                                }
                            }
                        }

                        // User-defined actions take their initial values from the "defaults"
                        // object. Body values such as "${command}" name the default to use:
                        // GetDynamicKey reduces that to "command", and GetDefault returns its
                        // value, or an empty string if no such default exists.
                        if (action.IsUserDefined.Value)
                        {
                            JToken defaults = item.Value["defaults"];
                            if (action.Category.Value == "CEC")
                            {
                                string value = GetDefault(defaults, "cec-port");
                                action.Port.Setting.DefaultValue = value;
                                action.Port.Setting.SyncValue(value);

                                foreach (JToken outerValue in item.Value["body"])
                                {
                                    JProperty innerValue = (JProperty)outerValue;

                                    if (innerValue.Name == "cmd_data")
                                    {
                                        value = GetDefault(defaults, GetDynamicKey(innerValue.Value.ToString()));
                                        action.Command.DefaultValue = value;
                                        action.Command.SyncValue(value);
                                    }
                                    else if (innerValue.Name == "dest_addr")
                                    {
                                        value = GetDefault(defaults, GetDynamicKey(innerValue.Value.ToString()));
                                        // The dest_addr default is a destination key, and it is
                                        // stored as that option's display text. A key missing from
                                        // the destination options throws and fails the load.
                                        action.Destination.Setting.DefaultValue = deviceCECList.Destination.SettingOptions[value];
                                        action.Destination.Setting.SyncValue(action.Destination.Setting.DefaultValue);
                                    }
                                }
                            }
                            else if (action.Category.Value == "RS-232")
                            {
                                string value = GetDefault(defaults, "rs232-port");
                                action.Port.Setting.DefaultValue = value;
                                action.Port.Setting.SyncValue(value);

                                // For RS-232 and other user-defined categories the body is a
                                // single placeholder string rather than an object, so the whole
                                // body text is reduced to a key.
                                value = GetDefault(defaults, GetDynamicKey(item.Value["body"].ToString()));
                                action.Command.DefaultValue = value;
                                action.Command.SyncValue(value);
                            }
                            else
                            {
                                string value = GetDefault(defaults, GetDynamicKey(item.Value["body"].ToString()));
                                action.Command.DefaultValue = value;
                                action.Command.SyncValue(value);
                            }
                        }
                        else
                        {
                            // Built-in CEC actions keep only the first cmd_data as their command.
                            // All other categories keep the body's full JSON text.
                            if (action.Category.Value == "CEC")
                            {
                                foreach (JToken outerValue in item.Value["body"])
                                {
                                    JProperty innerValue = (JProperty)outerValue;
                                    if (innerValue.Name == "cmd_data")
                                    {
                                        action.Command.SyncValue(innerValue.Value.ToString());
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                action.Command.SyncValue(item.Value["body"].ToString());
                            }
                        }

                        deviceCECList.AddAvailableAction(action);
                    }
                }

                // The two built-in actions are numbered after the last parsed action, so with five
                // parsed actions "Wait" becomes 6 and "inactivity-s" 7. The returned counter is
                // not used here.
                AddExtraActions(triggerIndex, deviceCECList);

                // GetAction looks up the "inactivity-s" action that AddExtraActions has just
                // created, so this call has to come after it.
                AddInactivityAction(deviceCECList);

                // Only the "mute" option is handled. Its entries are keyed by "physical-name" and
                // are merged into AVMuteModeOptions after the triggers have already been built. A
                // missing "options" section throws outside the inner try, and the outer catch
                // returns false.
                JToken optionsArray = cecListObject["options"];

                foreach (JProperty item in optionsArray.Children())
                {
                    try
                    {
                        switch (item.Name)
                        {
                            case "mute":
                                foreach (JToken innerValue in optionsArray["mute"])
                                {
                                    deviceCECList.AVMuteModeOptions[innerValue["physical-name"].ToString()] = innerValue["description"].ToString();
                                }
                                break;
                        }
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Applies the saved map onto triggers already registered in deviceCECList. A trigger id
        /// not found in DeviceTriggers is skipped, while any exception stops the load with false,
        /// keeping the entries applied before it.
        /// </summary>
        public static bool GetCECMapFromJsonFile(string path, ICECList deviceCECList)
        {
            try
            {
                string mapJson = File.ReadAllText(path + "\\CECmap.json");
                JObject cecMapObject = JsonConvert.DeserializeObject<JObject>(mapJson);

                // The null-conditional lets the top-level av-mute be absent. The "map" array is
                // required, because enumerating a missing one throws.
                string avMute = cecMapObject["av-mute"]?.ToString();

                if (!string.IsNullOrEmpty(avMute))
                {
                    SetAVMute(deviceCECList.Triggers, avMute);
                }

                foreach (JToken triggerValue in cecMapObject["map"])
                {
                    try
                    {
                        string triggerId = triggerValue["trigger-id"].ToString();

                        if (deviceCECList.DeviceTriggers.ContainsKey(triggerId))
                        {
                            Trigger trigger = deviceCECList.DeviceTriggers[triggerId];

                            // Video entries fill VideoPresent from "actions-on". Slot 0 of
                            // VideoNotPresent is the inactivity action inserted during list
                            // loading, and "inactivity-s" is written onto it. A non-integer
                            // inactivity value is ignored, keeping the earlier one.
                            if (trigger is VideoTrigger)
                            {
                                VideoTrigger videoTrigger = trigger as VideoTrigger;
                                GetActions(triggerValue, videoTrigger.VideoPresent.SelectedActions, "actions-on", 0, deviceCECList);
                                ConfiguredAction action = videoTrigger.VideoNotPresent.SelectedActions.SelectedActions[0];

                                if (triggerValue["inactivity-s"] != null)
                                {
                                    bool isCorrectVal = true;
                                    int inactivityVal = 0;
                                    try
                                    {
                                        inactivityVal = Convert.ToInt32(triggerValue["inactivity-s"].ToString());
                                    }
                                    catch (Exception)
                                    {
                                        isCorrectVal = false;
                                    }

                                    if (isCorrectVal)
                                    {
                                        action.Inactivity.SyncValue(inactivityVal);
                                    }
                                }

                                // The actions-off numbering starts after 1 so that it continues
                                // past the inactivity action. Two actions-off entries get 2 and 3.
                                GetActions(triggerValue, videoTrigger.VideoNotPresent.SelectedActions, "actions-off", 1, deviceCECList);
                            }
                            else
                            {
                                // The input type sets one mode flag, then GetContactTally applies
                                // input type, repeat rate and mute, and finally the actions are
                                // read. Toggle switches use separate on/off collections, while
                                // every other mode uses the trigger's single SelectedActions. A
                                // non-video entry without "input-type" throws and fails the load.
                                string triggerInputType = triggerValue["input-type"].ToString();
                                ContactTally contactTally = trigger as ContactTally;

                                switch (triggerInputType)
                                {
                                    case "toggle-switch":
                                        {
                                            contactTally.ToggleSwitchMode.SyncValue(true);
                                            GetContactTally(triggerValue, contactTally);
                                            GetActions(triggerValue, contactTally.SelectedActionsOn, "actions-on", 0, deviceCECList);
                                            GetActions(triggerValue, contactTally.SelectedActionsOff, "actions-off", 0, deviceCECList);
                                        }
                                        break;
                                    case "hdmi-passthru":
                                        {
                                            contactTally.HDMIPassthru.SyncValue(true);
                                            GetContactTally(triggerValue, contactTally);
                                            GetActions(triggerValue, trigger.SelectedActions, "actions", 0, deviceCECList);

                                        }
                                        break;
                                    case "hdmi-window":
                                        {
                                            contactTally.HDMIWindow.SyncValue(true);
                                            GetContactTally(triggerValue, contactTally);
                                            GetActions(triggerValue, trigger.SelectedActions, "actions", 0, deviceCECList);

                                        }
                                        break;
                                    case "contact-input":
                                        {
                                            contactTally.ContactInput.SyncValue(true);
                                            GetContactTally(triggerValue, contactTally);
                                            GetActions(triggerValue, trigger.SelectedActions, "actions", 0, deviceCECList);
                                        }
                                        break;
                                    case "group-switch":
                                        {
                                            contactTally.GroupSwitchMode.SyncValue(true);
                                            GetContactTally(triggerValue, contactTally);
                                            GetActions(triggerValue, trigger.SelectedActions, "actions", 0, deviceCECList);
                                        }
                                        break;
                                    case "single-switch":
                                        {
                                            contactTally.SingleSwitchMode.SyncValue(true);
                                            GetContactTally(triggerValue, contactTally);
                                            GetActions(triggerValue, trigger.SelectedActions, "actions", 0, deviceCECList);
                                        }
                                        break;
                                    default:
                                        {
                                            // The as-cast above yields null for plain non-video
                                            // triggers, so tally settings are applied only after
                                            // confirming the type. The actions are read either
                                            // way.
                                            if (trigger is ContactTally)
                                            {
                                                contactTally = trigger as ContactTally;
                                                GetContactTally(triggerValue, contactTally);
                                            }

                                            GetActions(triggerValue, trigger.SelectedActions, "actions", 0, deviceCECList);
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds CECmap.json from the current state in the shape GetCECMapFromJsonFile reads,
        /// and overwrites the file. Any failure, including the write, returns false.
        /// </summary>
        public static bool GetJsonFileFromCECMap(string path, ICECList deviceCECList)
        {
            try
            {
                JObject cecMapObject = new JObject();

                // Only the first input-group tally supplies the top-level av-mute. On load,
                // SetAVMute applies that single value back to every input-group tally.
                foreach (Trigger trigger in deviceCECList.DeviceTriggers.Values)
                {
                    if (trigger is ContactTally)
                    {
                        ContactTally contactTally = trigger as ContactTally;

                        if (contactTally.InputGroupMode.Value)
                        {
                            cecMapObject.Add("av-mute", contactTally.AVMuteMode.GetSettingKey());
                            break;
                        }
                    }
                }

                JArray mapArray = new JArray();
                // Input-group tallies are written first, with id, type and input type but no
                // actions. Any whose mode key is "none" are left out.
                foreach (ContactTally inputGroup in deviceCECList.InputGroup)
                {
                    if (inputGroup.Mode.GetSettingKey() == "none")
                    {
                        continue;
                    }

                    JObject triggerObject = new JObject();
                    triggerObject.Add("trigger-id", inputGroup.ID.Value);
                    triggerObject.Add("type", inputGroup.TriggerType);

                    string inputType = inputGroup.Mode.GetSettingKey();

                    if (inputType != null)
                    {
                        triggerObject.Add("input-type", inputType);
                    }

                    mapArray.Add(triggerObject);
                }

                foreach (Trigger trigger in deviceCECList.DeviceTriggers.Values)
                {
                    if (trigger is ContactTally)
                    {
                        ContactTally contactTally = trigger as ContactTally;

                        // Tallies in the "none" mode are omitted, comparing display values.
                        // Input-group tallies are also skipped here, since the first loop has
                        // already written them.
                        if (contactTally.Mode.Setting.Value == contactTally.Mode.SettingOptions["none"] || contactTally.InputGroupMode.Value)
                        {
                            continue;
                        }
                    }

                    JObject triggerObject = new JObject();
                    triggerObject.Add("trigger-id", trigger.ID.Value);
                    triggerObject.Add("type", trigger.TriggerType);

                    if (trigger is ContactTally)
                    {
                        ContactTally contactTally = trigger as ContactTally;

                        string inputType = contactTally.Mode.GetSettingKey();

                        if (inputType != null)
                        {
                            triggerObject.Add("input-type", inputType);
                        }

                        // Toggle switches write separate on and off lists, each only when
                        // non-empty. Every other tally mode writes a single "actions" list.
                        if (contactTally.ToggleSwitchMode.Value)
                        {
                            if (contactTally.SelectedActionsOn.SelectedActions.Count > 0)
                            {
                                triggerObject.Add("actions-on", GetJArrayActions(contactTally.SelectedActionsOn));
                            }

                            if (contactTally.SelectedActionsOff.SelectedActions.Count > 0)
                            {
                                triggerObject.Add("actions-off", GetJArrayActions(contactTally.SelectedActionsOff));
                            }
                        }
                        else
                        {
                            if (contactTally.GroupSwitchMode.Value)
                            {
                                // Group switches save their mute choice as an option key, which
                                // GetContactTally later resolves through
                                // AVMuteMode.SettingOptions.
                                inputType = contactTally.AVMuteMode.GetSettingKey();

                                if (inputType != null)
                                {
                                    triggerObject.Add("mute", inputType);
                                }
                            }

                            if (contactTally.SingleSwitchMode.Value)
                            {
                                int repeatRate = 0;
                                bool isCorrectVal = true;
                                try
                                {
                                    // The repeat rate setting is converted to milliseconds and
                                    // truncated: "0.5" becomes 500. On load the number is looked
                                    // up as a key in RepeatRate.SettingOptions, so it has to match
                                    // one of those keys. A non-numeric setting omits the field.
                                    repeatRate = (int)(Convert.ToDecimal(contactTally.RepeatRate.Setting.Value) * 1000);
                                }
                                catch (Exception)
                                {
                                    isCorrectVal = false;
                                }

                                if (isCorrectVal)
                                {
                                    triggerObject.Add("action-repeat-rate-ms", repeatRate);
                                }
                            }

                            if (!contactTally.NoneMode.Value)
                            {
                                if (trigger.SelectedActions.SelectedActions.Count > 0)
                                {
                                    triggerObject.Add("actions", GetJArrayActions(trigger.SelectedActions));
                                }
                            }
                        }
                    }
                    else if (trigger is VideoTrigger)
                    {
                        // The inactivity value comes from the first VideoNotPresent action, which
                        // is the inserted inactivity entry. GetJArrayActions drops that entry from
                        // actions-off, so it is not written twice.
                        triggerObject.Add("input-type", "video");

                        VideoTrigger videoTrigger = trigger as VideoTrigger;

                        if (videoTrigger.VideoNotPresent != null && videoTrigger.VideoNotPresent.SelectedActions.SelectedActions.Count > 0)
                        {
                            triggerObject.Add("inactivity-s", videoTrigger.VideoNotPresent.SelectedActions.SelectedActions[0].Inactivity.Value);
                        }

                        if (videoTrigger.VideoPresent != null && videoTrigger.VideoPresent.SelectedActions.SelectedActions.Count > 0)
                        {
                            triggerObject.Add("actions-on", GetJArrayActions(videoTrigger.VideoPresent.SelectedActions));
                        }

                        if (videoTrigger.VideoNotPresent != null && videoTrigger.VideoNotPresent.SelectedActions.SelectedActions.Count > 0)
                        {
                            triggerObject.Add("actions-off", GetJArrayActions(videoTrigger.VideoNotPresent.SelectedActions));
                        }
                    }
                    else
                    {
                        if (trigger.SelectedActions.SelectedActions.Count > 0)
                        {
                            triggerObject.Add("actions", GetJArrayActions(trigger.SelectedActions));
                        }
                    }

                    mapArray.Add(triggerObject);
                }

                cecMapObject.Add("map", mapArray);

                // The file is written with indented formatting.
                File.WriteAllText(path + "\\CECmap.json", JsonConvert.SerializeObject(cecMapObject, Formatting.Indented));
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        #region Helper Functions

        /// <summary>
        /// Trims dollar signs and then braces from both ends only, so "${cmd}" becomes "cmd" while
        /// "{$x}" becomes "$x".
        /// </summary>
        private static string GetDynamicKey(string key)
        {
            key = key.Trim('$');
            return key.Trim('{', '}');
        }

        /// <summary>
        /// Scans the properties of the defaults object for the first name that matches, returning
        /// an empty string if none does. A missing defaults object makes the enumeration throw, and
        /// the list loader turns that into false.
        /// </summary>
        private static string GetDefault(JToken defaults, string defaultKey)
        {
            foreach (JToken value in defaults)
            {
                JProperty prop = (JProperty)value;

                if (prop.Name == defaultKey)
                {
                    return prop.Value.ToString();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Registers two actions that do not come from the file. "delay_ms" matches the id
        /// GetActions assumes for saved entries without an id, which is how GetJArrayActions writes
        /// delays. "inactivity-s" is the action used by GetAction.
        /// </summary>
        private static int AddExtraActions(int index, ICECList deviceCECList)
        {
            Action timeDelayAction = new Action(++index);
            timeDelayAction.ID.SyncValue("delay_ms");
            timeDelayAction.Description.SyncValue("Wait");
            timeDelayAction.SetCategory("Time Delay");
            timeDelayAction.IsTimeDelay.SyncValue(true);
            deviceCECList.AddAvailableAction(timeDelayAction);

            Action inactivityAction = new Action(++index);
            inactivityAction.ID.SyncValue("inactivity-s");
            inactivityAction.Description.SyncValue("inactivity-s");
            inactivityAction.SetCategory("inactivity-s");
            inactivityAction.IsInactivity.SyncValue(true);
            deviceCECList.AddAvailableAction(inactivityAction);

            return index;
        }

        /// <summary>
        /// Puts the inactivity action at the head of each video trigger's VideoNotPresent list and
        /// marks it with HasInactivity. The map loader expects it at index 0, and GetJArrayActions
        /// uses the mark to leave it out of saved lists.
        /// </summary>
        private static void AddInactivityAction(ICECList deviceCECList)
        {
            foreach (Trigger trigger in deviceCECList.DeviceTriggers.Values)
            {
                VideoTrigger videoTrigger = trigger as VideoTrigger;
                if (videoTrigger != null)
                {
                    ConfiguredAction action = GetAction(videoTrigger.VideoNotPresent, 0, deviceCECList);
                    action.HasInactivity.SyncValue(true);
                    videoTrigger.VideoNotPresent.SelectedActions.UpdateSelectedActionsOnDevice();
                }
            }
        }

        /// <summary>
        /// Each field is optional. Each present value is an option key, translated into that
        /// option's display text before being set, and UpdateMode receives the display text, not
        /// the key. A key not found in the options throws.
        /// </summary>
        private static void GetContactTally(JToken trigger, ContactTally contactTally)
        {
            if (trigger["input-type"] != null)
            {
                string inputType = trigger["input-type"].ToString();
                contactTally.UpdateMode(contactTally.Mode.SettingOptions[inputType]);
                contactTally.Mode.SettingOnDevice.SyncValue(contactTally.Mode.Setting.Value);
            }

            if (trigger["action-repeat-rate-ms"] != null)
            {
                string repeatRate = trigger["action-repeat-rate-ms"].ToString();
                contactTally.RepeatRate.Setting.SyncValue(contactTally.RepeatRate.SettingOptions[repeatRate]);
                contactTally.RepeatRate.SettingOnDevice.SyncValue(contactTally.RepeatRate.SettingOptions[repeatRate]);
            }

            if (trigger["mute"] != null)
            {
                string avMuteMode = trigger["mute"].ToString();
                contactTally.AVMuteMode.Setting.SyncValue(contactTally.AVMuteMode.SettingOptions[avMuteMode]);
                contactTally.AVMuteMode.SettingOnDevice.SyncValue(contactTally.AVMuteMode.SettingOptions[avMuteMode]);
            }
        }

        /// <summary>
        /// Recovers the chosen port by deleting every literal piece of the URI template from the
        /// saved URI. With template "/cec/send:cec-port" and saved "/cec/send2", the template
        /// splits into "/cec/send" and "cec-port". The first piece is removed from the saved URI,
        /// leaving "2". The second reduces to empty and is skipped, so the result is "2". This
        /// undoes the substitution made by GetURI.
        /// </summary>
        private static string GetPort(string uri, string uriWithValue, string field)
        {
            string port = uriWithValue;
            string[] uriSplit = uri.Split(':');
            foreach (string uriSplitItem in uriSplit)
            {
                string uriPort = uriSplitItem.Trim();

                if (uriSplitItem.Contains(field))
                {
                    uriPort = uriSplitItem.Replace(field, string.Empty).Trim();
                }

                if (uriPort != string.Empty)
                {
                    port = port.Replace(uriPort, string.Empty);
                }
            }

            return port;
        }

        /// <summary>
        /// Reads the array under actionKey and appends one ConfiguredAction per entry whose id is
        /// known, numbering them from index + 1. Unknown ids are skipped without consuming a
        /// number. A missing array returns before the device update.
        /// </summary>
        private static void GetActions(JToken trigger, ConfiguredActionCollection actionCollection, string actionKey, int index, ICECList deviceCECList)
        {
            JToken triggerActions = trigger[actionKey];

            if (triggerActions == null)
            {
                return;
            }

            foreach (JToken action in triggerActions)
            {
                // Saved delay entries carry no id, so an entry without one is treated as the
                // built-in delay action.
                string id = "delay_ms";

                if (action["id"] != null)
                {
                    id = action["id"].ToString();
                }

                if (id != null && deviceCECList.IDActions.ContainsKey(id))
                {
                    Action actionInAvailable = deviceCECList.IDActions[id];
                    ConfiguredAction newAction = new ConfiguredAction(++index, actionInAvailable);

                    if (actionInAvailable.IsTimeDelay.Value)
                    {
                        int delay = 0;
                        try
                        {
                            delay = Convert.ToInt32(action["delay_ms"].ToString());
                        }
                        catch (Exception)
                        {
                        }

                        // Saved delays are in milliseconds, while the model holds whole seconds:
                        // 1500 becomes 1, and a missing or non-numeric value gives 0.
                        newAction.Delay.SyncValue(delay / 1000);
                    }
                    else if (actionInAvailable.IsUserDefined.Value)
                    {
                        if (action["description"] != null)
                        {
                            newAction.Description.SyncValue(action["description"].ToString());
                        }

                        if (action["body"] != null)
                        {
                            if (actionInAvailable.IsCECUserDefined.Value)
                            {
                                if (actionInAvailable.URI.Value != null && action["uri"] != null)
                                {
                                    newAction.Port.Setting.SyncValue(GetPort(actionInAvailable.URI.Value, action["uri"].ToString(), "cec-port"));
                                }

                                foreach (JToken bodyItem in action["body"])
                                {
                                    JProperty body = (JProperty)bodyItem;
                                    if (body.Name == "dest_addr")
                                    {
                                        // The saved dest_addr is a destination key. It is
                                        // translated into that option's display text, and a key
                                        // not found in the options throws.
                                        newAction.Destination.Setting.SyncValue(newAction.Destination.SettingOptions[body.Value.ToString()]);
                                    }
                                    else if (body.Name == "cmd_data")
                                    {
                                        newAction.Command.SyncValue(body.Value.ToString());
                                    }
                                }
                            }
                            else
                            {
                                if (actionInAvailable.IsRS232UserDefined.Value && actionInAvailable.URI.Value != null && action["uri"] != null)
                                {
                                    newAction.Port.Setting.SyncValue(GetPort(actionInAvailable.URI.Value, action["uri"].ToString(), "rs232-port"));
                                }

                                if (action["body"] != null)
                                {
                                    newAction.Command.SyncValue(action["body"].ToString());
                                }
                            }
                        }
                    }

                    actionCollection.AddSelectedAction(newAction);
                }
            }

            // The device-side state is updated once, after every entry has been added.
            actionCollection.UpdateSelectedActionsOnDevice();
        }

        /// <summary>
        /// Always wraps the built-in "inactivity-s" action, numbered index + 1. If that action was
        /// not registered, the dictionary lookup throws.
        /// </summary>
        private static ConfiguredAction GetAction(Trigger trigger, int index, ICECList deviceCECList)
        {
            ConfiguredAction action = new ConfiguredAction(++index, deviceCECList.IDActions["inactivity-s"]);
            trigger.SelectedActions.AddSelectedAction(action);
            return action;
        }

        /// <summary>
        /// Applies one mute key to every tally in input-group mode. A key missing from
        /// AVMuteMode.SettingOptions throws, and the map load returns false.
        /// </summary>
        private static void SetAVMute(Dictionary<string, Trigger> triggers, string avMute)
        {
            foreach (Trigger trigger in triggers.Values)
            {
                if (trigger is ContactTally)
                {
                    ContactTally contactTally = trigger as ContactTally;

                    if (contactTally.InputGroupMode.Value)
                    {
                        contactTally.AVMuteMode.Setting.SyncValue(contactTally.AVMuteMode.SettingOptions[avMute]);
                        contactTally.AVMuteMode.SettingOnDevice.SyncValue(contactTally.AVMuteMode.Setting.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the port placeholder in the action's URI template with the chosen port, so
        /// "/cec/send:cec-port" with port "2" gives "/cec/send2". Actions that are neither CEC nor
        /// RS-232 user-defined keep the template as it is. A null action, or one with no available
        /// action, gives an empty string.
        /// </summary>
        private static string GetURI(ConfiguredAction action)
        {
            string uri = "";

            if (action != null && action.ActionInAvailable != null)
            {
                uri = action.ActionInAvailable.URI.Value;

                if (action.ActionInAvailable.IsCECUserDefined.Value)
                {
                    uri = uri.Replace(":cec-port", action.Port.Setting.Value);
                }
                else if (action.ActionInAvailable.IsRS232UserDefined.Value)
                {
                    uri = uri.Replace(":rs232-port", action.Port.Setting.Value);
                }
            }

            return uri;
        }

        /// <summary>
        /// Builds the object body written for CEC user-defined actions. dest_addr is the
        /// destination key parsed as an integer and is omitted if parsing fails. cmd_type comes
        /// from the available action read at list load, and cmd_data from the configured command.
        /// </summary>
        private static JObject GetBody(ConfiguredAction action)
        {
            JObject body = new JObject();

            if (action != null && action.ActionInAvailable != null)
            {
                if (action.ActionInAvailable.IsCECUserDefined.Value)
                {
                    try
                    {
                        int destAddr = Convert.ToInt32(action.Destination.GetSettingKey());
                        body.Add("dest_addr", destAddr);
                    }
                    catch (Exception)
                    {
                    }
                }

                body.Add("cmd_type", action.ActionInAvailable.CommandType.Value);

                body.Add("cmd_data", action.Command.Value);
            }

            return body;
        }

        /// <summary>
        /// Serialises a selected-action list, skipping the inactivity entry. Delays are written as
        /// {"delay_ms": seconds × 1000} with no id, so 2 seconds gives 2000. User-defined actions
        /// carry id, description, URI and body, and every other action carries only its id.
        /// </summary>
        private static JArray GetJArrayActions(ConfiguredActionCollection actionCollection)
        {
            JArray actionArray = new JArray();
            foreach (ConfiguredAction action in actionCollection.SelectedActions)
            {
                if (!action.HasInactivity.Value)
                {
                    JObject actionObject = new JObject();
                    if (action.IsTimeDelay.Value)
                    {
                        actionObject.Add("delay_ms", action.Delay.Value * 1000);
                    }
                    else
                    {
                        if (action.ActionInAvailable.IsUserDefined.Value)
                        {
                            actionObject.Add("id", action.ActionInAvailable.ID.Value);
                            actionObject.Add("description", action.Description.Value);
                            actionObject.Add("uri", GetURI(action));

                            if (action.ActionInAvailable.IsCECUserDefined.Value)
                            {
                                actionObject.Add("body", GetBody(action));
                            }
                            else
                            {
                                actionObject.Add("body", action.Command.Value);
                            }
                        }
                        else
                        {
                            actionObject.Add("id", action.ActionInAvailable.ID.Value);
                        }
                    }

                    actionArray.Add(actionObject);
                }
            }

            return actionArray;
        }

        #endregion
    }
}
