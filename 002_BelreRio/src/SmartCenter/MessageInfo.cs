/*
 * Internal constants for the message subfolder name and file extension.
 */
using System.Windows;
using System.Windows.Controls;

namespace SmartCenter
{
    class MessageInfo
    {
        public const string subdirectory = "Messages";
        public const string extension = ".xml";
    }
}
