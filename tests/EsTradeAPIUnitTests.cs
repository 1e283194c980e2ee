/*
 * Tests the login flow of EsTradeAPIUnit end to end: a helper builds a unit in the required order,
 * each test polls the static flags that the callbacks of EsTradeAPIOnUnit set, then checks them
 * and the collected data. One test wraps the login callback to see the raw reply, one checks that
 * a refused login ends in a disconnect with the same error, and one checks that calls before
 * CreateTradeAPIUnit return nonzero.
 */
using System;
using System.Net;
using System.Threading;
using Xunit;

namespace BelbeTra.Tests
{
    /// <summary>
    /// Runs the jobs of EsTradeAPIUnit against the stand-in in stubs/. The flags of EsTradeAPIOnUnit
    /// are static, so the tests stay in this one class, which xunit runs one test at a time.
    /// </summary>
    public class EsTradeAPIUnitTests
    {
        /// <summary>
        /// This is the upper bound for each SpinUntil, since the flags are set from callbacks after
        /// StartUser has already returned.
        /// </summary>
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

        /// <summary>
        /// xunit builds a new instance for each test, so this constructor puts every static flag
        /// back to its default before the next test reads it.
        /// </summary>
        public EsTradeAPIUnitTests()
        {
            EsTradeAPIOnUnit.IsConnect = false;
            EsTradeAPIOnUnit.IsLogin = false;
            EsTradeAPIOnUnit.LoginErr = 0;
            EsTradeAPIOnUnit.IsDisConnect = false;
            EsTradeAPIOnUnit.DisConnectErr = 0;
            EsTradeAPIOnUnit.IsReady = false;
            EsTradeAPIOnUnit.DataInfo = new TapEsDataCollectInfo();
        }

        /// <summary>
        /// Follows the same call order as the example program and hands back both result codes for
        /// asserting, while the caller frees the unit.
        /// </summary>
        static EsTradeAPIUnit StartUser(string UserNo, string Password, string LoginIP, out int setResult, out int startResult)
        {
            EsTradeAPIUnit unit = new EsTradeAPIUnit();
            unit.CreateTradeAPIUnit();
            unit.SetAPINotify();
            TapAPITradeUserInfo userInfo = new TapAPITradeUserInfo { UserNo = UserNo, LoginIP = LoginIP };
            setResult = unit.SetUserInfo(ref userInfo);
            TapAPITradeLoginAuth loginAuth = new TapAPITradeLoginAuth { UserNo = UserNo, UserType = 3, Password = Password };
            startResult = unit.StartUser(UserNo, ref loginAuth);
            return unit;
        }

        [Fact]
        public void AcceptedLoginConnectsLogsInIsReadyAndFreeDisconnects()
        {
            TapAPITradeLoginRspInfo rsp = new TapAPITradeLoginRspInfo();
            // Keeps the current handler so the wrapper can forward to it and the usual flags still
            // get set, and so it can be put back afterwards.
            TEsLoginNotify onRspLogin = EsTradeAPIOnUnit.EsLoginNotify;
            EsTradeAPIOnUnit.EsLoginNotify = (string UserNo, int errorCode, ref TapAPITradeLoginRspInfo loginRspInfo, ref TapEsDataCollectInfo datacollInfo) =>
            {
                rsp = loginRspInfo;
                onRspLogin(UserNo, errorCode, ref loginRspInfo, ref datacollInfo);
            };
            EsTradeAPIUnit unit = StartUser("U1001", "secret", "127.0.0.1", out int setResult, out int startResult);
            Assert.Equal(0, setResult);
            Assert.Equal(0, startResult);
            Assert.True(SpinWait.SpinUntil(() => EsTradeAPIOnUnit.IsReady, Wait));
            Assert.True(EsTradeAPIOnUnit.IsConnect);
            Assert.True(EsTradeAPIOnUnit.IsLogin);
            Assert.Equal(0, EsTradeAPIOnUnit.LoginErr);
            Assert.Equal("127.0.0.1", EsTradeAPIOnUnit.DataInfo.IP1);
            string host = Dns.GetHostName();
            // ComputerName holds at most nine characters of the host name, so a host named
            // workstation01 would be stored as workstati.
            Assert.Equal(host.Substring(0, Math.Min(host.Length, 9)), EsTradeAPIOnUnit.DataInfo.ComputerName);
            Assert.False(EsTradeAPIOnUnit.IsDisConnect);
            // The fields after UserType are read at their offsets only when its width matches the native one.
            Assert.Equal("U1001", rsp.UserNo);
            Assert.Equal(3, rsp.UserType);
            Assert.Equal(EsTradeAPIOnUnit.DataInfo.DateTime.Substring(0, 10), rsp.TradeDate);

            unit.FreeEsTradeAPIUnit();
            EsTradeAPIOnUnit.EsLoginNotify = onRspLogin;
            Assert.True(EsTradeAPIOnUnit.IsDisConnect);
            Assert.Equal(0, EsTradeAPIOnUnit.DisConnectErr);
        }

        [Fact]
        public void RefusedLoginIsNotReadyAndDisconnectsWithTheLoginError()
        {
            // An empty password is refused, yet StartUser still returns 0, because the refusal
            // only shows up later through the callbacks.
            EsTradeAPIUnit unit = StartUser("U1001", "", "127.0.0.1", out _, out int startResult);
            Assert.Equal(0, startResult);
            Assert.True(SpinWait.SpinUntil(() => EsTradeAPIOnUnit.IsDisConnect, Wait));
            // IsLogin means a login reply arrived, not that it succeeded, and the outcome is in
            // LoginErr.
            Assert.True(EsTradeAPIOnUnit.IsLogin);
            Assert.NotEqual(0, EsTradeAPIOnUnit.LoginErr);
            Assert.Equal(EsTradeAPIOnUnit.LoginErr, EsTradeAPIOnUnit.DisConnectErr);
            unit.FreeEsTradeAPIUnit();
            Assert.False(EsTradeAPIOnUnit.IsReady);
        }

        [Fact]
        public void CallsBeforeCreateTradeAPIUnitFail()
        {
            EsTradeAPIUnit unit = new EsTradeAPIUnit();
            TapAPITradeUserInfo userInfo = new TapAPITradeUserInfo { UserNo = "U1001", LoginIP = "127.0.0.1" };
            Assert.NotEqual(0, unit.SetUserInfo(ref userInfo));
            TapAPITradeLoginAuth loginAuth = new TapAPITradeLoginAuth { UserNo = "U1001", Password = "secret" };
            Assert.NotEqual(0, unit.StartUser("U1001", ref loginAuth));
        }
    }
}
