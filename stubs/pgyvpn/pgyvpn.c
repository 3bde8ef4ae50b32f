/* Stand-in for the VPN vendor's SDK library pgyvpn.dll (a sign-in service): keeps the configuration it is given,
   and answers a login with an account and password, once the app id and secret are set, through the callbacks
   registered for "login" and "connect". No tunnel is built. Mono's dllmap in EvleTia.exe.config points here. */
#include <stdio.h>
#include <string.h>

enum { EVENT_VPN_LOADING = 0, EVENT_CONNECT, EVENT_DISCONNECT, EVENT_LOGIN, EVENT_LOGOUT, EVENT_COUNT = 24 };
enum { CONFIG_COUNT = 18, CONFIG_APPID = 16, CONFIG_APPSECRET = 17 };
enum { LOGIN_TYPE_ACCOUNT = 3 };

typedef void (*callback)(void);
static callback callbacks[EVENT_COUNT];
static char config[CONFIG_COUNT][256];
static int config_int[CONFIG_COUNT];
static int connected;

static void fire(int event) { if (callbacks[event]) callbacks[event](); }

int PGY_SetConfig(int option, const char *value)
{
    if (option < 0 || option >= CONFIG_COUNT || !value) return 0;
    snprintf(config[option], sizeof config[option], "%s", value);
    return 1;
}

int PGY_SetConfigInt(int option, int value)
{
    if (option < 0 || option >= CONFIG_COUNT) return 0;
    config_int[option] = value;
    return 1;
}

int PGY_SetConfigBool(int option, int value) { return PGY_SetConfigInt(option, value != 0); }

void PGY_ShowConfig(void)
{
    for (int i = 0; i < CONFIG_COUNT; i++)
        if (config[i][0] || config_int[i]) printf("config %d: %s %d\n", i, i == CONFIG_APPSECRET ? "***" : config[i], config_int[i]);
}

void PGY_Register(int event, callback handler)
{
    if (event >= 0 && event < EVENT_COUNT) callbacks[event] = handler;
}

int PGY_Login(int type, const char *account, const char *password, const char *token, const char *deviceToken, const char *packageKey)
{
    (void)token; (void)deviceToken; (void)packageKey;
    if (type != LOGIN_TYPE_ACCOUNT || !config[CONFIG_APPID][0] || !config[CONFIG_APPSECRET][0]
        || !account || !*account || !password || !*password)
        return 0;
    fire(EVENT_LOGIN);
    connected = 1;
    fire(EVENT_CONNECT);
    return 1;
}

void PGY_Logout(void)
{
    if (connected) { connected = 0; fire(EVENT_DISCONNECT); }
    fire(EVENT_LOGOUT);
}
