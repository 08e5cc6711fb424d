/*
 * Sends the app's version string and PhoneOSType for a version check.
 */
using System;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.Shared
{
    public class AppVersionCheckDTO
    {
        public string Version { get; set; }
        public PhoneOSType OS { get; set; }
    }
}
