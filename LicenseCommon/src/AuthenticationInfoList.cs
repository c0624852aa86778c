/*
 * Presents a concrete list of AuthenticationInfo as a read-only list of the interface type. Reads
 * go through temporary interface-typed copies of the items, and writes through the interface have
 * no effect.
 */
using System.Collections.Generic;

namespace LicenseCommon
{
    public class AuthenticationInfoList : List<AuthenticationInfo>, LicenseCommonInterfaces.IAuthenticationInfoList
    {
        /// <summary>
        /// Enumerates a snapshot copy, so changing the list afterwards does not change the
        /// enumeration.
        /// </summary>
        IEnumerator<LicenseCommonInterfaces.IAuthenticationInfo> IEnumerable<LicenseCommonInterfaces.IAuthenticationInfo>.GetEnumerator() => new List<LicenseCommonInterfaces.IAuthenticationInfo>(this).GetEnumerator();

        /// <summary>
        /// ConvertAll builds a new list on every call. Lookup uses the items' default equality,
        /// which for AuthenticationInfo is reference equality.
        /// </summary>
        int IList<LicenseCommonInterfaces.IAuthenticationInfo>.IndexOf(LicenseCommonInterfaces.IAuthenticationInfo item) => this.ConvertAll(a => a as LicenseCommonInterfaces.IAuthenticationInfo).IndexOf(item);

        /// <summary>
        /// Through the interface, Insert, RemoveAt, the indexer setter, Add and Clear change
        /// nothing, matching IsReadOnly below.
        /// </summary>
        void IList<LicenseCommonInterfaces.IAuthenticationInfo>.Insert(int index, LicenseCommonInterfaces.IAuthenticationInfo item) { }

        void IList<LicenseCommonInterfaces.IAuthenticationInfo>.RemoveAt(int index) { }

        LicenseCommonInterfaces.IAuthenticationInfo IList<LicenseCommonInterfaces.IAuthenticationInfo>.this[int index] { get => this.ConvertAll(a => a as LicenseCommonInterfaces.IAuthenticationInfo)[index]; set { } }

        void ICollection<LicenseCommonInterfaces.IAuthenticationInfo>.Add(LicenseCommonInterfaces.IAuthenticationInfo item) { }
        void ICollection<LicenseCommonInterfaces.IAuthenticationInfo>.Clear() { }
        bool ICollection<LicenseCommonInterfaces.IAuthenticationInfo>.Contains(LicenseCommonInterfaces.IAuthenticationInfo item) => this.ConvertAll(a => a as LicenseCommonInterfaces.IAuthenticationInfo).Contains(item);
        void ICollection<LicenseCommonInterfaces.IAuthenticationInfo>.CopyTo(LicenseCommonInterfaces.IAuthenticationInfo[] array, int arrayIndex) => this.ConvertAll(a => a as LicenseCommonInterfaces.IAuthenticationInfo).CopyTo(array, arrayIndex);
        /// <summary>
        /// Reports that nothing was removed, because the list is not changed through the interface.
        /// </summary>
        bool ICollection<LicenseCommonInterfaces.IAuthenticationInfo>.Remove(LicenseCommonInterfaces.IAuthenticationInfo item) => false;
        int ICollection<LicenseCommonInterfaces.IAuthenticationInfo>.Count => Count;

        /// <summary>
        /// Callers of the interface can check this before trying to modify the list.
        /// </summary>
        bool ICollection<LicenseCommonInterfaces.IAuthenticationInfo>.IsReadOnly => true;
    }
}
