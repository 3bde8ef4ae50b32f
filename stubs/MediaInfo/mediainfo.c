/* Stand-in for MediaInfo.dll, MediaArea's native media-file reader, whose C API (MediaInfo_New, _Open, _Get,
   _Close, _Delete, wide-char strings) 010's Torvoto.Obdetor.Commons.Media.MediaInfo wraps for the media player's
   imported files (018 MediaPlayerCommonInfo.AddMediaFile). No registry serves the library: this stand-in opens
   no media; every handle is valid, Open reports that nothing could be read and every field is an empty string.
   Mono's dllmap in FenviDor.dll.config points MediaInfo.dll here. */
#include <stdint.h>
#include <stdlib.h>
#include <stddef.h>

/* an empty string for a reader of 2- or 4-byte characters alike */
static const uint32_t empty_text[2] = { 0, 0 };

void *MediaInfo_New(void) { return calloc(1, 1); }
void MediaInfo_Delete(void *handle) { free(handle); }
size_t MediaInfo_Open(void *handle, const void *fileName) { (void)handle; (void)fileName; return 0; }
void MediaInfo_Close(void *handle) { (void)handle; }
const void *MediaInfo_Get(void *handle, size_t streamKind, size_t streamNumber, const void *parameter,
                          size_t kindOfInfo, size_t kindOfSearch)
{
    (void)handle; (void)streamKind; (void)streamNumber; (void)parameter; (void)kindOfInfo; (void)kindOfSearch;
    return empty_text;
}
