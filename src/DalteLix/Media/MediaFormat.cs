/*
 * Static string names for a media list XML document: its namespace, the collection element with
 * version and timestamp attributes, and the media type elements.
 */
namespace DalteLix.Media
{
    public class MediaFormat
    {
        public static string NameSpace = "http://www.selrafen.example/urwmp/medialist";

        public static string MediaCollectionTag = "MediaListCollection";
        public static string MediaCollectionAttributeVersion = "version";
        public static string MediaCollectionAttributeTimeStamp = "timestamp";

        public static string MediaTypeCollectionTag = "MediaTypeCollection";
        public static string MediaTypeTag = "MediaType";
    }
}
