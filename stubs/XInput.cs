// Stands in for the SharpDX.XInput package, which the registry does not serve. It holds only the
// members gamepad_map calls and reads the pads through Windows' xinput1_4.dll.
using System;
using System.Runtime.InteropServices;

namespace SharpDX.XInput
{
    public enum UserIndex : byte
    {
        One = 0,
        Two = 1,
        Three = 2,
        Four = 3,
        Any = 255
    }

    public enum DeviceQueryType
    {
        Any = 0,
        Gamepad = 1
    }

    public enum DeviceSubType : byte
    {
        Unknown = 0,
        Gamepad = 1,
        Wheel = 2,
        ArcadeStick = 3,
        FlightStick = 4,
        DancePad = 5,
        Guitar = 6,
        GuitarAlternate = 7,
        DrumKit = 8,
        GuitarBass = 11,
        ArcadePad = 19
    }

    [Flags]
    public enum GamepadButtonFlags : ushort
    {
        None = 0,
        DPadUp = 0x0001,
        DPadDown = 0x0002,
        DPadLeft = 0x0004,
        DPadRight = 0x0008,
        Start = 0x0010,
        Back = 0x0020,
        LeftThumb = 0x0040,
        RightThumb = 0x0080,
        LeftShoulder = 0x0100,
        RightShoulder = 0x0200,
        A = 0x1000,
        B = 0x2000,
        X = 0x4000,
        Y = 0x8000
    }

    /// <summary>
    /// XINPUT_GAMEPAD: buttons, triggers (0–255) and thumb sticks (−32768–32767).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Gamepad
    {
        public GamepadButtonFlags Buttons;
        public byte LeftTrigger;
        public byte RightTrigger;
        public short LeftThumbX;
        public short LeftThumbY;
        public short RightThumbX;
        public short RightThumbY;
    }

    /// <summary>
    /// XINPUT_STATE: a packet number that changes with every new reading, then the gamepad.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct State
    {
        uint packetNumber;
        public Gamepad Gamepad;
    }

    /// <summary>
    /// XINPUT_CAPABILITIES, of which only the device subtype is read.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Capabilities
    {
        byte type;
        public DeviceSubType SubType;
        ushort flags;
        Gamepad gamepad;
        ushort leftMotorSpeed;
        ushort rightMotorSpeed;
    }

    public class Controller
    {
        [DllImport("xinput1_4.dll")]
        static extern int XInputGetState(int dwUserIndex, out State pState);

        [DllImport("xinput1_4.dll")]
        static extern int XInputGetCapabilities(int dwUserIndex, int dwFlags, out Capabilities pCapabilities);

        readonly UserIndex userIndex;

        public Controller(UserIndex userIndex)
        {
            this.userIndex = userIndex;
        }

        /// <summary>
        /// False when the call fails: no pad in that slot, an index such as Any that names no
        /// slot, or no xinput1_4.dll on this machine.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                try
                {
                    State state;
                    return XInputGetState((int)userIndex, out state) == 0;
                }
                catch (Exception) { }
                return false;
            }
        }

        /// <summary>
        /// A reading that fails gives an empty state, with no button down and every axis at rest.
        /// </summary>
        public State GetState()
        {
            State state;
            if (XInputGetState((int)userIndex, out state) != 0)
            {
                state = new State();
            }
            return state;
        }

        public Capabilities GetCapabilities(DeviceQueryType deviceQueryType)
        {
            Capabilities capabilities;
            if (XInputGetCapabilities((int)userIndex, (int)deviceQueryType, out capabilities) != 0)
            {
                capabilities = new Capabilities();
            }
            return capabilities;
        }
    }
}
