/*
 * Runs one login session from the command line. It creates the shared unit, hooks up the
 * notifications and sets the user information, then starts the user. It waits for the static flags
 * of EsTradeAPIOnUnit to report ready or disconnect, prints them with the collected data, and
 * frees the unit.
 */
using System;
using System.Threading;

namespace BelbeTra.Example
{
    //示例：创建实例，设置回调、用户信息，登录，然后释放
    class Program
    {
        static int Main(string[] args)
        {
            // The program needs the user number, password and IP in that order, and exit code 2
            // marks wrong usage.
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- USERNO PASSWORD IP");
                return 2;
            }
            EsTradeAPIUnit.EsCurrSocket = new EsTradeAPIUnit();
            EsTradeAPIUnit.EsCurrSocket.CreateTradeAPIUnit();
            EsTradeAPIUnit.EsCurrSocket.SetAPINotify();
            TapAPITradeUserInfo userInfo = new TapAPITradeUserInfo { UserNo = args[0], LoginIP = args[2] };
            Console.WriteLine("SetUserInfo: " + EsTradeAPIUnit.EsCurrSocket.SetUserInfo(ref userInfo));
            TapAPITradeLoginAuth loginAuth = new TapAPITradeLoginAuth { UserNo = args[0], Password = args[1] };
            Console.WriteLine("StartUser: " + EsTradeAPIUnit.EsCurrSocket.StartUser(args[0], ref loginAuth));
            // The result of SpinUntil is not checked, so after ten seconds without either flag the
            // lines below print the flags as they stand.
            SpinWait.SpinUntil(() => EsTradeAPIOnUnit.IsReady || EsTradeAPIOnUnit.IsDisConnect, TimeSpan.FromSeconds(10));
            Console.WriteLine("IsConnect: " + EsTradeAPIOnUnit.IsConnect + ", IsLogin: " + EsTradeAPIOnUnit.IsLogin
                + ", LoginErr: " + EsTradeAPIOnUnit.LoginErr + ", IsReady: " + EsTradeAPIOnUnit.IsReady);
            TapEsDataCollectInfo info = EsTradeAPIOnUnit.DataInfo;
            Console.WriteLine("DateTime: " + info.DateTime + ", IP1: " + info.IP1
                + ", ComputerName: " + info.ComputerName + ", OsVersion: " + info.OsVersion);
            EsTradeAPIUnit.EsCurrSocket.FreeEsTradeAPIUnit();
            Console.WriteLine("IsDisConnect: " + EsTradeAPIOnUnit.IsDisConnect + ", DisConnectErr: " + EsTradeAPIOnUnit.DisConnectErr);
            return 0;
        }
    }
}
