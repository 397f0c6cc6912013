/*
 * Translates a WPF Key into the character it types under the current keyboard layout and modifier
 * state. It converts the WPF key to a Win32 virtual key, takes the current key states, maps the
 * virtual key to a scan code and calls ToUnicode. It returns '\0' when the key gives no character.
 */
using System.Runtime.InteropServices;
using System.Windows.Input;

namespace Lanterex.Windows.Controls.Core
{
    /// <summary>
    /// This class contains methods for converting the keyboard input to a char and are intended to be used
    /// when rebuilding the generic Keyboard class and having it use a KeyBinding to notify the generic keyboard about what keys were pressed.
    /// </summary>
    public class KeyboardInput
    {
        public enum MapType : uint
        {
            MAPVK_VK_TO_VSC = 0x00,
            MAPVK_VSC_TO_VK = 0x01,
            MAPVK_VK_TO_CHAR = 0x02,
            MAPVK_VSC_TO_VK_EX = 0x03,
        }

        /// <summary>
        /// The private constructor prevents instances; all members are static.
        /// </summary>
        private KeyboardInput()
        {
        }

        [DllImport("user32.dll")]
        public static extern bool GetKeyboardState(byte[] lpKeyState);

        [DllImport("user32.dll")]
        public static extern uint MapVirtualKey(uint uCode, MapType uMapType);

        [DllImport("USER32.DLL", CharSet = CharSet.Unicode)]
        public static extern int ToUnicode(uint virtualKey, uint scanCode, byte[] keyStates, [Out, MarshalAs(UnmanagedType.LPArray)] char[] chars, int charMaxCount, uint flags);

        public static char GetCharFromKey(Key key)
        {
            char ch = '\0';

            int virtualKey = KeyInterop.VirtualKeyFromKey(key);
            // GetKeyboardState fills one byte per virtual key, 256 in all; the Shift, Caps Lock
            // and other states in it decide which character ToUnicode returns.
            byte[] keyboardState = new byte[256];
            GetKeyboardState(keyboardState);

            uint scanCode = MapVirtualKey((uint)virtualKey, MapType.MAPVK_VK_TO_VSC);

            // There is room for one character only; if ToUnicode reports more, only the first is
            // returned.
            char[] chars = new char[1];

            // ToUnicode returns −1 for a dead key, 0 when the key maps to no character, and
            // otherwise the number of characters written; −1 and 0 leave ch as '\0'.
            switch (ToUnicode((uint)virtualKey, scanCode, keyboardState, chars, chars.Length, (uint)0))
            {
                case -1:
                    break;
                case 0:
                    break;
                case 1:
                    {
                        ch = chars[0];
                        break;
                    }
                default:
                    {
                        ch = chars[0];
                        break;
                    }
            }

            return ch;
        }
    }
}
