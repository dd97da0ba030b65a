/* Stands in for kernel32.dll (LoadLibrary, GetLastError, GetVersionEx, GetSystemInfo) for Mono on Linux,
   reached through <dllmap dll="i:kernel32.dll" target="libk32stub.so" os="!windows"/> in the exe's config.
   Structs as SystemInfoHelper declares them; values from uname and sysconf. */
#include <dlfcn.h>
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/utsname.h>
#include <unistd.h>

typedef struct
{
    int32_t size, major, minor, build, platform;
    char csd[128];
} OSVersionInfo;

#pragma pack(push, 1)
typedef struct
{
    uint16_t arch, reserved;
    uint32_t page, minAddr, maxAddr, mask, cpus, type, granularity;
    uint16_t level, revision;
} SystemInfo;
#pragma pack(pop)
_Static_assert(sizeof(OSVersionInfo) == 148 && sizeof(SystemInfo) == 36, "layout");

static __thread uint32_t lastError;

uint32_t GetLastError(void)
{
    return lastError;
}

/* Mono passes the Ansi name as UTF-8; 126 is ERROR_MOD_NOT_FOUND. */
void *LoadLibraryA(const char *name)
{
    void *h = name ? dlopen(name, RTLD_NOW) : NULL;
    lastError = h ? 0 : 126;
    errno = lastError; /* Mono reads errno for SetLastError = true imports */
    return h;
}

void *LoadLibrary(const char *name)
{
    return LoadLibraryA(name);
}

/* 122 is ERROR_INSUFFICIENT_BUFFER; platform 2 is VER_PLATFORM_WIN32_NT. */
int GetVersionEx(OSVersionInfo *v)
{
    struct utsname u;
    if (!v || v->size < (int)sizeof *v || uname(&u))
    {
        lastError = 122;
        return 0;
    }
    v->major = v->minor = v->build = 0;
    sscanf(u.release, "%d.%d.%d", &v->major, &v->minor, &v->build);
    v->platform = 2;
    v->csd[0] = 0;
    return 1;
}

/* Architecture codes: 9 AMD64, 12 ARM64, 5 ARM, 0 x86; 8664 is PROCESSOR_AMD_X8664. */
void GetSystemInfo(SystemInfo *s)
{
    struct utsname u;
    long n = sysconf(_SC_NPROCESSORS_ONLN), pg = sysconf(_SC_PAGESIZE);
    uname(&u);
    memset(s, 0, sizeof *s);
    s->arch = !strcmp(u.machine, "x86_64") ? 9 : !strcmp(u.machine, "aarch64") ? 12 : !strncmp(u.machine, "arm", 3) ? 5 : 0;
    s->type = s->arch == 9 ? 8664 : 0;
    s->page = s->granularity = s->minAddr = pg;
    s->maxAddr = 0xFFFFFFFF;
    s->cpus = n;
    s->mask = n >= 32 ? 0xFFFFFFFF : (1u << n) - 1;
}
