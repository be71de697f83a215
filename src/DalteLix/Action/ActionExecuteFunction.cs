namespace DalteLix.Action
{
	using System;
	using System.Xml;
	using WellaZo.Device;

	/// <summary>
	/// Runs one of the system functions; the function ID is its index in FUNCTIONLABEL.
	/// </summary>
	public class ActionExecuteFunction : ActionExecute
	{
		/// <summary>
		/// The order must match the case numbers in Execute.
		/// </summary>
		public static string[] FUNCTIONLABEL = { "Monitor Off", "Monitor On", "Monitor Standby", "Shut Down", "Reboot", "Log Off" };

		int		MyFunctionID;

		public ActionExecuteFunction( string l ) : base( l )
		{
			MyFunctionID = 0;
		}

		// Execute action code
		public override void	Execute()
		{
			// An ID outside 0 to 5 does nothing.
			switch( MyFunctionID )
			{
				case 0:
					SystemController.MonitorOff();
					break;
				case 1:
					SystemController.MonitorOn();
					break;
				case 2:
					SystemController.MonitorStandby();
					break;
				case 3:
					SystemController.ComputerShutDown();
					break;
				case 4:
					SystemController.ComputerReboot();
					break;
				case 5:
					SystemController.ComputerLogOff();
					break;
			}
		}

		public override ActionExecuteType	GetActionType()
		{
			return ActionExecuteType.ActionFunction;
		}

		public override string	GetDescription()
		{
			if( ( MyFunctionID >= 0 ) && ( MyFunctionID < FUNCTIONLABEL.Length ) )
			{
				return "Function \"" + FUNCTIONLABEL[ MyFunctionID ] + "\"";
			}
			// An unknown ID shows as a bare number, e.g. Function 7.
			return "Function " + MyFunctionID;
		}

		public virtual void	SetFunctionID( int id )
		{
			// No range check: any ID is stored and written out as is.
			MyFunctionID = id;
		}
		public virtual int	GetFunctionID()
		{
			return MyFunctionID;
		}
		public override void	WriteXML( XmlWriter writer )
		{
			writer.WriteStartElement( ActionFormat.ActionTag );
			writer.WriteAttributeString( ActionFormat.ActionAttributeClass, ActionFormat.ActionClassFunction );

			writer.WriteElementString( ActionFormat.ActionLabelTag, MyLabel );
			// Written as a plain integer so ReadElementContentAsInt can read it back.
			writer.WriteElementString( ActionFormat.ActionFunctionIdTag, MyFunctionID.ToString() );

			writer.WriteEndElement();
		}
	}
}
