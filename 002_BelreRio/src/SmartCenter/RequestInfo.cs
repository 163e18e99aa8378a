/*
 * Internal constants for the request subfolder name and file extension.
 */
namespace SmartCenter
{
    class RequestInfo
    {
        public const string subdirectory = "Requests";
        public const string extension = ".xml";
    }
}
