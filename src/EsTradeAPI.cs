/*
 * Defines what the managed code and the native trading library share: four callback delegate types
 * and four structs passed by value. Each struct uses sequential layout with Pack = 1, so fields
 * sit back to back with no padding between them. Strings are inline character buffers of SizeConst
 * slots, and the "+ 1" in many sizes leaves room for the terminating null. The login-auth and
 * user-info structs go into native calls, while the login-response and data-collect structs come
 * back by reference through the login delegate.
 */
using System;
using System.Runtime.InteropServices;

namespace BelbeTra
{
    //委托
    public delegate void TEsLoginNotify(string UserNo, int errorCode, ref TapAPITradeLoginRspInfo loginRspInfo, ref TapEsDataCollectInfo datacollInfo);
    /// <summary>
    /// Invoked with the user code once the connection to the server is up.
    /// </summary>
    public delegate void TEsConnectNotify(string UserNo);
    /// <summary>
    /// Invoked with the user code and a reason code when the connection drops.
    /// </summary>
    public delegate void TEsDisconnectNotify(string UserNo, int errorCode);
    /// <summary>
    /// Invoked with the user code once the API is ready for business.
    /// </summary>
    public delegate void TEsAPIReadyNotify(string UserNo);

    //结构体
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
    public struct TapEsDataCollectInfo
    {
        /// <summary>
        /// StructLayout's default CharSet is Ansi, so this char marshals as one byte, not two.
        /// </summary>
        public char SysType;
        /// <summary>
        /// Fixed buffers hold SizeConst minus one characters plus a null, so a 20-slot field keeps
        /// at most 19 characters and longer strings are truncated.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string DateTime;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string IP1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string IP2;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string Mac1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string Mac2;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string ComputerName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
        public string OsVersion;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string Hdid;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string CpuSerialId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string BiosSerialId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 25)]
        public string SysDiskInfo;
    };
    /// <summary>
    /// Passed by reference to StartUser to log in, and optionally to change the password.
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
    public struct TapAPITradeLoginAuth
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20 + 1)]
        public string UserNo;                     //用户代码
        /// <summary>
        /// With Pack = 1 this 4-byte int follows the 21-byte UserNo buffer with no alignment gap.
        /// </summary>
        public int UserType;                      //用户类型，参见 TapAPIUserType
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50 + 1)]
        public string AuthCode;                  //授权码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 30 + 1)]
        public string AppID;                     //AppID
        /// <summary>
        /// One-byte Yes/No flag that decides whether Password is the login password or the old
        /// password, and whether NewPassword is used.
        /// </summary>
        public Char ISModifyPassword;             //是否修改密码，参见 TAPIYNFlag
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20 + 1)]
        public string Password;            //用户密码，当ISModifyPassword为TAPIYNFlag.APIYNFlag_Yes时为登录密码 ，当ISModifyPassword为TAPIYNFlag.APIYNFlag_No时为旧登录密码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20 + 1)]
        public string NewPassword;             //当ISModifyPassword为TAPIYNFlag.APIYNFlag_Yes时为新登录密码 ，当ISModifyPassword为TAPIYNFlag.APIYNFlag_No时无意义
        public Char ISDDA;                        //是否DDA认证，参见 TAPIYNFlag
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 30 + 1)]
        public string DDASerialNo;                 //设备号
        /// <summary>
        /// Reserved field that is kept at 0.
        /// </summary>
        public UInt32 NoticeIgnoreFlag;           //保留位，默认为0
        /// <summary>
        /// Largest buffer in the struct: 301 slots, so up to 300 characters of combined login
        /// information.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 300 + 1)]
        public string LoginInfo;                  //IP UDID 个性化信息字段，用异或拼接后的信息
    };
    /// <summary>
    /// Passed by reference to SetUserInfo on the native client.
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
    public struct TapAPITradeUserInfo
    {
        public int SystemType;                        //系统类型，参见 TapAPISystemType; (ZF专用)
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20 + 1)]
        public string UserNo;                          //用户代码 (ZF专用)
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40 + 1)]
        public string LoginIP;                         //客户终端ip (ZF专用)
        /// <summary>
        /// Holds the summed MAC value, not a port, despite its name.
        /// </summary>
        public int LoginProt;                         //客户终端mac的相加值(ZF专用)
        public int LoginType;                         //客户终端类型，参见 TapAPILoginType (专用ZF)
    };
    /// <summary>
    /// Filled in by the native side and handed to the login callback by reference.
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
    public struct TapAPITradeLoginRspInfo
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20 + 1)]
        public string UserNo;                        //用户代码
        public int UserType;                         //用户类型，参见 TapAPIUserType
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20 + 1)]
        public string UserName;                       //用户名
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20 + 1)]
        public string QuoteTempPassword;              //行情初始化临时密码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50 + 1)]
        public string ReservedInfo;                   //预留信息
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40 + 1)]
        public string LastLoginIP;                    //上次登录 IP
        public int LastLoginProt;                    //上次登录端口
        /// <summary>
        /// Unlike the "+ 1" fields above, these time buffers have 20 slots, so they carry at most
        /// 19 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string LastLoginTime;                  //上次登录时间
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string LastLogoutTime;                 //上次退出时间
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10 + 1)]
        public string TradeDate;                      //当前交易日期
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string LastSettleTime;                 //上次结算日期
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string StartTime;                      //系统启动时间
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string InitTime;                       //系统初始化时间
        /// <summary>
        /// One-byte authentication-type code, marshalled as an Ansi char.
        /// </summary>
        public Char AuthType;                         //认证方式，参见 TAPIAuthType
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string AuthDate;                      //认证日期
    };
}
