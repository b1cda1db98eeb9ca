/*
 * Tests KeyMapper's merge pass. Any number of mappings call SendKey, MoveMouse, MoveWheel or the
 * mouse-button methods. CommitMerge(true) then folds those requests into the public state that the
 * tests read back: keysDown, the lastMerged move and wheel amounts, and the button flags.
 */
using System.Linq;
using SharpDX.DirectInput;
using Xunit;

namespace gamepad_map.Tests
{
    public class KeyMapperTests
    {
        [Fact]
        public void KeyPressedByTwoMappingsStaysDownUntilBothReleaseIt()
        {
            var mapper = new KeyMapper();
            // Two mappings press W in the same pass. keysDown keeps W twice, which acts as a count
            // of holders rather than a set.
            mapper.SendKey(Key.W, true);
            mapper.SendKey(Key.W, true);
            mapper.CommitMerge(true);
            Assert.Equal(2, mapper.keysDown.Count(k => k == Key.W));

            // One release removes only one copy of W, so the key stays down until the second
            // mapping lets go.
            mapper.SendKey(Key.W, false);
            mapper.CommitMerge(true);
            Assert.Contains(Key.W, mapper.keysDown);

            mapper.SendKey(Key.W, false);
            mapper.CommitMerge(true);
            Assert.DoesNotContain(Key.W, mapper.keysDown);
        }

        [Fact]
        public void MovesTakeTheLargestAmountPerDirectionAndClearForTheNextPass()
        {
            var mapper = new KeyMapper();
            // The arguments run up, right, down, left, which is the order of the assertion tuples.
            // The per-direction maximum of (1,3,0,2) and (4,7,0,0) is (4,7,0,2). For the wheel,
            // (0,0,2,0) and (0,0,1,5) give (0,0,2,5).
            mapper.MoveMouse(1, 3, 0, 2);
            mapper.MoveMouse(4, 7, 0, 0);
            mapper.MoveWheel(0, 0, 2, 0);
            mapper.MoveWheel(0, 0, 1, 5);
            mapper.CommitMerge(true);

            Assert.Equal((4, 7, 0, 2), (mapper.lastMergedMoveMouseUp, mapper.lastMergedMoveMouseRight, mapper.lastMergedMoveMouseDown, mapper.lastMergedMoveMouseLeft));
            Assert.Equal((0, 0, 2, 5), (mapper.lastMergedMoveWheelUp, mapper.lastMergedMoveWheelRight, mapper.lastMergedMoveWheelDown, mapper.lastMergedMoveWheelLeft));

            // A pass with no move calls zeroes every amount, so a move lasts for only one pass.
            mapper.CommitMerge(true);

            Assert.Equal((0, 0, 0, 0), (mapper.lastMergedMoveMouseUp, mapper.lastMergedMoveMouseRight, mapper.lastMergedMoveMouseDown, mapper.lastMergedMoveMouseLeft));
            Assert.Equal((0, 0, 0, 0), (mapper.lastMergedMoveWheelUp, mapper.lastMergedMoveWheelRight, mapper.lastMergedMoveWheelDown, mapper.lastMergedMoveWheelLeft));
        }

        [Fact]
        public void MouseButtonIsDownWhenAnyMappingAsksInThatPass()
        {
            var mapper = new KeyMapper();
            // Requests in one pass are OR-ed: a true followed by a false still leaves the left
            // button down.
            mapper.MouseLeftButton(true);
            mapper.MouseLeftButton(false);
            mapper.MouseRightButton(false);
            mapper.CommitMerge(true);
            Assert.True(mapper.mouseLeftButtonPressed);
            Assert.False(mapper.mouseRightButtonPressed);

            mapper.MouseLeftButton(false);
            mapper.CommitMerge(true);
            Assert.False(mapper.mouseLeftButtonPressed);
        }
    }
}
