/* Plain stand-in for pack.dll, the device-side packer that the build add-in (008) calls through P/Invoke as
   int Pack(string devfilename, byte[] key) (cdecl) to seal a project folder for the device. The device side is
   not rebuilt: it only records what it was asked, the line "pack <folder>" appended to $DEVICE_TOOLS_LOG
   (default: device-tools.log beside this library, as the device-tool stand-ins do), and answers 0 (success).
   The key is neither read nor recorded. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

int Pack(const char *devfilename, const unsigned char *key)
{
    char path[4096];
    const char *log = getenv("DEVICE_TOOLS_LOG");
    (void)key;
    if (log == NULL || *log == '\0') {
        Dl_info info;
        char self[4096];
        if (dladdr((void *)Pack, &info) == 0 || info.dli_fname == NULL)
            return 1;
        strncpy(self, info.dli_fname, sizeof self - 1);
        self[sizeof self - 1] = '\0';
        snprintf(path, sizeof path, "%s/device-tools.log", dirname(self));
        log = path;
    }
    FILE *f = fopen(log, "a");
    if (f == NULL)
        return 1;
    fprintf(f, "pack %s\n", devfilename != NULL ? devfilename : "");
    fclose(f);
    return 0;
}
