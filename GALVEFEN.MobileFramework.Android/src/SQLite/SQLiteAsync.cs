/*
 * Declares SQLite enums: the actions for table change notices, the flags for opening a database,
 * and the flags for table creation.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace SQLite
{
    public enum NotifyTableChangedAction { Insert, Update, Delete, }
    /// <summary>
    /// These are bit flags combined with |. ProtectionCompleteUntilFirstUserAuthentication equals
    /// ProtectionComplete | ProtectionCompleteUnlessOpen, since 1048576 + 2097152 = 3145728.
    /// </summary>
    [Flags]
    public enum SQLiteOpenFlags { ReadOnly = 1, ReadWrite = 2, Create = 4, NoMutex = 32768, FullMutex = 65536, SharedCache = 131072, PrivateCache = 262144, ProtectionComplete = 1048576, ProtectionCompleteUnlessOpen = 2097152, ProtectionCompleteUntilFirstUserAuthentication = 3145728, ProtectionNone = 4194304 }
    /// <summary>
    /// AllImplicit is ImplicitPK | ImplicitIndex, since 1 + 2 = 3.
    /// </summary>
    [Flags]
    public enum CreateFlags { None = 0, ImplicitPK = 1, ImplicitIndex = 2, AllImplicit = 3, AutoIncPK = 4, FullTextSearch3 = 256, FullTextSearch4 = 512, }
}
