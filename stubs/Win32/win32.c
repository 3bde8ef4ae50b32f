/* Stand-in for the few Windows API functions (kernel32, user32, iphlpapi) that the standalone programs
   call and Mono on Linux lacks; each program's .exe.config maps the Windows DLL names here (dllmap). */
#include <arpa/inet.h>
#include <errno.h>
#include <net/if.h>
#include <linux/netlink.h>
#include <linux/rtnetlink.h>
#include <stdint.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

/* kernel32!GetConsoleWindow: a Linux terminal has no window handle. */
void *GetConsoleWindow(void) { return 0; }

/* user32!ShowWindow: there is no window to show or hide; returns "was not visible". */
int ShowWindow(void *hwnd, int cmd) { (void)hwnd; (void)cmd; return 0; }

/* kernel32!SetErrorMode: Linux shows no error boxes; returns the previous mode. */
static unsigned int error_mode;
unsigned int SetErrorMode(unsigned int mode) { unsigned int old = error_mode; error_mode = mode; return old; }

/* iphlpapi!AddIPAddress: adds the IPv4 address (network byte order) with its mask to the interface with
   that index through rtnetlink. Returns a Win32 status: 0, or ERROR_DEV_NOT_EXIST (55), ERROR_ACCESS_DENIED (5),
   ERROR_OBJECT_ALREADY_EXISTS (5010), ERROR_INVALID_PARAMETER (87), ERROR_GEN_FAILURE (31). */
unsigned int AddIPAddress(uint32_t address, uint32_t mask, int ifIndex, unsigned long *context, unsigned long *instance)
{
    char name[IF_NAMESIZE];
    struct { struct nlmsghdr h; struct ifaddrmsg a; char attrs[64]; } req;
    struct rtattr *rta;
    struct sockaddr_nl kernel = { .nl_family = AF_NETLINK };
    char reply[512];
    int prefix = 0, fd, n;
    uint32_t m = ntohl(mask);

    if (ifIndex <= 0 || !if_indextoname((unsigned int)ifIndex, name)) return 55;
    while (m & 0x80000000u) { prefix++; m <<= 1; }
    if (m) return 87;
    memset(&req, 0, sizeof req);
    req.h.nlmsg_len = NLMSG_LENGTH(sizeof req.a);
    req.h.nlmsg_type = RTM_NEWADDR;
    req.h.nlmsg_flags = NLM_F_REQUEST | NLM_F_ACK | NLM_F_CREATE | NLM_F_EXCL;
    req.a.ifa_family = AF_INET;
    req.a.ifa_prefixlen = (unsigned char)prefix;
    req.a.ifa_index = (unsigned int)ifIndex;
    for (int type = IFA_LOCAL; type >= IFA_ADDRESS; type--) {
        rta = (struct rtattr *)((char *)&req + NLMSG_ALIGN(req.h.nlmsg_len));
        rta->rta_type = (unsigned short)type;
        rta->rta_len = RTA_LENGTH(4);
        memcpy(RTA_DATA(rta), &address, 4);
        req.h.nlmsg_len = NLMSG_ALIGN(req.h.nlmsg_len) + RTA_ALIGN(rta->rta_len);
    }
    if ((fd = socket(AF_NETLINK, SOCK_RAW, NETLINK_ROUTE)) < 0) return 31;
    n = sendto(fd, &req, req.h.nlmsg_len, 0, (struct sockaddr *)&kernel, sizeof kernel) < 0 ? -1 : (int)recv(fd, reply, sizeof reply, 0);
    close(fd);
    if (n < (int)NLMSG_LENGTH(sizeof(struct nlmsgerr))) return 31;
    int err = -((struct nlmsgerr *)NLMSG_DATA((struct nlmsghdr *)reply))->error;
    if (context) *context = (unsigned long)ifIndex;
    if (instance) *instance = address;
    return err == 0 ? 0 : err == EPERM || err == EACCES ? 5 : err == EEXIST ? 5010 : err == EINVAL ? 87 : 31;
}
