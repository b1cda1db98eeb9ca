/*
 * Turns many per-binding requests into one consistent set of Windows keyboard and mouse events for
 * each merge cycle. Callers report what each binding wants through SendKey, the three Mouse*Button
 * methods, MoveMouse and MoveWheel, and these only fill merge buffers. CommitMerge then compares
 * the buffers with what is already held, sends the needed events through SendInput, records the
 * new state and clears the buffers for the next cycle. keysDown counts held keys by repetition, so
 * a key shared by several bindings is released only when the last of them lets go. Shutdown
 * releases whatever the recorded state still holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SharpDX.DirectInput;

namespace gamepad_map
{
    public class KeyMapper
    {
        #region Properties

        // SendInput
        [DllImport("user32.dll")]
        private static extern uint SendInput(uint nInputs, [MarshalAs(UnmanagedType.LPArray, SizeConst = 1)] INPUT[] pInputs, int cbSize);

        /// <summary>
        /// Holds one entry per outstanding press, not per key: a key pressed by two bindings
        /// appears twice, and its key-up is sent only when the last entry is about to be removed.
        /// </summary>
        public List<SharpDX.DirectInput.Key> keysDown = new List<SharpDX.DirectInput.Key>();

        /// <summary>
        /// Keys requested down since the last CommitMerge, with duplicates kept.
        /// </summary>
        private List<SharpDX.DirectInput.Key> mergedKeyDown = new List<SharpDX.DirectInput.Key>();

        /// <summary>
        /// Keys requested up since the last CommitMerge; an entry with no matching press in
        /// keysDown causes no event.
        /// </summary>
        private List<SharpDX.DirectInput.Key> mergedKeyUp = new List<SharpDX.DirectInput.Key>();

        /// <summary>
        /// Button state as of the last CommitMerge; CommitMerge compares it with the merged value
        /// so that only changes are sent.
        /// </summary>
        public bool mouseLeftButtonPressed;
        public bool mouseMiddleButtonPressed;
        public bool mouseRightButtonPressed;

        /// <summary>
        /// Copied from the merge buffers on every commit, including reset-only ones.
        /// </summary>
        public int lastMergedMoveMouseUp;
        public int lastMergedMoveMouseRight;
        public int lastMergedMoveMouseDown;
        public int lastMergedMoveMouseLeft;

        public int lastMergedMoveWheelUp;
        public int lastMergedMoveWheelRight;
        public int lastMergedMoveWheelDown;
        public int lastMergedMoveWheelLeft;


        /// <summary>
        /// Merge buffers for the current cycle; CommitMerge resets them to false and zero after
        /// each commit.
        /// </summary>
        private bool mergedMouseLeftButton;
        private bool mergedMouseMiddleButton;
        private bool mergedMouseRightButton;

        /// <summary>
        /// The largest amount requested for each direction in this cycle (see MoveMouse).
        /// </summary>
        private int mergedMoveMouseUp;
        private int mergedMoveMouseRight;
        private int mergedMoveMouseDown;
        private int mergedMoveMouseLeft;

        private int mergedMoveWheelUp;
        private int mergedMoveWheelRight;
        private int mergedMoveWheelDown;
        private int mergedMoveWheelLeft;

        /// <summary>
        /// Set by each CommitMerge and read by every Internal method: when it is true, all
        /// bookkeeping still runs but no event reaches SendInput.
        /// </summary>
        private bool commitMergeResetOnly;

        #endregion

        #region Methods

        /// <summary>
        /// Applies one merge cycle. With resetOnly true the state updates exactly as if the events
        /// had been sent, so keysDown and the button flags still match the buffers, and a later
        /// normal commit sends only differences. Presses are processed before releases, so a key
        /// that is not held and is both pressed and released in one cycle sends a down, then an up,
        /// and leaves keysDown unchanged.
        /// </summary>
        public void CommitMerge(bool resetOnly)
        {
            try
            {
                this.commitMergeResetOnly = resetOnly;

                // Commit Keys
                foreach (var key in mergedKeyDown)
                {
                    // A down event goes out only for the first outstanding press; further presses
                    // of a held key just add another entry.
                    if (!keysDown.Contains(key))
                    {
                        InternalSendKey(key, true);
                    }

                    keysDown.Add(key);
                }

                foreach (var key in mergedKeyUp)
                {
                    // A count of 1 means this release removes the last press, so the key goes up;
                    // a higher count keeps it held for the other bindings. Example: with A in
                    // keysDown twice, one release removes an entry and sends nothing, and the next
                    // release sends the key-up. A count of 0 sends nothing.
                    if (keysDown.Count((k) => key == k) == 1)
                    {
                        InternalSendKey(key, false);
                    }

                    // List.Remove deletes one matching entry, or nothing if none is present.
                    keysDown.Remove(key);
                }

                // Commit Mouse
                if (mergedMouseLeftButton != mouseLeftButtonPressed)
                {
                    // Sent only on a change. The merged value is the OR of all requests this
                    // cycle, so a button that no binding asked for is released here.
                    InternalMouseLeftButton(mergedMouseLeftButton);
                }

                if (mergedMouseMiddleButton != mouseMiddleButtonPressed)
                {
                    InternalMouseMiddleButton(mergedMouseMiddleButton);
                }

                if (mergedMouseRightButton != mouseRightButtonPressed)
                {
                    InternalMouseRightButton(mergedMouseRightButton);
                }

                // Opposite directions cancel: dx = right minus left and dy = down minus up, with
                // screen y growing downward. Example: right 5 and left 2 with no vertical request
                // give a move of (3, 0).
                if (mergedMoveMouseUp != 0 || mergedMoveMouseRight != 0 || mergedMoveMouseDown != 0 || mergedMoveMouseLeft != 0)
                {
                    InternalMoveMouse((this.mergedMoveMouseRight - this.mergedMoveMouseLeft), (this.mergedMoveMouseDown - this.mergedMoveMouseUp));
                }

                if (mergedMoveWheelUp != 0 || mergedMoveWheelRight != 0 || mergedMoveWheelDown != 0 || mergedMoveWheelLeft != 0)
                {
                    // The wheel is skipped when all four directions are zero. Otherwise both axes
                    // are sent together, even when one of them is zero. A positive vertical amount
                    // turns the wheel forward, which scrolls up.
                    InternalMoveWheel((this.mergedMoveWheelRight - this.mergedMoveWheelLeft), (this.mergedMoveWheelUp - this.mergedMoveWheelDown));
                }

                // Save off parameters
                this.mouseLeftButtonPressed = mergedMouseLeftButton;
                this.mouseMiddleButtonPressed = mergedMouseMiddleButton;
                this.mouseRightButtonPressed = mergedMouseRightButton;
                // These are copied before the buffers are zeroed below, so they keep this cycle's
                // values until the next commit.
                this.lastMergedMoveMouseUp = mergedMoveMouseUp;
                this.lastMergedMoveMouseRight = mergedMoveMouseRight;
                this.lastMergedMoveMouseDown = mergedMoveMouseDown;
                this.lastMergedMoveMouseLeft = mergedMoveMouseLeft;
                this.lastMergedMoveWheelUp = mergedMoveWheelUp;
                this.lastMergedMoveWheelRight = mergedMoveWheelRight;
                this.lastMergedMoveWheelDown = mergedMoveWheelDown;
                this.lastMergedMoveWheelLeft = mergedMoveWheelLeft;

                // Reset
                this.mergedKeyDown.Clear();
                this.mergedKeyUp.Clear();
                // Buttons reset to false each cycle, so a button stays pressed only if some
                // binding asks for it again before the next commit.
                this.mergedMouseLeftButton = false;
                this.mergedMouseMiddleButton = false;
                this.mergedMouseRightButton = false;
                this.mergedMoveMouseUp = this.mergedMoveMouseRight = this.mergedMoveMouseDown = this.mergedMoveMouseLeft = 0;
                this.mergedMoveWheelUp = this.mergedMoveWheelRight = this.mergedMoveWheelDown = this.mergedMoveWheelLeft = 0;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Only queues the request; nothing is sent until CommitMerge. Each call adds one entry, so
        /// two down calls for the same key need two releases before its key-up is sent.
        /// </summary>
        public void SendKey(SharpDX.DirectInput.Key key, bool keyDown)
        {
            try
            {
                if (keyDown)
                {
                    mergedKeyDown.Add(key);
                }
                else
                {
                    mergedKeyUp.Add(key);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Passing false never clears a true that is already merged; the button is released only
        /// when CommitMerge resets the buffer and no call passes true before the next commit.
        /// </summary>
        public void MouseLeftButton(bool pressed)
        {
            try
            {
                // OR the button: the value should not be reset more than once per merge sequence and any pressing config wins
                this.mergedMouseLeftButton = (this.mergedMouseLeftButton || pressed);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same merge rule as MouseLeftButton, for the middle button.
        /// </summary>
        public void MouseMiddleButton(bool pressed)
        {
            try
            {
                // OR the button: the value should not be reset more than once per merge sequence and any pressing config wins
                this.mergedMouseMiddleButton = (this.mergedMouseMiddleButton || pressed);
            }
            catch (Exception)
            {

            }
        }

        public void MouseRightButton(bool pressed)
        {
            try
            {
                // OR the button: the value should not be reset more than once per merge sequence and any pressing config wins
                this.mergedMouseRightButton = (this.mergedMouseRightButton || pressed);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Keeps the largest request per direction rather than a sum, so bindings asking for 4 and
        /// 6 to the right give 6, not 10. Negative values never take a buffer below its reset value
        /// of 0.
        /// </summary>
        public void MoveMouse(int up, int right, int down, int left)
        {
            try
            {
                this.mergedMoveMouseUp = Math.Max(this.mergedMoveMouseUp, up);
                this.mergedMoveMouseRight = Math.Max(this.mergedMoveMouseRight, right);
                this.mergedMoveMouseDown = Math.Max(this.mergedMoveMouseDown, down);
                this.mergedMoveMouseLeft = Math.Max(this.mergedMoveMouseLeft, left);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Uses the same per-direction maximum as MoveMouse; CommitMerge turns each net amount into
        /// wheel notches.
        /// </summary>
        public void MoveWheel(int up, int right, int down, int left)
        {
            try
            {
                this.mergedMoveWheelUp = Math.Max(this.mergedMoveWheelUp, up);
                this.mergedMoveWheelRight = Math.Max(this.mergedMoveWheelRight, right);
                this.mergedMoveWheelDown = Math.Max(this.mergedMoveWheelDown, down);
                this.mergedMoveWheelLeft = Math.Max(this.mergedMoveWheelLeft, left);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Sends a release for every entry still in keysDown, so a key with two entries gets two
        /// key-ups, and for each button recorded as pressed. It goes through the Internal methods,
        /// so nothing is sent if the last CommitMerge ran with resetOnly true, and it leaves
        /// keysDown and the flags as they were.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                foreach (var key in this.keysDown)
                {
                    InternalSendKey(key, false);
                }

                if (this.mouseLeftButtonPressed)
                {
                    InternalMouseLeftButton(false);
                }

                if (this.mouseMiddleButtonPressed)
                {
                    InternalMouseMiddleButton(false);
                }

                if (this.mouseRightButtonPressed)
                {
                    InternalMouseRightButton(false);
                }
            }
            catch (Exception)
            {

            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Sends one keyboard event identified by its DirectInput scan code rather than a virtual
        /// key, so the result follows the physical key position.
        /// </summary>
        private void InternalSendKey(SharpDX.DirectInput.Key key, bool keyDown)
        {
            try
            {
                if (!this.commitMergeResetOnly)
                {
                    // Build Key Input (type 1 = keyboard; flags: 1 = extended key, 8 = scan code, 2 = key up)
                    INPUT[] i = new INPUT[1];
                    i[0].type = 1;
                    // DirectInput key values of 0x80 or more are extended keys: their scan code
                    // plus 0x80. These are sent as 0xE000 plus the scan code, and the extended
                    // flag is set on the next line. Values below 0x80 are sent unchanged.
                    i[0].ki.wScan = (ushort)(((int)key) < 0x80 ? (int)key : (0xe000 + ((int)key & 0x7F)));
                    // Example: key value 0x9D gives wScan 0xE01D and flags 9 for down or 11 for
                    // up; key value 0x1E gives wScan 0x1E and flags 8 or 10.
                    i[0].ki.dwFlags = (((int)key < 0x80) ? 0 : 1) | 8 | (keyDown ? 0 : 2);
                    i[0].ki.time = 0;
                    i[0].ki.dwExtraInfo = new System.IntPtr();

                    // Send Input
                    SendInput(1, i, Marshal.SizeOf(new INPUT()));
                }
            }
            catch (Exception)
            {

            }
        }

        private void InternalMouseLeftButton(bool pressed)
        {
            try
            {
                if (!this.commitMergeResetOnly)
                {
                    // Build Mouse Input (type 0 = mouse)
                    INPUT[] i = new INPUT[1] { new INPUT() };
                    i[0].type = 0;
                    // 0x0002 presses and 0x0004 releases the left button. dx and dy stay 0 and no
                    // move flag is set, so the pointer does not move.
                    i[0].mi.dwFlags = pressed ? 0x0002 : 0x0004;
                    i[0].mi.time = 0;
                    i[0].mi.dwExtraInfo = new System.IntPtr();

                    // Send Input
                    SendInput(1, i, Marshal.SizeOf(new INPUT()));
                }
            }
            catch (Exception)
            {

            }
        }

        private void InternalMouseMiddleButton(bool pressed)
        {
            try
            {
                if (!this.commitMergeResetOnly)
                {
                    // Build Mouse Input (type 0 = mouse)
                    INPUT[] i = new INPUT[1] { new INPUT() };
                    i[0].type = 0;
                    // 0x0020 presses and 0x0040 releases the middle button.
                    i[0].mi.dwFlags = pressed ? 0x0020 : 0x0040;
                    i[0].mi.time = 0;
                    i[0].mi.dwExtraInfo = new System.IntPtr();

                    // Send Input
                    SendInput(1, i, Marshal.SizeOf(new INPUT()));
                }
            }
            catch (Exception)
            {

            }
        }

        private void InternalMouseRightButton(bool pressed)
        {
            try
            {
                if (!this.commitMergeResetOnly)
                {
                    // Build Mouse Input (type 0 = mouse)
                    INPUT[] i = new INPUT[1] { new INPUT() };
                    i[0].type = 0;
                    // 0x0008 presses and 0x0010 releases the right button.
                    i[0].mi.dwFlags = pressed ? 0x0008 : 0x0010;
                    i[0].mi.time = 0;
                    i[0].mi.dwExtraInfo = new System.IntPtr();

                    // Send Input
                    SendInput(1, i, Marshal.SizeOf(new INPUT()));
                }
            }
            catch (Exception)
            {

            }
        }

        private void InternalMoveMouse(int dx, int dy)
        {
            try
            {
                if (!this.commitMergeResetOnly)
                {
                    // Build Mouse Input (type 0 = mouse)
                    INPUT[] i = new INPUT[1] { new INPUT() };
                    i[0].type = 0;
                    i[0].mi.dx = dx;
                    i[0].mi.dy = dy;
                    // Only the move flag is set, with no absolute flag, so dx and dy are offsets
                    // from the current pointer position, not screen coordinates.
                    i[0].mi.dwFlags = 0x0001;
                    i[0].mi.time = 0;
                    i[0].mi.dwExtraInfo = new System.IntPtr();

                    // Send Input
                    SendInput(1, i, Marshal.SizeOf(new INPUT()));
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Sends the vertical and the horizontal wheel events together in one SendInput call, with
        /// amounts counted in notches of 120, the Windows wheel delta.
        /// </summary>
        private void InternalMoveWheel(int dx, int dy)
        {
            try
            {
                if (!this.commitMergeResetOnly)
                {
                    // Build Mouse Input (type 0 = mouse)
                    INPUT[] i = new INPUT[2] { new INPUT(), new INPUT() };
                    i[0].type = 0;
                    // Example: up 2 and down 0 give dy = 2 and mouseData 240, a forward scroll of
                    // two notches; a zero axis is still sent with mouseData 0.
                    i[0].mi.mouseData = dy * 120;
                    // 0x0800 marks a vertical wheel event; the move flag comes with zero dx and
                    // dy.
                    i[0].mi.dwFlags = 0x0800 | 0x0001;
                    i[0].mi.time = 0;
                    i[0].mi.dwExtraInfo = new System.IntPtr();

                    i[1].type = 0;
                    i[1].mi.mouseData = dx * 120;
                    // 0x1000 marks a horizontal wheel event, where a positive amount scrolls
                    // right.
                    i[1].mi.dwFlags = 0x1000 | 0x0001;
                    i[1].mi.time = 0;
                    i[1].mi.dwExtraInfo = new System.IntPtr();

                    // Send Input
                    SendInput(2, i, Marshal.SizeOf(new INPUT()));
                }
            }
            catch (Exception)
            {

            }
        }

        #endregion

        #region Structures

        /// <summary>
        /// Mirrors the record SendInput reads: type selects which of the overlapping members at
        /// offset 4 is used, 1 for keyboard and 0 for mouse as the Internal methods set it, and
        /// Marshal.SizeOf of this struct is passed as the record size.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        private struct INPUT
        {
            [FieldOffset(0)]
            public int type;

            /// <summary>
            /// All three members start at offset 4, so the struct is as large as the largest of
            /// them.
            /// </summary>
            [FieldOffset(4)]
            public MOUSEINPUT mi;

            [FieldOffset(4)]
            public KEYBDINPUT ki;

            [FieldOffset(4)]
            public HARDWAREINPUT hi;
        }

        /// <summary>
        /// Filled by InternalSendKey, which sets wScan, dwFlags, time and dwExtraInfo and leaves
        /// wVk at its default.
        /// </summary>
        private struct KEYBDINPUT
        {
            public short wVk;           // virtual keycode of the key - here, its 0 because we are using direct input scan codes
            public ushort wScan;        // the scan code of the key - all of our interesting values are non-zero here
            public int dwFlags;         // different options for this key press
            public int time;            // can set to 0 so it uses the systems own timing
            public System.IntPtr dwExtraInfo;  // extra info - we don't need any
        }

        /// <summary>
        /// dx and dy carry relative motion for pointer moves, and mouseData carries the scaled
        /// amount for wheel events.
        /// </summary>
        private struct MOUSEINPUT
        {
            public int dx;
            public int dy;
            public int mouseData;
            public int dwFlags;         // options for the input
            public int time;            // can set to 0 so it uses the systems own timing
            public System.IntPtr dwExtraInfo;
        }

        private struct HARDWAREINPUT
        {
            public int uMsg;
            public short wParamL;
            public short wParamH;
        }

        #endregion
    }
}
