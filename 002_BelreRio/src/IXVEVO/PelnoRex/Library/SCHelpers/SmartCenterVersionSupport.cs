/*
 * Reads the InstalledVersion string value once, from a key under HKEY_LOCAL_MACHINE, in the static
 * constructor, and caches it. It exposes the cached version and whether its major number is at
 * least 4. A missing key, a missing value, an empty value or a non-string value all result in
 * version 0.0.0.0.
 */
using System;
using Microsoft.Win32;

namespace IXVEVO.PelnoRex.Library.SCHelpers
{
    public class SmartCenterVersionSupport
    {
        static Version _installedVersion;

        /// <summary>
        /// The Version constructor throws on a malformed string. Here that surfaces as a
        /// TypeInitializationException on the first use of the class.
        /// </summary>
        static SmartCenterVersionSupport()
        {
            const string registryLocation = "Software\\MellaDor\\CPC\\SmartCenter";

            RegistryKey registryKeyCurrentUser = Registry.LocalMachine.OpenSubKey(registryLocation);
            if (registryKeyCurrentUser != null)
            {
                string installedVersion = GetStringValueFromStringEntry(registryKeyCurrentUser, "InstalledVersion");

                if (String.IsNullOrEmpty(installedVersion) == false)
                {
                    _installedVersion = new Version(installedVersion);
                }
                else
                {
                    _installedVersion = new Version("0.0.0.0");
                }
            }
            else
            {
                _installedVersion = new Version("0.0.0.0");
            }
        }

        public static bool IsSmartletCapable
        {
            get
            {
                // Smartlets are available and running in SmartCenter starting with v4.0
                if (_installedVersion.Major >= 4)
                {
                    return true;
                }
                else                
                {
                    return false;
                }
            }
        }

        public static Version SmartCenterVersion
        {
            get { return _installedVersion; }
        }

        /// <summary>
        /// Returns the value only when it is stored as a string; otherwise it returns String.Empty,
        /// which the caller treats like a missing value.
        /// </summary>
        static private string GetStringValueFromStringEntry(RegistryKey regKey, string registryEntry)
        {
            Object regValue = regKey.GetValue(registryEntry);
            if (regValue != null)
            {
                string regStringValue = regValue as String;
                if (null != regStringValue)
                {
                    return regStringValue;
                }
            }

            return String.Empty;
        }
    }
}
