// Stand-in for the CN Controls touch-input package: Press is the touch screen's part, and
// GetButtonDown is true in the one frame after that button was pressed.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, int> pressedFor = new Dictionary<string, int>();

        public static void Press(string buttonName) => pressedFor[buttonName] = Time.frameCount + 1;

        public static bool GetButtonDown(string buttonName) => pressedFor.TryGetValue(buttonName, out int frame) && frame == Time.frameCount;
    }
}
