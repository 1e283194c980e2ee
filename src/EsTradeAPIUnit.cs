/*
 * Wraps one native trading-API client, identified by an integer handle, behind instance methods.
 * CreateTradeAPIUnit must run first, because every other call passes EsDllHandle, which stays 0
 * until then. SetAPINotify registers the static handlers from EsTradeAPIOnUnit. SetUserInfo and
 * StartUser forward their structs to the native client. FreeEsTradeAPIUnit passes the handle back
 * to the library's release function.
 */
using System.Runtime.InteropServices;

namespace BelbeTra
{
    public class EsTradeAPIUnit
    {
        /// <summary>
        /// Native client handle stored as an int. It is 0 from construction until
        /// CreateTradeAPIUnit assigns it.
        /// </summary>
        int EsDllHandle;
        [DllImport("EsCppTradeAPI.dll", EntryPoint = "CreateTradeAPIClient", CallingConvention = CallingConvention.StdCall)]
        static private extern int CreateTradeAPIClient();

        [DllImport("EsCppTradeAPI.dll", EntryPoint = "FreeTradeAPIClient", CallingConvention = CallingConvention.StdCall)]
        static private extern void FreeTradeAPIClient(int Handle);

        [DllImport("EsCppTradeAPI.dll", EntryPoint = "SetUserInfo", CallingConvention = CallingConvention.StdCall)]
        static private extern int SetUserInfo(int Handle, ref TapAPITradeUserInfo pUserInfo);

        /// <summary>
        /// The string is marshalled with the default Ansi setting, and the auth struct is passed by
        /// reference, so its layout must match exactly.
        /// </summary>
        [DllImport("EsCppTradeAPI.dll", EntryPoint = "StartUser", CallingConvention = CallingConvention.StdCall)]
        static private extern int StartUser(int Handle, string UserNo, ref TapAPITradeLoginAuth pLoginAuth);
        //设置回调函数
        [DllImport("EsCppTradeAPI.dll", EntryPoint = "SetLoginNotify", CallingConvention = CallingConvention.StdCall)]
        static private extern void SetLoginNotify(int Handle, TEsLoginNotify TemNotify);
        [DllImport("EsCppTradeAPI.dll", EntryPoint = "SetConnectNotify", CallingConvention = CallingConvention.StdCall)]
        static private extern void SetConnectNotify(int Handle, TEsConnectNotify TemNotify);
        [DllImport("EsCppTradeAPI.dll", EntryPoint = "SetAPIReadyNotify", CallingConvention = CallingConvention.StdCall)]
        static private extern void SetAPIReadyNotify(int Handle, TEsAPIReadyNotify TemNotify);
        [DllImport("EsCppTradeAPI.dll", EntryPoint = "SetDisconnectNotify", CallingConvention = CallingConvention.StdCall)]
        static private extern void SetDisconnectNotify(int Handle, TEsDisconnectNotify TemNotify);

        /// <summary>
        /// A static slot that holds one instance for shared use. It is not assigned anywhere in
        /// this class.
        /// </summary>
        public static EsTradeAPIUnit EsCurrSocket{get; set;}

        public EsTradeAPIUnit()
        {
            EsDllHandle = 0;
        }
        //创建交易API实例
        public void CreateTradeAPIUnit()
        {
            EsDllHandle = CreateTradeAPIClient();
        }
        //释放交易API实例（建议在程序退出前执行）
        public void  FreeEsTradeAPIUnit()
        {
            // The handle is not cleared afterwards, so EsDllHandle keeps the released value.
            FreeTradeAPIClient(EsDllHandle);
        }
        //设置用户信息
        public int SetUserInfo(ref TapAPITradeUserInfo pUserInfo)
        {
            // Resolves to the private extern overload by its extra handle argument, and returns
            // the native result code unchanged.
            return SetUserInfo(EsDllHandle, ref pUserInfo);
        }
        //开始连接交易服务器
        public int StartUser(string UserNo, ref TapAPITradeLoginAuth pLoginAuth)
        {
            return StartUser(EsDllHandle, UserNo, ref pLoginAuth);
        }
        //设置API回调函数
        public void SetAPINotify()
        {
            // Passes the static delegate instances rather than new ones, so the references the
            // native side keeps calling stay alive.
            SetLoginNotify(EsDllHandle, EsTradeAPIOnUnit.EsLoginNotify);
            SetConnectNotify(EsDllHandle, EsTradeAPIOnUnit.EsConnectNotify);
            SetAPIReadyNotify(EsDllHandle, EsTradeAPIOnUnit.EsAPIReadyNotify);
            SetDisconnectNotify(EsDllHandle, EsTradeAPIOnUnit.EsDisconnectNotify);
        }
    }
}
