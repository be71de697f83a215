using System;

namespace BlueLink.Base
{
    /// <summary>
    /// A layered endpoint identity; ClassType records which layers the constructor that built it
    /// filled in, and the unused layers stay zero.
    /// </summary>
    public class Signature
    {
        public Guid UUID;
        public UInt64 CID;
        public UInt32 SID;
        public Int32 LID;
        public Int32 RID;
        public SignatureClassType ClassType;

        /// <summary>
        /// Full form, ClassPID: every layer is set, from RID down to UUID.
        /// </summary>
        public Signature(Int32 r, Int32 l, UInt32 s, UInt64 c, Guid g)
        {
            UUID = g;
            CID = c;
            SID = s;
            LID = l;
            RID = r;
            ClassType = SignatureClassType.ClassPID;
        }        
        /// <summary>
        /// ClassSID form: LID and RID are left at zero.
        /// </summary>
        public Signature(UInt32 s, UInt64 c, Guid g)
        {
            UUID = g;
            CID = c;
            SID = s;
            LID = 0;
            RID = 0;
            ClassType = SignatureClassType.ClassSID;
        }
        public Signature(Guid g)
        {
            UUID = g;
            CID = 0;
            SID = 0;
            LID = 0;
            RID = 0;
            ClassType = SignatureClassType.ClassUUID;
        }
        /// <summary>
        /// ClassNone with every field zero or Guid.Empty; IsRecipentOf treats an argument of this
        /// class as matching anything.
        /// </summary>
        public Signature()
        {
            UUID = Guid.Empty;
            CID = 0;
            SID = 0;
            LID = 0;
            RID = 0;
            ClassType = SignatureClassType.ClassNone;
        }

        /// <summary>
        /// A null argument yields the same state as the parameterless constructor instead of
        /// throwing.
        /// </summary>
        public Signature(Signature in_)
        {
            UUID = Guid.Empty;
            CID = 0;
            SID = 0;
            LID = 0;
            RID = 0;
            ClassType = SignatureClassType.ClassNone;
            if (in_ != null)
            {
                UUID = in_.UUID;
                CID = in_.CID;
                SID = in_.SID;
                LID = in_.LID;
                RID = in_.RID;
                ClassType = in_.ClassType;
            }
        }

        /// <summary>
        /// Compares every field including ClassType, so two signatures with equal numbers but
        /// different classes are not equal.
        /// </summary>
        public virtual bool Equals(Signature in_)
        {
            if (in_ == null)
                return false;
	        if (UUID != in_.UUID)
                return false;
	        if (CID != in_.CID)
                return false;
	        if (SID != in_.SID)
                return false;
	        if (LID != in_.LID)
                return false;
	        if (RID != in_.RID)
                return false;
	        return (ClassType == in_.ClassType);
        }

        /// <summary>
        /// True for a ClassNone argument, which matches anything; otherwise true when this
        /// signature holds every layer that the argument's class fills in. This instance is not
        /// changed.
        /// </summary>
        public virtual bool IsRecipentOf(Signature in_)
        {
            if (in_ == null)
                return false;
	        // ClassNone acts as a wildcard here.
	        if (in_.ClassType == SignatureClassType.ClassNone)
	        {
		        return true;
	        }
	        else
	        {
		        return (UUID == in_.UUID)
		            && (in_.ClassType == SignatureClassType.ClassUUID || (CID == in_.CID && SID == in_.SID))
		            && (in_.ClassType != SignatureClassType.ClassPID || (LID == in_.LID && RID == in_.RID));
	        }
        }

        public virtual void Reset()
        {
            UUID = Guid.Empty;
            CID = 0;
            SID = 0;
            LID = 0;
            RID = 0;
            ClassType = SignatureClassType.ClassNone;
        }
    }
}
