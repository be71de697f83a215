namespace DalteLix.Action
{
	using System;
	using System.Xml;

	public class ActionExecuteInput : ActionExecute
	{
		string		MySendTokens;
		string		MyKeys;
		
		public ActionExecuteInput( string l ) : base( l )
		{
			MySendTokens = string.Empty;
			MyKeys = string.Empty;
		}

		// Execute action code
		public override void	Execute()
		{
			try
			{
				// Blocks until the keystrokes are processed. Only MySendTokens is typed, and
				// MyKeys serves just the description. Any exception, such as malformed SendKeys
				// syntax, is swallowed.
				System.Windows.Forms.SendKeys.SendWait( MySendTokens );
			}
			catch( Exception  )
			{
			}
		}

		public override ActionExecuteType	GetActionType()
		{
			return ActionExecuteType.ActionInput;
		}

		public override string	GetDescription()
		{
			return "Type \"" + MyKeys + "\"";
		}

		public virtual void	SetSendTokens( string s )
		{
			MySendTokens = s;
		}
		public virtual string	GetSendTokens()
		{
			return MySendTokens;
		}
		public virtual void	SetKeys( string k )
		{
			MyKeys = k;
		}
		public virtual string	GetKeys()
		{
			return MyKeys;
		}
		public override void	WriteXML( XmlWriter writer )
		{
			writer.WriteStartElement( ActionFormat.ActionTag );
			writer.WriteAttributeString( ActionFormat.ActionAttributeClass, ActionFormat.ActionClassInput );

			writer.WriteElementString( ActionFormat.ActionLabelTag, MyLabel );

			writer.WriteStartElement( ActionFormat.ActionInputSendTag );
			// CDATA stores the tokens verbatim, so characters like < and & need no escaping.
			writer.WriteCData( MySendTokens );
			writer.WriteEndElement();

			writer.WriteStartElement( ActionFormat.ActionInputKeysTag );
			writer.WriteCData( MyKeys );
			writer.WriteEndElement();

			writer.WriteEndElement();
		}
	}
}
