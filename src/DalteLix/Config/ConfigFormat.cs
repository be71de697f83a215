namespace DalteLix.Config
{
	/// <summary>
	/// Tag and attribute names of the settings XML file that ConfigManager writes and reads.
	/// </summary>
	public class ConfigFormat
	{
		public ConfigFormat()
		{
		}

		/// <summary>
		/// The root sets this as the default namespace, so every element is in it. ReadXML looks
		/// most tags up with it, so changing it makes existing files unreadable.
		/// </summary>
		public static string NameSpace = "urn:DalteLix:config";

		/// <summary>
		/// These names are the file format. ReadXML fails on any tag it cannot find, so renaming
		/// one makes older files unreadable.
		/// </summary>
		public static string ConfigCollectionTag = "ConfigCollection";
		/// <summary>
		/// Both attributes are written, but ReadXML never reads them.
		/// </summary>
		public static string ConfigCollectionAttributeVersion = "version";
		public static string ConfigCollectionAttributeTimeStamp = "timestamp";
		public static string MouseCollectionTag = "MouseCollection";
		public static string MouseSpeedTag = "MouseSpeed";
		public static string MouseAccelerationTag = "MouseAcceleration";
		/// <summary>
		/// ReadXML never looks this tag up. It goes straight to the first QuickKey element.
		/// </summary>
		public static string QuicKeyCollectionTag = "QuickKeyCollection";
		public static string QuickKeyTag = "QuickKey";
		public static string QuickKeyAttributeID = "id";
		public static string PhoneCollectionTag = "PhoneCollection";
		public static string PasswordTag = "Password";
		public static string PageSizeTag = "PageSize";
		public static string IdleDisconnectTag = "IdleDisconnect";
		public static string DisplayCollectionTag = "DisplayCollection";
		public static string DisplayTimeTag = "DisplayTime";
		public static string ForeColorTag = "ForeColor";
		public static string ForeOpacityTag = "ForeOpacity";
		public static string BackColorTag = "BackColor";
		public static string BackOpacityTag = "BackOpacity";
		public static string SystemCollectionTag = "SystemCollection";
		public static string AutoStartTag = "AutoStart";
		public static string WmpPluginTag = "WmpPlugin";
		public static string ContextMenuCollectionTag = "ContextMenuCollection";
		public static string OnScreenDisplayTag = "OnScreenDisplay";
		public static string ConnectionsDisableTag = "ConnectionsDisable";
		public static string OSDStandaloneTag = "OSDStandalone";
		public static string ScreenSaverDisableTag = "ScreenSaverDisable";
		public static string StandByDisableTag = "StandByDisable";
		public static string AdvanceCollectionTag = "AdvanceCollection";
		public static string RunCountTag = "RunCount";
		public static string SkipStepTag = "SkipStep";
		public static string FadeTimeTag = "FadeTime";
		public static string DisplayIntervalTag = "DisplayInterval";
		public static string DisplayRenderTag = "DisplayRender";
		public static string MouseIntervalTag = "MouseInterval";
		public static string OSDScrollSpeedTag = "OSDScrollSpeed";
		public static string OSDScrollStartTag = "OSDScrollStart";
		public static string PlayerCollectionTag = "PlayerCollection";
		public static string SkippingTag = "Skipping";
		public static string MasterVolumeTag = "MasterVolume";
		public static string MediaListTag = "MediaList";
		public static string OSDScrollEnableTag = "OSDScrollEnable";
	}
}
