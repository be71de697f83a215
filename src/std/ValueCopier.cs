/*
 * Copy passes both pointers straight to Module1.CopyValue, which does all of the work.
 */
using Microsoft.VisualC;
using System.Runtime.CompilerServices;

namespace std
{
    [NativeCppClass, DebugInfoInPDB, MiscellaneousBits(0x40)]
    internal struct ValueCopier
    {
        [SpecialName]
        public unsafe static void Copy(ValueCopier* s, ValueCopier* t)
        {
            Module1.CopyValue(s, t);
        }
    }
}
