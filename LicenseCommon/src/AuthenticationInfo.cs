/*
 * Plain data holder pairing an authentication type with its password.
 */
using System;

namespace LicenseCommon
{
    public class AuthenticationInfo : LicenseCommonInterfaces.IAuthenticationInfo
    {
        public string Type { get; set; }
        public string Password { get; set; }
    }
}
