/*
 * Records each event from the native trading library into static fields that other code can poll.
 * Each of the four handlers only copies its arguments into these fields and raises a flag. The
 * handlers are held in static delegate fields, which keep them referenced after they are handed to
 * native code. None of the flags is ever reset here.
 */
namespace BelbeTra
{
    public class EsTradeAPIOnUnit
    {
        //以下为全局变量
        public static bool IsConnect = false;
        /// <summary>
        /// Marked volatile so that a reader on another thread sees the write made by the callback.
        /// </summary>
        public static volatile bool IsLogin = false;
        public static int LoginErr = 0;
        public static volatile bool IsDisConnect = false;
        public static int DisConnectErr = 0;
        public static bool IsReady = false;
        public static TapEsDataCollectInfo DataInfo = new TapEsDataCollectInfo();
        //以下为应答事件
        public static TEsLoginNotify EsLoginNotify = new TEsLoginNotify(OnRspLogin);
        public static void OnRspLogin(string UserNo,
                           int errorCode,
                           ref TapAPITradeLoginRspInfo loginRspInfo,
                           ref TapEsDataCollectInfo datacollInfo)
        {
            //登录成功,做相应处理
            LoginErr = errorCode;
            // LoginErr and DataInfo are written before IsLogin. A poller that sees IsLogin true
            // must still check LoginErr, because the flag is set even when errorCode is nonzero.
            DataInfo = datacollInfo;
            IsLogin = true;
        }
        public static TEsConnectNotify EsConnectNotify = new TEsConnectNotify(OnConnect);
        public static void OnConnect(string UserNo)
        {
            //连接成功
            IsConnect = true;
        }
        public static TEsAPIReadyNotify EsAPIReadyNotify = new TEsAPIReadyNotify(OnAPIReady);
        public static void OnAPIReady(string UserNo)
        {
            //业务准备完毕
            IsReady = true;
        }
        public static TEsDisconnectNotify EsDisconnectNotify = new TEsDisconnectNotify(OnDisconnect);
        public static void OnDisconnect(string UserNo,
                             int reasonCode)
        {
            //连接断开
            DisConnectErr = reasonCode;
            // The reason code is stored before the flag, so it is already set once IsDisConnect
            // reads true.
            IsDisConnect = true;
        }
    }
}
