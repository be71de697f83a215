/*
 * Holds the XML names used for an action collection in one namespace: a root element carrying
 * version and timestamp attributes, and action elements whose class attribute takes one of three
 * values and which contain further child elements.
 */
namespace DalteLix.Action
{
	/// <summary>
	/// The protected constructor on an abstract class means it can only be constructed through a
	/// subclass; its members are all static.
	/// </summary>
	internal abstract class ActionFormat
	{
		protected ActionFormat()
		{
		}

		public static string NameSpace = "http://www.ineoworks.com/urwmp/action";

		public static string ActionCollectionTag = "ActionCollection";
		public static string ActionCollectionAttributeVersion = "version";
		public static string ActionCollectionAttributeTimeStamp = "timestamp";
		public static string ActionTag = "Action";
		public static string ActionAttributeClass = "class";
		public static string ActionClassInput = "input";
		public static string ActionClassFunction = "function";
		public static string ActionClassOpen = "open";
		public static string ActionLabelTag = "Label";
		public static string ActionInputSendTag = "Send";
		public static string ActionInputKeysTag = "Keys";
		public static string ActionOpenLocationTag = "Location";
		public static string ActionFunctionIdTag = "Id";
	}
}
