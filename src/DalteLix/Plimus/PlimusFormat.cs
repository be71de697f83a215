namespace DalteLix.Plimus
{
	/// <summary>
	/// Element names in the licensing response XML.
	/// </summary>
	public class PlimusFormat
	{
		public PlimusFormat(){}

        public static string	ResponseTag = "plimus_licensing_response";
        public static string	StatusTag = "status";
        public static string	ExpireTag = "days_till_expiration";
        public static string	CountTag = "use_count";
	}
}
