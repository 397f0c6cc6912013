// Stand-in for the device that the maker's Lanterex.Communication library reaches over USB or Telnet: one in-process
// device with EDID inputs and a file store, shared by every link. It keeps what is sent to each input and gives it back
// when read, and answers the SIS commands of the EDID transfer:
//   ESC I{input},{file}EDID CR   import a stored file into an input       -> "EdidI{input}\r\n"
//   ESC E{input},{file}EDID CR   export an input's EDID to a stored file  -> "EdidE{input}\r\n"
//   ESC {file}EF CR              erase a stored file                      -> "Del {file}\r\n"
//   n                            part number                              -> "{PartNumber}\r\n"
//   binary "EDID" packet [input, EDID...] writes the input -> "Bnok\r\n"; [input] alone reads it back as [input, EDID...]
// Anything else gets "E10" (invalid command), a bad input, file or packet "E13" (invalid parameter).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanterex.Communication
{
    internal static class DeviceStandIn
    {
        internal const string DeviceName = "EDID device stand-in";

        internal const string PartNumber = "60-0000-00";

        internal const int InputCount = 8;

        private const string ESC = "\u001B";
        private const string CR = "\r";
        private const string CRLF = "\r\n";

        /// <summary>The device's password for Telnet links; empty (the default) when the device has none.</summary>
        internal static readonly string Password = Environment.GetEnvironmentVariable("LANTEREX_DEVICE_PASSWORD") ?? string.Empty;

        private static readonly object _lock = new object();
        private static readonly Dictionary<int, byte[]> _inputEdids = new Dictionary<int, byte[]>();
        private static readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        internal static void PutFile(string name, byte[] data)
        {
            lock (_lock) _files[name] = data;
        }

        /// <returns>The stored file, or null.</returns>
        internal static byte[] GetFile(string name)
        {
            lock (_lock) return _files.TryGetValue(name, out byte[] data) ? data : null;
        }

        internal static void Answer(SISCommand command)
        {
            lock (_lock)
            {
                if (command.Packet != null)
                    AnswerBinary(command);
                else
                    command.SetResponse(AnswerText(command.Command ?? string.Empty) + CRLF);
            }
        }

        private static string AnswerText(string text)
        {
            if (text == "n")
                return PartNumber;
            if (text.Length < 3 || !text.StartsWith(ESC) || !text.EndsWith(CR))
                return "E10";

            string body = text.Substring(1, text.Length - 2);
            int comma = body.IndexOf(',');
            if (body.EndsWith("EDID") && comma > 0 && (body[0] == 'I' || body[0] == 'E'))
            {
                string file = body.Substring(comma + 1, body.Length - 4 - comma - 1);
                int input;
                if (!int.TryParse(body.Substring(1, comma - 1), out input) || !IsInput(input) || file.Length == 0)
                    return "E13";

                if (body[0] == 'I')
                {
                    if (!_files.ContainsKey(file))
                        return "E13";
                    _inputEdids[input] = _files[file];
                    return "EdidI" + input;
                }
                if (!_inputEdids.ContainsKey(input))
                    return "E13";
                _files[file] = _inputEdids[input];
                return "EdidE" + input;
            }
            if (body.EndsWith("EF") && body.Length > 2)
            {
                string file = body.Substring(0, body.Length - 2);
                return _files.Remove(file) ? "Del " + file : "E13";
            }
            return "E10";
        }

        private static void AnswerBinary(SISCommand command)
        {
            BinaryPacket packet = command.Packet;
            byte[] data = packet.Data;
            if ((packet.Header ?? string.Empty).Trim() != "EDID" || data == null || data.Length == 0 || !IsInput(data[0]))
            {
                command.SetResponse("E13" + CRLF);
                return;
            }

            int input = data[0];
            if (data.Length > 1)
            {
                _inputEdids[input] = data.Skip(1).ToArray();
            }
            else
            {
                if (!_inputEdids.ContainsKey(input))
                {
                    command.SetResponse("E13" + CRLF);
                    return;
                }
                command.BinaryDataResponse = new BinaryPacket(packet.Header) { Data = new[] { data[0] }.Concat(_inputEdids[input]).ToArray() };
            }
            command.SetResponse("Bnok" + CRLF);
        }

        private static bool IsInput(int input)
        {
            return input >= 1 && input <= InputCount;
        }
    }
}
