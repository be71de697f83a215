/*
 * Carries a command about a Guid-identified item, and each of the three constructors passes
 * UuidEventType.UuidCommand to the base. The first takes CommandType from the caller. The second
 * fixes CommandType to CommandSocketTab and fills CID, SID and SocketTab. The third fixes it to
 * CommandAdminTab and fills CID, SID, RID, LID, AddressType and AdminTab. Fields a constructor
 * leaves out keep their default values.
 */
using System;

using DalteLix.Event.Port;
using DalteLix.Event.Plugin;

namespace BlueLink.Event.Uuid
{
	public class UuidCommandEventArgs : UuidEventArgs
	{
		public CommandAdminTab AdminTab;
		public CommandSocketTab SocketTab;
		public UuidCommandType CommandType;
		public object Tag;
		public PortAddressType AddressType;

		public byte[] CID;
		public uint SID;
		public int RID;
		public int LID;

		public UuidCommandEventArgs(
			Guid g,
			UuidCommandType ct,
			object o
			) : base(g, UuidEventType.UuidCommand)
		{
			this.CommandType = ct;
			this.Tag = o;
		}

        public UuidCommandEventArgs(
            Guid g,
            byte[] c,
            uint s,
            CommandSocketTab cst,
            object o
            ) : base(g, UuidEventType.UuidCommand)
        {
            // CID gets its own copy of the caller's bytes, so later writes to the passed array do
            // not reach the event; a null array stays null.
            if (null == c) this.CID = c;
            else
            {
                this.CID = new byte[c.Length];
                for (int dex = 0; dex < c.Length; dex += 1)
                {
                    this.CID[dex] = c[dex];
                }
            }

            this.SID = s;

            this.SocketTab = cst;
            this.CommandType = UuidCommandType.CommandSocketTab;
            this.Tag = o;
        }

		public UuidCommandEventArgs(
			Guid g,
			byte[] c,
			uint s,
			int r,
			int l,
			PortAddressType at,
			CommandAdminTab cat,
			object o
			) : base(g, UuidEventType.UuidCommand)
		{
			if (null == c) this.CID = c;
			else
			{
				this.CID = new byte[c.Length];
				for (int dex = 0; dex < c.Length; dex += 1)
				{
					this.CID[dex] = c[dex];
				}
			}

			this.AdminTab = cat;
			
			this.SID = s;
			this.RID = r;
			this.LID = l;
			
			this.AddressType = at;

			this.CommandType = UuidCommandType.CommandAdminTab;
			this.Tag = o;
		}
	}
}
