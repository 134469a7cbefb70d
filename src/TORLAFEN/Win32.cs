#region using

using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;

#endregion

namespace TORLAFEN
{
    /// <summary>
    ///     Provides access to the native Windows API.
    /// </summary>
    /// <remarks>
    ///     <para>
    ///         This class is a .NET managed wrapper around the relevant parts taken from the Windows API. Code was taken
    ///         from <a href="http://www.pinvoke.net">PInvoke.net</a>. This class doesn't aim to provide an extensive wrapper,
    ///         but instead, to provide functionality and access to Win32 code when needed.
    ///     </para>
    ///     <para>
    ///         This class is a thin wrapper, so methods are not intended to be platform independent. Therefore,
    ///         this code should only be run on Windows NT, Windows XP, Win2000 and newer platforms.
    ///     </para>
    ///     <para>
    ///         Remember to use common sense when using this class. You must also be very careful to handle your resources
    ///         correctly and avoid memory leaks when using advanced Win32 API.
    ///     </para>
    ///     <para>
    ///         <b>Documentation:</b> If present, the documentation in this class comes from the
    ///         <a href="http://msdn2.microsoft.com/en-us/library/aa383749.aspx">Windows Vista Technical Information Online</a>
    ///         documentation web site.
    ///     </para>
    /// </remarks>
    public static class Win32
    {
        public const Int32 HWND_BROADCAST = 0xffff;
        public const Int32 WM_WINDOWPOSCHANGED = 0x47;
        public const UInt32 SWP_HIDEWINDOW = 0x80;
        public const UInt32 SWP_NOZORDER = 0x0004;
        public const UInt32 SWP_NOSIZE = 0x0001;
        public const UInt32 SWP_NOMOVE = 0x0002;
        public static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
        /// <summary>
        /// Read once when the type is first used. The entry assembly's file is opened at that
        /// point.
        /// </summary>
        private static readonly DateTime BuildTime = GetBuildDateTime(AssemblyInfo.GetEntryAssemblyInfo().Assembly);

        /// <summary>
        ///     Contains information about the size and position of a window.
        /// </summary>
        public struct WINDOWPOS
        {
            public IntPtr hwnd;
            public IntPtr hwndInsertAfter;
            public Int32 x;
            public Int32 y;
            public Int32 cx;
            public Int32 cy;
            public UInt32 flags;
        }

        /// <summary>
        ///     The SECURITY_ATTRIBUTES structure contains the security descriptor for an object and specifies whether the handle
        ///     retrieved by specifying th structure is inheritable. This structure provides security settings for objects created
        ///     by various functions, such as CreateFile, CreatePipe, CreateProcess, RegCreateKeyEx, or RegSaveKeyEx.
        /// </summary>
        /// <remarks>
        ///     A <c>NULL</c> value for the SECURITY_ATTRIBUTES structure is specified for handles to objects that cannot be
        ///     inherited.
        /// </remarks>
        public struct SECURITY_ATTRIBUTES
        {
            /// <summary>
            ///     The size, in bytes, of this structure. Set this value to the size of the SECURITY_ATTRIBUTES structure.
            /// </summary>
            public Int32 Length;

            /// <summary>
            ///     A pointer to a <c>SECURITY_DESCRIPTOR</c> structure that controls access to the object. If the value of this
            ///     member is <c>NULL</c>, the object is assigned the default security descriptor associated with the access token
            ///     of the calling process. This is not the same as granting access to everyone by assigning a <c>NULL</c>
            ///     discretionary access control list (DACL). By default, the default DACL in the access token of a process allows
            ///     access only to the user represented by the access token.
            /// </summary>
            public IntPtr lpSecurityDescriptor;

            /// <summary>
            ///     A value that specifies whether the returned handle is inherited when a new process is created. If this member to
            ///     <c>true</c>, the new process inherits the handle.
            /// </summary>
            public Boolean bInheritHandle;

            /// <summary>
            ///     Constructs a new <c>SECURITY_ATTRIBUTES</c>.
            /// </summary>
            /// <param name="initSize">
            ///     A value that specifies whether the <c>Length</c> data member should be set to the size,
            ///     in bytes, of the allocated structure.
            /// </param>
            public SECURITY_ATTRIBUTES(bool initSize)
            {
                // Starting from a zeroed struct means every field not set here, including the
                // pointers, is zero or null.
                this = new SECURITY_ATTRIBUTES();
                if (initSize)
                    Length = Marshal.SizeOf(this);
            }
        }

        /// <summary>
        ///     The STARTUPINFO structure is used with the <c>CreateProcess</c> function to specify the window station, desktop,
        ///     standard handles, and appearance of the main window for a new process.
        /// <seealso cref="http://msdn2.microsoft.com/en-us/library/ms686331.aspx" />
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct STARTUPINFO
        {
            public Int32 cb;
            public String lpReserved;
            public String lpDesktop;
            public String lpTitle;
            public UInt32 dwX;
            public UInt32 dwY;
            public UInt32 dwXSize;
            public UInt32 dwYSize;
            public UInt32 dwXCountChars;
            public UInt32 dwYCountChars;
            public UInt32 dwFillAttribute;
            public UInt32 dwFlags;
            public Int16 wShowWindow;
            public Int16 cbReserved2;
            public IntPtr lpReserved2;
            public IntPtr hStdInput;
            public IntPtr hStdOutput;
            public IntPtr hStdError;

            /// <summary>
            ///     Constructs a new <c>STARTUPINFO</c>
            /// </summary>
            /// <param name="initSize">
            ///     A value specifying whether the <c>cb</c> (Length) member should be set to the size, in bytes,
            ///     of the allocated structure.
            /// </param>
            public STARTUPINFO(bool initSize)
            {
                this = new STARTUPINFO();
                if (initSize)
                    cb = Marshal.SizeOf(this);
            }
        }

        /// <summary>
        ///     Contains information about a newly created process and its primary thread.
        /// </summary>
        public struct PROCESS_INFORMATION
        {
            /// <summary>
            ///     A handle to the newly created process. The handle is used to specify the process in all functions that perform
            ///     operations on the process object.
            /// </summary>
            public IntPtr hProcess;

            /// <summary>
            ///     A handle to the primary thread of the newly created process. The handle is used to specify the thread in all
            ///     functions that perform operations on the thread object.
            /// </summary>
            public IntPtr hThread;

            /// <summary>
            ///     A value that can be used to identify a process. The value is valid from the time the process is created until
            ///     all handles to the process are closed and the process object is freed; at this point, the identifier may be
            ///     reused.
            /// </summary>
            public uint dwProcessId;

            /// <summary>
            ///     A value that can be used to identify a thread. The value is valid from the time the thread is created until all
            ///     handles to the thread are closed and the thread object is freed; at this point, the identifier may be reused.
            /// </summary>
            public uint dwThreadId;
        }

        /// <summary>
        ///     This enumeration defines the available process creation flags that may be passed to the
        ///     <see cref="CreateProcessAsUser" /> method.
        /// </summary>
        [Flags]
        public enum CreateProcessFlags : uint
        {
            /// <summary>
            ///     The process being created is a debugger, and the new process initially should be debugged. System calls made by
            ///     the debugged process should be reported as debugging events.
            /// </summary>
            DEBUG_PROCESS = 0x00000001,

            /// <summary>
            ///     Windows NT: The process being created is a debugger, and the new process is not to be debugged. System calls
            ///     made by the process should not be reported as debugging events.
            /// </summary>
            DEBUG_ONLY_THIS_PROCESS = 0x00000002,

            /// <summary>
            ///     The primary thread of the new process should be created in a suspended state, and does not run until the
            ///     <c>ResumeThread</c> function is called.
            /// </summary>
            CREATE_SUSPENDED = 0x00000004,

            /// <summary>
            ///     For console processes, the new process does not inherit its parent's console (the default is that the new
            ///     process inherits its parent's console). The new process can call the AllocConsole function at a later time to
            ///     create a console of its own. If the parent process has a console but you want the child process to be a
            ///     GUI-only process, with no console of its own, use this flag.
            /// </summary>
            DETACHED_PROCESS = 0x00000008,

            /// <summary>
            ///     The new process has a new console, instead of inheriting its parent's console.
            /// </summary>
            CREATE_NEW_CONSOLE = 0x00000010,

            /// <summary>
            ///     The process has no special scheduling needs.
            /// </summary>
            NORMAL_PRIORITY_CLASS = 0x00000020,

            /// <summary>
            ///     Windows NT/2000/XP: The process is an idle-priority process, and threads run only when the system is idle. The
            ///     process runs at a priority level of 4. All threads that run in this process also run at idle priority.
            /// </summary>
            IDLE_PRIORITY_CLASS = 0x00000040,

            /// <summary>
            ///     Windows NT/2000/XP: The process is a high-priority process with a priority level of 13. (In spite of the name,
            ///     this value provides less throughput than real-time, level 24, processes).
            /// </summary>
            HIGH_PRIORITY_CLASS = 0x00000080,

            /// <summary>
            ///     Windows NT/2000/XP: Process is a real-time process with a priority level of 24. Threads in this process preempt
            ///     threads of all other processes, including operating system processes performing important tasks.
            /// </summary>
            REALTIME_PRIORITY_CLASS = 0x00000100,

            /// <summary>
            ///     Windows NT/2000/XP: The new process is the root process of a new process group. The process group includes all
            ///     processes that are descendants of this root process. The process identifier of the new process group is the same
            ///     as the process identifier, which is returned in the lpProcessInformation parameter. Add CTRL_C_EVENT to change
            ///     the process group. A console process can put itself into the new group by using SetConsoleCtrlHandler.
            /// </summary>
            CREATE_NEW_PROCESS_GROUP = 0x00000200,

            /// <summary>
            ///     Process environment should be Unicode
            /// </summary>
            CREATE_UNICODE_ENVIRONMENT = 0x00000400,

            /// <summary>
            ///     Windows 95/98: This flag is ignored.
            /// </summary>
            CREATE_SEPARATE_WOW_VDM = 0x00000800,

            /// <summary>
            ///     A 16-bit Windows-based application runs in the shared Virtual DOS Machine.
            /// </summary>
            CREATE_SHARED_WOW_VDM = 0x00001000,

            /// <summary>
            ///     Windows NT: This flag is ignored.
            /// </summary>
            CREATE_FORCEDOS = 0x00002000,

            /// <summary>
            ///     Windows NT/2000/XP: Process has priority above IDLE_PRIORITY_CLASS but below NORMAL_PRIORITY_CLASS.
            /// </summary>
            BELOW_NORMAL_PRIORITY_CLASS = 0x00004000,

            /// <summary>
            ///     Windows NT/2000/XP: Process has above normal priority
            /// </summary>
            ABOVE_NORMAL_PRIORITY_CLASS = 0x00008000,

            /// <summary>
            ///     The process inherits its parent's affinity. If the parent process has threads in more than one processor group,
            ///     the operating system uses the processor group of the first thread created in the process.
            /// </summary>
            INHERIT_PARENT_AFFINITY = 0x00010000,

            /// <summary>
            ///     Windows NT/2000/XP: The scheduling class for the new process is inherited from the calling process. Otherwise,
            ///     the child process uses the NORMAL_PRIORITY_CLASS process scheduling class.
            /// </summary>
            INHERIT_CALLER_PRIORITY = 0x00020000,

            /// <summary>
            ///     Windows Vista: The process is to be run as a protected process. The system restricts access to protected
            ///     processes and the threads of protected processes. For more information on how processes can interact with
            ///     protected processes, see Process Security and Access Rights.
            ///     To activate a protected process, the binary must have a special signature. This signature is provided by
            ///     Microsoft but not currently available for non-Microsoft binaries. There is also a software upgrade key that
            ///     must be installed. Contact your Microsoft representative for details.
            /// </summary>
            CREATE_PROTECTED_PROCESS = 0x00040000,

            /// <summary>
            ///     Process should be created with extended startup information
            /// </summary>
            EXTENDED_STARTUPINFO_PRESENT = 0x00080000,

            /// <summary>
            ///     Windows Vista: Begin background processing mode. The system lowers the resource scheduling priorities of the
            ///     process (and its threads) so that it can perform background work without significantly affecting activity in the
            ///     foreground.
            /// </summary>
            PROCESS_MODE_BACKGROUND_BEGIN = 0x00100000,

            /// <summary>
            ///     Windows Vista: End background processing mode. The system restores the resource scheduling priorities of the
            ///     process (and its threads) as they were before the process entered background processing mode.
            /// </summary>
            PROCESS_MODE_BACKGROUND_END = 0x00200000,

            /// <summary>
            ///     If this flag is set, the child process is not associated with the job.
            /// </summary>
            CREATE_BREAKAWAY_FROM_JOB = 0x01000000,

            /// <summary>
            ///     Windows Vista: Create the process with a code authorization level.
            /// </summary>
            CREATE_PRESERVE_CODE_AUTHZ_LEVEL = 0x02000000,

            /// <summary>
            ///     The error mode for the new process is set to the error mode of the calling process. A process calling
            ///     SetErrorMode can only clear its own SEM_NOGPFAULTERRORBOX flag; a new child process can clear its own
            ///     SEM_NOGPFAULTERRORBOX flag only if its parent has also cleared it.
            /// </summary>
            CREATE_DEFAULT_ERROR_MODE = 0x04000000,

            /// <summary>
            ///     The process is a console application that is being run without a console window. Therefore, the console handle
            ///     for the application is not set. This flag is ignored if the application is not a console application, or if it
            ///     used with either CREATE_NEW_CONSOLE or DETACHED_PROCESS.
            /// </summary>
            CREATE_NO_WINDOW = 0x08000000,
            /// <summary>
            /// Profiling flags, listed without notes. They are used the same way as the other
            /// values.
            /// </summary>
            PROFILE_USER = 0x10000000,
            PROFILE_KERNEL = 0x20000000,
            PROFILE_SERVER = 0x40000000,

            /// <summary>
            ///     Windows Server 2003: Create the process without using the system default file locale loaded in the address space
            ///     of the process.
            /// </summary>
            CREATE_IGNORE_SYSTEM_DEFAULT = 0x80000000
        }

        /// <summary>
        ///     The SECURITY_IMPERSONATION_LEVEL enumeration contains values that specify security impersonation levels.
        ///     Security impersonation levels govern the degree to which a server process can act on behalf of a client process.
        /// </summary>
        public enum SECURITY_IMPERSONATION_LEVEL
        {
            SecurityAnonymous,
            SecurityIdentification,
            SecurityImpersonation,
            SecurityDelegation
        }

        /// <summary>
        ///     The TOKEN_TYPE enumeration contains values that differentiate between a primary token and an impersonation token.
        ///     This information is used in access checks. The system uses a primary token to represent a process; the system uses
        ///     an impersonation token to represent a thread that is impersonating a client. These tokens are the same as the
        ///     tokens obtained by calling the OpenProcessToken and OpenThreadToken functions.
        /// </summary>
        public enum TOKEN_TYPE
        {
            TokenPrimary = 1,
            TokenImpersonation
        }

        /// <summary>
        ///     Describes the main window for a process.
        /// </summary>
        [Flags]
        public enum ShowWindowFlags : uint
        {
            /// <summary>
            ///     Hides the window and activates another window.
            /// </summary>
            SW_HIDE = 0,

            /// <summary>
            ///     Activates and displays a window. If the window is minimized or maximized, the system restores it to its
            ///     original size and position. An application should specify this flag when displaying the window for the first
            ///     time.
            /// </summary>
            SW_SHOWNORMAL = 1,

            /// <summary>
            ///     Activates the window and displays it as a minimized window.
            /// </summary>
            SW_SHOWMINIMIZED = 2,

            /// <summary>
            ///     Activates the window and displays it as a maximized window.
            /// </summary>
            SW_SHOWMAXIMIZED = 3,

            /// <summary>
            ///     Maximizes the specified window.
            /// </summary>
            SW_MAXIMIZE = 3,

            /// <summary>
            ///     Displays a window in its most recent size and position. The active window remains active.
            /// </summary>
            SW_SHOWNOACTIVATE = 4,

            /// <summary>
            ///     Activates the window and displays it in its current size and position.
            /// </summary>
            SW_SHOW = 5,

            /// <summary>
            ///     Minimizes the specified window and activates the next top-level window in the Z order.
            /// </summary>
            SW_MINIMIZE = 6,

            /// <summary>
            ///     Displays the window as a minimized window. The active window remains active.
            /// </summary>
            SW_SHOWMINNOACTIVE = 7,

            /// <summary>
            ///     Displays the window in its current size and position. The active window remains active.
            /// </summary>
            SW_SHOWNA = 8,

            /// <summary>
            ///     Activates and displays the window. If the window is minimized or maximized, the system restores it to its
            ///     original size and position. An application should specify this flag when restoring a minimized window.
            /// </summary>
            SW_RESTORE = 9,

            /// <summary>
            ///     Sets the show state based on the SW_* value specified in the STARTUPINFO structure passed to the CreateProcess
            ///     function by the program that started the application.
            /// </summary>
            SW_SHOWDEFAULT = 10,
            /// <summary>
            /// Highest valid show command. It has the same value as SW_SHOWDEFAULT.
            /// </summary>
            SW_MAX = 10,

            /// <summary>
            ///     Same as SW_SHOWNORMAL.
            /// </summary>
            SW_NORMAL = 1
        }

        /// <summary>
        ///     <para>
        ///         The <c>TOKEN_INFORMATION_CLASS</c> enumeration contains values that specify the type of information being
        ///         assigned to or retrieved from an access token.
        ///     </para>
        ///     <para>
        ///         The members of the <c>TOKEN_INFORMATION_CLASS</c> enumeration are used with the <c>GetTokenInformation</c> and
        ///         <c>SetTokenInformation</c> functions.
        ///     </para>
        /// </summary>
        public enum TokenInformationClass
        {
            /// <summary>
            /// The buffer receives a <see cref="TOKEN_USER" /> structure that contains the user account of the token.
            /// </summary>
            TokenUser = 1,

            /// <summary>
            /// The buffer receives a <see cref="TOKEN_GROUPS" /> structure that contains the group accounts associated with the
            /// token.
            /// </summary>
            TokenGroups,

            /// <summary>
            /// The buffer receives a <see cref="TOKEN_PRIVILEGES" /> structure that contains the privileges of the token.
            /// </summary>
            TokenPrivileges,

            /// <summary>
            /// The buffer receives a <see cref="TOKEN_OWNER" /> structure that contains the default owner security identifier
            /// (SID) for newly created objects.
            /// </summary>
            TokenOwner,

            /// <summary>
            /// The buffer receives a <see cref="TOKEN_PRIMARY_GROUP" /> structure that contains the default primary group SID for
            /// newly created objects.
            /// <seealso cref="TOKEN_PRIMARY_GROUP" />
            /// </summary>
            TokenPrimaryGroup,

            /// <summary>
            /// The buffer receives a <c>TOKEN_DEFAULT_DACL</c> structure that contains the default DACL for newly created
            /// objects.
            /// <seealso cref="TOKEN_DEFAULT_DACL" />
            /// </summary>
            TokenDefaultDacl,

            /// <summary>
            /// The buffer receives a <c>TOKEN_SOURCE</c>structure that contains the source of the token. TOKEN_QUERY_SOURCE
            /// access is needed to retrieve this information.
            /// <seealso cref="TOKEN_SOURCE" />
            /// </summary>
            TokenSource,

            /// <summary>
            /// The buffer receives a TOKEN_TYPE value that indicates whether the token is a primary or impersonation token.
            /// <seealso cref="TOKEN_TYPE" />
            /// </summary>
            TokenType,

            /// <summary>
            /// The buffer receives a SECURITY_IMPERSONATION_LEVEL value that indicates the impersonation level of the token. If
            /// the access token is not an impersonation token, the function fails.
            /// <seealso cref="SECURITY_IMPERSONATION_LEVEL" />
            /// </summary>
            TokenImpersonationLevel,

            /// <summary>
            /// The buffer receives a TOKEN_STATISTICS structure that contains various token statistics.
            /// <seealso cref="TOKEN_STATISTICS" />
            /// </summary>
            TokenStatistics,

            /// <summary>
            /// The buffer receives a <c>TOKEN_GROUPS</c> structure that contains the list of restricting SIDs in a restricted
            /// token.
            /// <seealso cref="TOKEN_GROUPS" />
            /// </summary>
            TokenRestrictedSids,

            /// <summary>
            /// The buffer receives a DWORD value that indicates the Terminal Services session identifier that is associated with
            /// the token. If the token is associated with the Terminal Services console session, the session identifier is zero.
            /// In a non-Terminal Services environment, the session identifier is zero.
            /// </summary>
            TokenSessionId,

            /// <summary>
            /// The buffer receives a <c>TOKEN_GROUPS_AND_PRIVILEGES</c> structure that contains the user SID, the group accounts,
            /// the restricted SIDs, and the authentication ID associated with the token.
            /// <seealso cref="TOKEN_GROUPS_AND_PRIVILEGES" />
            /// </summary>
            TokenGroupsAndPrivileges,

            /// <summary>Reserved</summary>
            TokenSessionReference,

            /// <summary>
            /// The buffer receives a DWORD value that is nonzero if the token includes the SANDBOX_INERT flag.
            /// </summary>
            TokenSandBoxInert,

            /// <summary>Reserved.</summary>
            TokenAuditPolicy,

            /// <summary>
            /// The buffer receives a TOKEN_ORIGIN value. If the token resulted from a logon that used explicit credentials, such
            /// as passing a name, domain, and password to the LogonUser (XE "LogonUser") function, then the <c>TOKEN_ORIGIN</c>
            /// structure will contain the ID of the logon session that created it. If the token resulted from network
            /// authentication, then this value will be zero.
            /// <seealso cref="TOKEN_ORIGIN" />
            /// </summary>
            TokenOrigin,

            /// <summary>
            /// The buffer receives a TOKEN_ELEVATION_TYPE value that specifies the elevation level of the token.
            /// <seealso cref="TOKEN_ELEVATION_TYPE" />
            /// </summary>
            TokenElevationType,

            /// <summary>
            /// The buffer receives a <c>TOKEN_LINKED_TOKEN</c> structure that contains a handle to another token that is linked
            /// to this token.
            /// <seealso cref="TOKEN_LINKED_TOKEN" />
            /// </summary>
            TokenLinkedToken,

            /// <summary>
            /// The buffer receives a <c>TOKEN_ELEVATION</c> structure that specifies whether the token is elevated.
            /// </summary>
            TokenElevation,

            /// <summary>
            /// The buffer receives a DWORD value that is nonzero if the token has ever been filtered.
            /// </summary>
            TokenHasRestrictions,

            /// <summary>Reserved.</summary>
            TokenAccessInformation,

            /// <summary>
            /// The buffer receives a DWORD value that is nonzero if virtualization is allowed for the token.
            /// </summary>
            TokenVirtualizationAllowed,

            /// <summary>
            /// The buffer receives a DWORD value that is nonzero if virtualization is enabled for the token.
            /// </summary>
            TokenVirtualizationEnabled,

            /// <summary>
            /// The buffer receives a <c>TOKEN_MANDATORY_LABEL</c> structure that specifies the token's integrity level.
            /// </summary>
            TokenIntegrityLevel,

            /// <summary>
            /// The buffer receives a DWORD value that is nonzero if the token has the UIAccess flag set.
            /// </summary>
            TokenUiAccess,

            /// <summary>
            /// The buffer receives a <c>TOKEN_MANDATORY_POLICY</c> structure that specifies the token's mandatory integrity
            /// policy.
            /// </summary>
            TokenMandatoryPolicy,

            /// <summary>The buffer receives the token's logon security identifier (SID).</summary>
            TokenLogonSid,

            /// <summary>
            /// The maximum value for this enumeration. To determine whether an element is supported on the host operating system,
            /// retrieve the value of this enumeration of type DWORD from the TokenInformation buffer and compare this value to
            /// the enumeration value for the element that is being queried. If the TokenInformation value is equal to or greater
            /// than the enumeration value of the element, the element is supported. If <c>TokenIsAppContainer</c> is supported,
            /// the returned DWORD value will be greater than or equal to the enumeration value of the <c>TokenIsAppContainer</c>
            /// element.
            /// </summary>
            MaxTokenInfoClass
        }

        /// <summary>
        /// <para>
        /// The <c>TOKEN_ELEVATION_TYPE</c> enumeration indicates the elevation type of token being queried by the
        /// <c>GetTokenInformation</c> function.
        /// </para>
        /// </summary>
        public enum TokenElevationType
        {
            /// <summary>
            /// Indicates that TOKEN_ELEVATION_TYPE is not enabled. This applies if User Account Control is disabled for the user
            /// by using the Security settings of Control Panel.
            /// </summary>
            TokenElevationTypeDefault = 1,

            /// <summary>
            /// Indicates that the token is the final token that has been granted all of the permissions that are available to the
            /// user (a fully elevated token).
            /// </summary>
            TokenElevationTypeFull,

            /// <summary>
            /// Indicates that the token is the token of a user that does not have administrative privileges (Standard User). This
            /// token has been created from a full token by removing all administrative privileges and setting the integrity
            /// level to Medium. In addition, any administrator group is set to deny only.
            /// </summary>
            TokenElevationTypeLimited
        }

        /// <summary>
        ///     This method returns the time of the build of an assembly. This is based on the Time/Date stamp of the COFF file
        ///     header.
        /// </summary>
        /// <remarks>
        ///     If the file of the <paramref name="assembly" /> does not exist, a default <see cref="DateTime" /> is returned.
        /// </remarks>
        public static DateTime GetBuildDateTime(Assembly assembly)
        {
            // An assembly loaded from memory has no file on disk, so it gets the default DateTime
            // here.
            if (!File.Exists(assembly.Location))
                return default(DateTime);

            // Sized to the COFF file header. It needs at least 4 bytes because the PE offset and
            // signature are read into it first.
            var buffer = new byte[Math.Max(Marshal.SizeOf(typeof (IMAGE_FILE_HEADER)), 4)];

            using (FileStream fileStream = new FileStream(assembly.Location, FileMode.Open, FileAccess.Read))
            {
                // In a PE file, the 4-byte offset of the PE signature is stored at position 0x3C
                // of the DOS header.
                fileStream.Position = 0x3C;
                fileStream.Read(buffer, 0, 4);
                // The offset is read as little-endian, which matches the byte order BitConverter
                // uses on Windows on x86 and x64.
                fileStream.Position = BitConverter.ToUInt32(buffer, 0); // COFF header offset
                // Moves past the 4-byte signature so the next read starts at the COFF file header.
                fileStream.Read(buffer, 0, 4); // "PE\0\0"
                fileStream.Read(buffer, 0, buffer.Length);
            }

            // Pinned so the buffer address given to PtrToStructure cannot move during the copy.
            var pinnedBuffer = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                var coffHeader = (IMAGE_FILE_HEADER) Marshal.PtrToStructure(pinnedBuffer.AddrOfPinnedObject(),
                                                                            typeof (IMAGE_FILE_HEADER));

                // TimeDateStamp holds seconds since 1970-01-01 UTC. For example, 86400 gives
                // 1970-01-02 00:00 UTC, which is then converted to local time.
                return UnixTimeToLocalDateTime(TimeSpan.FromSeconds(coffHeader.TimeDateStamp));
            }
            finally
            {
                pinnedBuffer.Free();
            }
        }

        /// <summary>
        /// The epoch DateTime has Kind Unspecified, and ToLocalTime treats it as UTC when
        /// converting.
        /// </summary>
        private static DateTime UnixTimeToLocalDateTime(TimeSpan timeSpan)
        {
            var date = new DateTime(1970, 1, 1);
            DateTime result = date.AddMilliseconds((long) timeSpan.TotalMilliseconds);
            return TimeZone.CurrentTimeZone.ToLocalTime(result);
        }

        /// <summary>
        /// Builds a multi-line text block with the version, memory use in MB, uptime, start time
        /// and build details. The format indexes {9} and {10} come first in the output but are the
        /// last arguments.
        /// </summary>
        public static string GetProcessStats()
        {
            Process proc = Process.GetCurrentProcess();
            PROCESS_MEMORY_COUNTERS pmc = new PROCESS_MEMORY_COUNTERS();
            AssemblyInfo assembly = AssemblyInfo.GetEntryAssemblyInfo();
            var app = assembly.Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>();

            // The return value is not checked. If the call fails, the counters stay zero and the
            // report shows 0 MB.
            GetProcessMemoryInfo(proc.Handle, out pmc, (uint) Marshal.SizeOf(pmc));

            return
                String.Format(
                    "\nVersion: {9}{10}\nWIN32: GC {0:,#.0}\tPrivate {1:,#.0}" +
                    "\tWorking Set {2:,#.0}" + "\nUptime: {3}, Since: {4}" +
                    "\nBuildType: {5}, Build TimeStamp: {6}, DebugOutput: {7}, Platform: {8}" + "\n",
                    GC.GetTotalMemory(false) / 1024.0 / 1024.0,
                    pmc.PrivateUsage.ToUInt64()/1024.0/1024.0,
                    pmc.WorkingSetSize.ToUInt64()/1024.0/1024.0,
                    (DateTime.Now - proc.StartTime),
                    proc.StartTime,
                    assembly.BuildType,
                    BuildTime,
                    assembly.DebugOutput,
                    assembly.ProcessorArchitecture,
                    assembly.Version,
                    app != null ? " " + app.InformationalVersion : ""
                    );
        }

        /// <summary>
        /// <para>
        /// The <c>GetTokenInformation</c> function retrieves a specified type of information about an access token. The calling
        /// process must have appropriate access rights to obtain the information.
        /// </para>
        /// <para>To determine whether a user account has administrative rights, call the <c>GetTokenInformation</c> function.
        /// <para>
        /// To retrieve the TOKEN_ELEVATION_TYPE value, specify the TokenInformationClass value to be <c>TokenElevationType</c>.
        /// </para>
        /// <para>
        /// The function returns a value from the TOKEN_ELEVATION_TYPE enumeration that indicates the access token's
        /// elevation level: TokenElevationTypeDefault, TokenElevationTypeFull, or TokenElevationTypeLimited. If the token does
        /// not have an associated linked token, and is not elevated, such as when UAC (XE "UAC") is disabled, the function
        /// returns a value of TokenElevationTypeDefault.
        /// </para>
        /// </para>
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool GetTokenInformation(IntPtr tokenHandle,
                                                       TokenInformationClass tokenInformationClass,
                                                       IntPtr tokenInformation, int tokenInformationLength,
                                                       out Int32 returnLength);

        #region P/Invoke declarations

        /// <summary>
        ///     Gets a value indicating whether the current process is running under Administrator, that also implies
        ///     User Access Control elevated privileges.
        /// </summary>
        /// <value>
        ///     <see langword="true" /> if current user has Administrator rights; otherwise <see langword="false" />.
        /// </value>
        public static bool IsAdministrator
        {
            get
            {
                //Get process identity
                WindowsIdentity winId = WindowsIdentity.GetCurrent();
                // Any failure in the checks below reports false rather than throwing.
                if (winId == null) return false;

                //Check if user is in Administrators group
                WindowsPrincipal winPrincipal = new WindowsPrincipal(winId);
                // With UAC active, a filtered token fails this role check even for an
                // administrator account, so the elevation type is checked next.
                if (winPrincipal.IsInRole(WindowsBuiltInRole.Administrator)) return true;

                //At this point we know that user group doesn't have Administrator rights, but because of UAC we may still have it

                //Function exists only on Vista and newer platforms (opsys version 6 = NT 6.0)
                if (Environment.OSVersion.Platform != PlatformID.Win32NT || Environment.OSVersion.Version.Major < 6)
                    return false;

                // Get token type: TokenElevationType (18)
                Int32 length = Marshal.SizeOf(typeof (Int32));
                IntPtr buffer = Marshal.AllocHGlobal(length);
                try
                {
                    // If the call fails, the result is treated as Default, which counts as not
                    // elevated.
                    TokenElevationType elevType = !GetTokenInformation(winId.Token,
                                                                       TokenInformationClass.TokenElevationType, buffer,
                                                                       length, out length)
                                                      ? TokenElevationType.TokenElevationTypeDefault
                                                      : (TokenElevationType) Marshal.ReadInt32(buffer);
                    // Only a fully elevated token counts. Default means there is no linked token,
                    // and that case already failed the role check above.
                    return elevType == TokenElevationType.TokenElevationTypeFull;
                }
                finally
                {
                    // AllocHGlobal throws rather than returning zero, so this guard is only a
                    // precaution.
                    if (buffer != IntPtr.Zero)
                        Marshal.FreeHGlobal(buffer);
                }
            }
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool DuplicateTokenEx(IntPtr hExistingToken, TokenAccessLevels dwDesiredAccess,
                                                   ref SECURITY_ATTRIBUTES lpTokenAttributes,
                                                   SECURITY_IMPERSONATION_LEVEL impersonationLevel, TOKEN_TYPE tokenType,
                                                   out IntPtr phNewToken);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool CreateProcessAsUser(IntPtr hToken, String lpApplicationName, String lpCommandLine,
                                                      ref SECURITY_ATTRIBUTES lpProcessAttributes,
                                                      ref SECURITY_ATTRIBUTES lpThreadAttributes, bool bInheritHandle,
                                                      Int32 dwCreationFlags,
                                                      IntPtr lpEnvironment, String lpCurrentDirectory,
                                                      ref STARTUPINFO lpStartupInfo,
                                                      out PROCESS_INFORMATION lpProcessInformation);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern uint WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool GetExitCodeProcess(IntPtr hProcess, out uint lpExitCode);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool IsIconic(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool ShowWindowAsync(IntPtr hWnd, ShowWindowFlags nWindowState);

        [DllImport("user32.dll")]
        public static extern IntPtr SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, Int32 x, Int32 y, Int32 cx, Int32 cy,
                                                 UInt32 wFlags);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool PostMessage(IntPtr hWnd, Int32 wMsg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern Int32 RegisterWindowMessage(string message);

        [DllImport("Kernel32")]
        public static extern bool SetConsoleCtrlHandler(CtrlHandlerRoutine Handler, bool Add);

        [StructLayout(LayoutKind.Sequential)]
        public struct PROCESS_MEMORY_COUNTERS
        {
            public UInt32 cb;
            public UInt32 PageFaultCount;
            public UIntPtr PeakWorkingSetSize;
            public UIntPtr WorkingSetSize;
            public UIntPtr QuotaPeakPagedPoolUsage;
            public UIntPtr QuotaPagedPoolUsage;
            public UIntPtr QuotaPeakNonPagedPoolUsage;
            public UIntPtr QuotaNonPagedPoolUsage;
            public UIntPtr PagefileUsage;
            public UIntPtr PeakPagefileUsage;
            public UIntPtr PrivateUsage;
        }

        [DllImport("Psapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool GetProcessMemoryInfo(IntPtr Process, out PROCESS_MEMORY_COUNTERS ppsmemCounters,
                                                       UInt32 cb);

        /// <summary>
        /// The field order and sizes must match the native COFF file header exactly, because
        /// GetBuildDateTime copies raw file bytes into it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct IMAGE_FILE_HEADER
        {
            public Int16 Machine;
            public Int16 NumberOfSections;
            public Int32 TimeDateStamp;
            public Int32 PointerToSymbolTable;
            public Int32 NumberOfSymbols;
            public Int16 SizeOfOptionalHeader;
            public Int16 Characteristics;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool FlashWindow(IntPtr hWnd, bool bInvert);

        #endregion
    }
}
