/*
 * Stand-in for the native trade API client library EsCppTradeAPI.dll, which these machines do
 * not have. It is not the vendor's library and talks to no trading server: it holds the eight
 * entry points that src/EsTradeAPIUnit.cs imports, written from that caller, and plays a
 * connection and login on a thread of its own, so that the library's jobs can run.
 * Built by stubs/EsCppTradeAPI.targets with gcc into the output folder as EsCppTradeAPI.dll.
 */
#include <pthread.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include <sys/utsname.h>

#define ERR_HANDLE (-1)  /* not a live client */
#define ERR_USERNO (-2)  /* empty user code */
#define ERR_LOGIN  (-3)  /* login refused: user code differs or empty password */
#define ERR_THREAD (-4)  /* no thread could be started */
#define MAX_CLIENTS 64

#pragma pack(push, 1)
/* Mirror the C# structs of src/EsTradeAPI.cs: a Char is one char, a string of SizeConst N is char[N]. */
typedef struct {
    char SysType;
    char DateTime[20];
    char IP1[40];
    char IP2[40];
    char Mac1[13];
    char Mac2[13];
    char ComputerName[10];
    char OsVersion[6];
    char Hdid[17];
    char CpuSerialId[17];
    char BiosSerialId[11];
    char SysDiskInfo[25];
} TapEsDataCollectInfo;

typedef struct {
    char UserNo[21];
    int UserType;
    char AuthCode[51];
    char AppID[31];
    char ISModifyPassword;
    char Password[21];
    char NewPassword[21];
    char ISDDA;
    char DDASerialNo[31];
    unsigned int NoticeIgnoreFlag;
    char LoginInfo[301];
} TapAPITradeLoginAuth;

typedef struct {
    int SystemType;
    char UserNo[21];
    char LoginIP[41];
    int LoginProt;
    int LoginType;
} TapAPITradeUserInfo;

typedef struct {
    char UserNo[21];
    int UserType;
    char UserName[21];
    char QuoteTempPassword[21];
    char ReservedInfo[51];
    char LastLoginIP[41];
    int LastLoginProt;
    char LastLoginTime[20];
    char LastLogoutTime[20];
    char TradeDate[11];
    char LastSettleTime[20];
    char StartTime[20];
    char InitTime[20];
    char AuthType;
    char AuthDate[20];
} TapAPITradeLoginRspInfo;
#pragma pack(pop)

typedef void (*TEsLoginNotify)(const char *UserNo, int errorCode, TapAPITradeLoginRspInfo *loginRspInfo, TapEsDataCollectInfo *datacollInfo);
typedef void (*TEsConnectNotify)(const char *UserNo);
typedef void (*TEsDisconnectNotify)(const char *UserNo, int errorCode);
typedef void (*TEsAPIReadyNotify)(const char *UserNo);

typedef struct {
    int used;
    int started;   /* a thread was started and not yet joined */
    int connected; /* connect was called and no disconnect since */
    pthread_t thread;
    char UserNo[21];
    TapAPITradeUserInfo userInfo;
    TapAPITradeLoginAuth loginAuth;
    TEsLoginNotify login;
    TEsConnectNotify connect;
    TEsDisconnectNotify disconnect;
    TEsAPIReadyNotify ready;
} Client;

static Client clients[MAX_CLIENTS];

/* The client for a handle, or NULL when the handle is not a live client; handles start at 1. */
static Client *client_of(int Handle)
{
    if (Handle < 1 || Handle > MAX_CLIENTS || !clients[Handle - 1].used)
        return NULL;
    return &clients[Handle - 1];
}

/* Copies text into a fixed field, cut to fit and always null terminated. */
static void copy_text(char *field, size_t size, const char *text)
{
    size_t n = strnlen(text, size - 1);
    memcpy(field, text, n);
    field[n] = '\0';
}

static void *run_user(void *arg)
{
    Client *c = arg;
    TapAPITradeLoginRspInfo rsp;
    TapEsDataCollectInfo collect;
    struct utsname uts;
    char host[256] = "";
    time_t now = time(NULL);
    struct tm local;
    int errorCode;

    if (c->connect)
        c->connect(c->UserNo);
    c->connected = 1;

    errorCode = (strcmp(c->loginAuth.UserNo, c->UserNo) == 0 && c->loginAuth.Password[0]) ? 0 : ERR_LOGIN;
    memset(&rsp, 0, sizeof rsp);
    copy_text(rsp.UserNo, sizeof rsp.UserNo, c->UserNo);
    rsp.UserType = c->loginAuth.UserType;
    memset(&collect, 0, sizeof collect);
    uname(&uts);
    gethostname(host, sizeof host - 1);
    collect.SysType = uts.sysname[0];
    localtime_r(&now, &local);
    strftime(collect.DateTime, sizeof collect.DateTime, "%Y-%m-%d %H:%M:%S", &local);
    strftime(rsp.TradeDate, sizeof rsp.TradeDate, "%Y-%m-%d", &local);
    copy_text(collect.IP1, sizeof collect.IP1, c->userInfo.LoginIP);
    copy_text(collect.ComputerName, sizeof collect.ComputerName, host);
    copy_text(collect.OsVersion, sizeof collect.OsVersion, uts.release);
    if (c->login)
        c->login(c->UserNo, errorCode, &rsp, &collect);

    if (errorCode == 0) {
        if (c->ready)
            c->ready(c->UserNo);
    } else {
        c->connected = 0;
        if (c->disconnect)
            c->disconnect(c->UserNo, errorCode);
    }
    return NULL;
}

static void join_user(Client *c)
{
    if (c->started)
        pthread_join(c->thread, NULL);
    c->started = 0;
}

int CreateTradeAPIClient(void)
{
    for (int i = 0; i < MAX_CLIENTS; i++) {
        if (!clients[i].used) {
            memset(&clients[i], 0, sizeof clients[i]);
            clients[i].used = 1;
            return i + 1;
        }
    }
    return 0;
}

void FreeTradeAPIClient(int Handle)
{
    Client *c = client_of(Handle);
    if (!c)
        return;
    join_user(c);
    if (c->connected && c->disconnect)
        c->disconnect(c->UserNo, 0);
    c->used = 0;
}

int SetUserInfo(int Handle, const TapAPITradeUserInfo *pUserInfo)
{
    Client *c = client_of(Handle);
    if (!c)
        return ERR_HANDLE;
    c->userInfo = *pUserInfo;
    return 0;
}

int StartUser(int Handle, const char *UserNo, const TapAPITradeLoginAuth *pLoginAuth)
{
    Client *c = client_of(Handle);
    if (!c)
        return ERR_HANDLE;
    if (!UserNo || !UserNo[0])
        return ERR_USERNO;
    join_user(c);
    copy_text(c->UserNo, sizeof c->UserNo, UserNo);
    c->loginAuth = *pLoginAuth;
    if (pthread_create(&c->thread, NULL, run_user, c) != 0)
        return ERR_THREAD;
    c->started = 1;
    return 0;
}

void SetLoginNotify(int Handle, TEsLoginNotify TemNotify)
{
    Client *c = client_of(Handle);
    if (c)
        c->login = TemNotify;
}

void SetConnectNotify(int Handle, TEsConnectNotify TemNotify)
{
    Client *c = client_of(Handle);
    if (c)
        c->connect = TemNotify;
}

void SetAPIReadyNotify(int Handle, TEsAPIReadyNotify TemNotify)
{
    Client *c = client_of(Handle);
    if (c)
        c->ready = TemNotify;
}

void SetDisconnectNotify(int Handle, TEsDisconnectNotify TemNotify)
{
    Client *c = client_of(Handle);
    if (c)
        c->disconnect = TemNotify;
}
