// Stands in for the SharpDX.DirectInput package, which the registry does not serve. It holds only
// the members gamepad_map calls and reads the keyboard through Windows' user32.dll.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SharpDX.DirectInput
{
    /// <summary>
    /// Keys by DirectInput's scan-code numbers: the set-1 scan code, plus 0x80 for the keys that
    /// Windows marks as extended (0xE0 prefix).
    /// </summary>
    public enum Key
    {
        None = 0,
        Escape = 1,
        D1 = 2,
        D2 = 3,
        D3 = 4,
        D4 = 5,
        D5 = 6,
        D6 = 7,
        D7 = 8,
        D8 = 9,
        D9 = 10,
        D0 = 11,
        Minus = 12,
        Equals = 13,
        Back = 14,
        Tab = 15,
        Q = 16,
        W = 17,
        E = 18,
        R = 19,
        T = 20,
        Y = 21,
        U = 22,
        I = 23,
        O = 24,
        P = 25,
        LeftBracket = 26,
        RightBracket = 27,
        Return = 28,
        LeftControl = 29,
        A = 30,
        S = 31,
        D = 32,
        F = 33,
        G = 34,
        H = 35,
        J = 36,
        K = 37,
        L = 38,
        Semicolon = 39,
        Apostrophe = 40,
        Grave = 41,
        LeftShift = 42,
        Backslash = 43,
        Z = 44,
        X = 45,
        C = 46,
        V = 47,
        B = 48,
        N = 49,
        M = 50,
        Comma = 51,
        Period = 52,
        Slash = 53,
        RightShift = 54,
        Multiply = 55,
        LeftAlt = 56,
        Space = 57,
        Capital = 58,
        F1 = 59,
        F2 = 60,
        F3 = 61,
        F4 = 62,
        F5 = 63,
        F6 = 64,
        F7 = 65,
        F8 = 66,
        F9 = 67,
        F10 = 68,
        NumberLock = 69,
        ScrollLock = 70,
        NumberPad7 = 71,
        NumberPad8 = 72,
        NumberPad9 = 73,
        Subtract = 74,
        NumberPad4 = 75,
        NumberPad5 = 76,
        NumberPad6 = 77,
        Add = 78,
        NumberPad1 = 79,
        NumberPad2 = 80,
        NumberPad3 = 81,
        NumberPad0 = 82,
        Decimal = 83,
        Oem102 = 86,
        F11 = 87,
        F12 = 88,
        AbntC1 = 115,
        NoConvert = 123,
        AbntC2 = 126,
        NumberPadEquals = 141,
        PreviousTrack = 144,
        NextTrack = 153,
        NumberPadEnter = 156,
        RightControl = 157,
        Mute = 160,
        PlayPause = 162,
        MediaStop = 164,
        VolumeDown = 174,
        VolumeUp = 176,
        WebHome = 178,
        NumberPadComma = 179,
        Divide = 181,
        PrintScreen = 183,
        RightAlt = 184,
        Pause = 197,
        Home = 199,
        Up = 200,
        PageUp = 201,
        Left = 203,
        Right = 205,
        End = 207,
        Down = 208,
        PageDown = 209,
        Insert = 210,
        Delete = 211,
        LeftWindowsKey = 219,
        RightWindowsKey = 220,
        Applications = 221,
        WebSearch = 229,
        WebFavorites = 230,
        WebRefresh = 231,
        WebStop = 232,
        WebForward = 233,
        WebBack = 234,
        MyComputer = 235,
        MediaSelect = 237
    }

    public class DirectInput
    {
    }

    public class KeyboardState
    {
        /// <summary>
        /// Each key held down when the state was read, once.
        /// </summary>
        public List<Key> PressedKeys = new List<Key>();
    }

    public class Keyboard
    {
        [DllImport("user32.dll")]
        static extern short GetAsyncKeyState(int vKey);

        [DllImport("user32.dll")]
        static extern uint MapVirtualKey(uint uCode, uint uMapType);

        const uint MapVirtualKeyToScanCodeEx = 4;
        const int VirtualKeyShift = 0x10, VirtualKeyMenu = 0x12, VirtualKeyPause = 0x13, VirtualKeyNumberLock = 0x90;

        public Keyboard(DirectInput directInput)
        {
        }

        /// <summary>
        /// Nothing to take hold of: the state is read from Windows on every call.
        /// </summary>
        public void Acquire()
        {
        }

        /// <summary>
        /// Walks every virtual key, skipping Shift, Control and Alt without a side, whose left and
        /// right keys are read on their own, and mouse buttons, which have no scan code.
        /// </summary>
        public KeyboardState GetCurrentState()
        {
            var state = new KeyboardState();
            for (int virtualKey = 1; virtualKey < 255; virtualKey++)
            {
                if ((virtualKey >= VirtualKeyShift && virtualKey <= VirtualKeyMenu) || (GetAsyncKeyState(virtualKey) & 0x8000) == 0)
                {
                    continue;
                }
                uint scanCode = MapVirtualKey((uint)virtualKey, MapVirtualKeyToScanCodeEx);
                // Windows swaps the extended mark of these two against DirectInput's numbers.
                Key key = virtualKey == VirtualKeyPause ? Key.Pause : virtualKey == VirtualKeyNumberLock ? Key.NumberLock :
                    (Key)((scanCode & 0x7F) | ((scanCode & 0xFF00) == 0xE000 ? 0x80 : 0));
                // Like DirectInput, report only the keys that Key names.
                if (key != Key.None && Enum.IsDefined(typeof(Key), key) && !state.PressedKeys.Contains(key))
                {
                    state.PressedKeys.Add(key);
                }
            }
            return state;
        }
    }
}
