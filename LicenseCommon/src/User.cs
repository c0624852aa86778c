/*
 * Builds an IUser for the account running the process from UserPrincipal.Current, exposing its
 * context name, display name and a timestamp.
 */
using System;
using LicenseCommonInterfaces;

namespace LicenseCommon
{
    public class User : IUser
    {
        private string domainName;
        private string userName;
        private DateTime timeStamp;

        public string DomainName { get => domainName; set => domainName = value; }
        public string UserName { get => userName; set => userName = value; }
        public DateTime TimeStamp { get => timeStamp; set => timeStamp =value; }

        public static IUser GetUser()
        {
            // TimeStamp is the account's last password change, not the current time; .Value throws
            // InvalidOperationException when LastPasswordSet is null.
            return new User()
            {
                DomainName = System.DirectoryServices.AccountManagement.UserPrincipal.Current.Context.Name,
                UserName = System.DirectoryServices.AccountManagement.UserPrincipal.Current.DisplayName.ToString(),
                TimeStamp = System.DirectoryServices.AccountManagement.UserPrincipal.Current.LastPasswordSet.Value
            };
        }
    }
}
