/*
 * Move passes both pointers straight to Module1.MoveValue, which does all of the work.
 */
using Microsoft.VisualC;
using System.Runtime.CompilerServices;

namespace std
{
    [MiscellaneousBits(0x40), NativeCppClass, DebugInfoInPDB]
    internal struct ValueMover
    {
        [SpecialName]
        public unsafe static void Move(ValueMover* s, ValueMover* t)
        {
            Module1.MoveValue(s, t);
        }
    }
}
