/*
 * Holds the XML namespace and the names used in bootstrap documents: a BootStrapCollection root
 * with version and timestamp attributes, plus SystemCollection and Elevation elements.
 */
namespace DalteLix.BootStrap
{
    class BootStrapFormat
    {
        public BootStrapFormat() { }
        public static string NameSpace = "http://www.selrafen.com/urwmp/bootstrap";
        public static string BootStrapCollectionTag = "BootStrapCollection";
        public static string BootStrapCollectionAttributeVersion = "version";
        public static string BootStrapCollectionAttributeTimeStamp = "timestamp";
        public static string SystemCollectionTag = "SystemCollection";
        public static string ElevationTag = "Elevation";
    }
}
