/*
 * Stand-in for the two kernel32.dll calls that DriverChecker makes (LoadLibrary and FreeLibrary),
 * for running the program under Mono, where kernel32.dll does not exist. App.config's dllmap sends
 * kernel32.dll here as libkernel32.so.
 * LoadLibrary gives a handle when the file opens and is a loadable image (a PE file, starting
 * with "MZ"); otherwise NULL with errno set, which Marshal.GetLastWin32Error then reads.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct { char path[4096]; } module_t;

/* The path comes as UTF-16 (CharSet.Unicode); it is turned into UTF-8 for fopen. */
static int utf16_to_utf8(const uint16_t *in, char *out, size_t cap)
{
    size_t n = 0;
    for (; *in; in++) {
        uint32_t c = *in;
        if (c >= 0xD800 && c <= 0xDBFF && in[1] >= 0xDC00 && in[1] <= 0xDFFF) {
            c = 0x10000 + ((c - 0xD800) << 10) + (in[1] - 0xDC00);
            in++;
        }
        char buf[4]; size_t len;
        if (c < 0x80) { buf[0] = (char)c; len = 1; }
        else if (c < 0x800) { buf[0] = (char)(0xC0 | c >> 6); buf[1] = (char)(0x80 | (c & 0x3F)); len = 2; }
        else if (c < 0x10000) { buf[0] = (char)(0xE0 | c >> 12); buf[1] = (char)(0x80 | (c >> 6 & 0x3F)); buf[2] = (char)(0x80 | (c & 0x3F)); len = 3; }
        else { buf[0] = (char)(0xF0 | c >> 18); buf[1] = (char)(0x80 | (c >> 12 & 0x3F)); buf[2] = (char)(0x80 | (c >> 6 & 0x3F)); buf[3] = (char)(0x80 | (c & 0x3F)); len = 4; }
        if (n + len >= cap) return -1;
        memcpy(out + n, buf, len);
        n += len;
    }
    out[n] = 0;
    return 0;
}

void *LoadLibraryW(const uint16_t *lpFileName)
{
    module_t *m = malloc(sizeof *m);
    if (!m) { errno = ENOMEM; return NULL; }
    if (!lpFileName || utf16_to_utf8(lpFileName, m->path, sizeof m->path) != 0) {
        free(m); errno = ENAMETOOLONG; return NULL;
    }
    FILE *f = fopen(m->path, "rb");
    if (!f) { int e = errno; free(m); errno = e; return NULL; }
    char sig[2] = {0, 0};
    size_t got = fread(sig, 1, 2, f);
    fclose(f);
    if (got != 2 || sig[0] != 'M' || sig[1] != 'Z') { free(m); errno = ENOEXEC; return NULL; }
    return m;
}

void *LoadLibrary(const uint16_t *lpFileName) { return LoadLibraryW(lpFileName); }

int FreeLibrary(void *hModule)
{
    if (!hModule) { errno = EINVAL; return 0; }
    free(hModule);
    return 1;
}
