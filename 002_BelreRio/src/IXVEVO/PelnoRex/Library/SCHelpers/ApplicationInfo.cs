/*
 * Internal constants: a relative directory path and two option name strings.
 */
namespace IXVEVO.PelnoRex.Library.SCHelpers
{
    class ApplicationInfo
    {
        public const string directory = @"Velvito-Calmelix\PelnoRex\SmartCenter 2.0";

        public const string chromeless = "chromeless";
        public const string memory = "memory";
    }
}
