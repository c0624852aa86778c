using System;

namespace LANRITRO.Configuration
{
    /// <summary>
    /// Each role owns a 16-bit slice of a ulong mask. Each allowance covers its own slice plus
    /// every lower slice, so a higher role includes all rights of the roles below it.
    /// </summary>
    public static class AccessLevel
    {
        /// <summary>
        /// allowance bit set for engineer (user)
        /// </summary>
        /// <remarks>
        /// Engineer (User) has access to all variables in the "User" and "Service" (cutted) image
        /// here ulong::MaxValue is expected
        /// </remarks>
        public static ulong AllowanceEngineer = 0xffffffffffffffff;

        /// <summary>
        /// allowance bit set for maintenance
        /// </summary>
        /// <remarks>
        /// Maintenance has access to the "Service" (cutted) image
        /// here 0xffffffffffff is expected
        /// </remarks>
        public static ulong AllowanceMaintenance = 0xffffffffffff;

        /// <summary>
        /// allowance bit set for operator
        /// </summary>
        /// <remarks>
        /// Operator has access to the "User" (cutted) image
        /// here 0xffffffff is expected
        /// </remarks>
        public static ulong AllowanceOperator = 0xffffffff;

        /// <summary>
        /// allowance bit set for observer
        /// </summary>
        /// <remarks>
        /// Observer has access to the "Animation" (cutted) image
        /// here 0xffff is expected
        /// </remarks>
        public static ulong AllowanceObserver = 0xffff;

        private static EventHandler Handler;

        /// <summary>
        /// The allowance of the role logged in; null until a role is set.
        /// </summary>
        private static ulong? current;

        public static event EventHandler AccessLevelChanged
        {
            add
            {
                Handler += value;
            }
            remove
            {
                Handler -= value;
            }
        }

        public static ulong? Get()
        {
            return current;
        }

        /// <summary>
        /// Sets the allowance in force and tells the subscribers, with the role's name
        /// (authenticationLevel) and whether its password is to be stored.
        /// </summary>
        public static void Set(ulong accesslevel, string authenticationLevel = null, bool storePassword = false)
        {
            current = accesslevel;
            Handler?.Invoke(null, new AccessLevelChangedEventArgs(accesslevel, authenticationLevel, storePassword));
        }

        /// <summary>
        /// Role offsets are 16 apart, and the Is* positions are added to a role's offset. For
        /// example, the operator write bit is 16 + 3 = 19, which is the value 0x80000. Positions
        /// must stay below 16, or they spill into the next role's slice.
        /// </summary>
        public static class Index
        {
            /// <summary>
            /// Bits 48..63 belong to the engineer. Only AllowanceEngineer (0xffffffffffffffff)
            /// reaches this slice.
            /// </summary>
            public static int Engineer = 48;

            /// <summary>
            /// Bits 32..47 belong to maintenance. AllowanceMaintenance (0xffffffffffff) is the low
            /// 48 bits.
            /// </summary>
            public static int Maintenance = 32;

            /// <summary>
            /// Bits 16..31 belong to the operator. AllowanceOperator (0xffffffff) is the low 32
            /// bits.
            /// </summary>
            public static int Operator = 16;

            /// <summary>
            /// Bits 0..15 belong to the observer. AllowanceObserver (0xffff) is exactly this slice.
            /// </summary>
            public static int Observer = 0;

            public static int IsVisibleUi = 5;

            public static int IsVisibleMenu = 4;

            public static int IsWriteable = 3;

            public static int IsScopeable = 2;

            public static int IsReadable = 1;

            public static int IsVisible = 0;
        }

        public static ulong GetFlagIsVisibleMenu(bool isTrueForEngineer, bool isTrueForMaintenance, bool isTrueForOperator, bool isTrueForObserver)
        {
            return GetAccessLevel(isTrueForEngineer, isTrueForMaintenance, isTrueForOperator, isTrueForObserver, Index.IsVisibleMenu);
        }

        public static ulong GetFlagIsVisibleUi(bool isTrueForEngineer, bool isTrueForMaintenance, bool isTrueForOperator, bool isTrueForObserver)
        {
            return GetAccessLevel(isTrueForEngineer, isTrueForMaintenance, isTrueForOperator, isTrueForObserver, Index.IsVisibleUi);
        }

        public static ulong GetFlagIsWriteable(bool isTrueForEngineer, bool isTrueForMaintenance, bool isTrueForOperator, bool isTrueForObserver)
        {
            return GetAccessLevel(isTrueForEngineer, isTrueForMaintenance, isTrueForOperator, isTrueForObserver, Index.IsWriteable);
        }

        public static ulong GetFlagIsReadable(bool isTrueForEngineer, bool isTrueForMaintenance, bool isTrueForOperator, bool isTrueForObserver)
        {
            return GetAccessLevel(isTrueForEngineer, isTrueForMaintenance, isTrueForOperator, isTrueForObserver, Index.IsReadable);
        }

        public static ulong GetFlagIsScopeable(bool isTrueForEngineer, bool isTrueForMaintenance, bool isTrueForOperator, bool isTrueForObserver)
        {
            return GetAccessLevel(isTrueForEngineer, isTrueForMaintenance, isTrueForOperator, isTrueForObserver, Index.IsScopeable);
        }

        public static ulong GetFlagIsVisible(bool isTrueForEngineer, bool isTrueForMaintenance, bool isTrueForOperator, bool isTrueForObserver)
        {
            return GetAccessLevel(isTrueForEngineer, isTrueForMaintenance, isTrueForOperator, isTrueForObserver, Index.IsVisible);
        }

        /// <summary>
        /// The nullable bools and index select one Is* bit within each role's slice. The four role
        /// flags then map to offsets 48, 32, 16 and 0.
        /// </summary>
        private static ulong GetAccessLevel(bool? isTrueForEngineer, bool? isTrueForMaintenance, bool? isTrueForOperator, bool? isTrueForObserver, int index)
        {
            ulong flags = 0;
            if (isTrueForEngineer == true)
                flags |= 1UL << (Index.Engineer + index);
            if (isTrueForMaintenance == true)
                flags |= 1UL << (Index.Maintenance + index);
            if (isTrueForOperator == true)
                flags |= 1UL << (Index.Operator + index);
            if (isTrueForObserver == true)
                flags |= 1UL << (Index.Observer + index);
            return flags;
        }


        public static bool CheckIsVisibleMenu(ulong? accesslevel)
        {
            return Check(Get(), accesslevel, Index.IsVisibleMenu);
        }

        public static bool CheckIsVisibleUi(ulong? accesslevel)
        {
            return Check(Get(), accesslevel, Index.IsVisibleUi);
        }

        public static bool CheckIsWriteable(ulong? accesslevel)
        {
            return Check(Get(), accesslevel, Index.IsWriteable);
        }

        public static bool CheckIsScopeable(ulong? accesslevel)
        {
            return Check(Get(), accesslevel, Index.IsScopeable);
        }

        public static bool CheckIsReadable(ulong? accesslevel)
        {
            return Check(Get(), accesslevel, Index.IsReadable);
        }

        public static bool CheckIsVisible(ulong? accesslevel)
        {
            return Check(Get(), accesslevel, Index.IsVisible);
        }

        /// <summary>
        /// Index is one of the Is* positions, and the current level and the required level are
        /// compared at that position.
        /// </summary>
        private static bool Check(ulong? accesslevelCurrent, ulong? accesslevel, int index)
        {
            // No required level restricts nothing; with no role set nothing is allowed. Otherwise a
            // role slice that the current allowance covers must have the bit set.
            if (accesslevel == null)
                return true;
            if (accesslevelCurrent == null)
                return false;

            return (accesslevelCurrent.Value & accesslevel.Value & GetAccessLevel(true, true, true, true, index)) != 0;
        }

        public static void SetEngineer(bool storePassword = false)
        {
            Set(AllowanceEngineer, "Engineer", storePassword);
        }

        public static void SetMaintenance(bool storePassword = false)
        {
            Set(AllowanceMaintenance, "Maintenance", storePassword);
        }

        public static void SetOperator(bool storePassword = false)
        {
            Set(AllowanceOperator, "Operator", storePassword);
        }

        public static void SetObserver(bool storePassword = false)
        {
            Set(AllowanceObserver, "Observer", storePassword);
        }

    }

    /// <summary>
    /// What AccessLevel.AccessLevelChanged tells: the allowance now in force, the role's name and
    /// whether its password is to be stored.
    /// </summary>
    public class AccessLevelChangedEventArgs : EventArgs
    {
        public AccessLevelChangedEventArgs(ulong accessLevel, string authenticationLevel, bool storePassword)
        {
            AccessLevel = accessLevel;
            AuthenticationLevel = authenticationLevel;
            StorePassword = storePassword;
        }

        public ulong AccessLevel { get; }

        public string AuthenticationLevel { get; }

        public bool StorePassword { get; }
    }
}
