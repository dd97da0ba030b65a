/* Stands in for KB4CoreRsrc.dll, the SecondChance driver's engine (Windows), as a Linux library for Mono.
   Suspended processes are reported through a spool folder ($SC_ENGINE_SPOOL, default /tmp/sc-engine-spool):
   outlook/ feeds WaitForSecChanceOutlookSuspEvent + GetEntriesFromSecondChanceSuspendListMap, ie/ feeds
   WaitAndGetResultsForIEChildProcSuspMap. One text file per stopped process (names starting with '.' are
   skipped: write .x then rename), key=value lines: pid ppid name parent user outlookpid param type time.
   Missing name/ppid/parent/user come from /proc, time from the file's mtime (as a FILETIME). */
#include <dirent.h>
#include <dlfcn.h>
#include <limits.h>
#include <pthread.h>
#include <pwd.h>
#include <signal.h>
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

typedef uint16_t u16;
typedef struct
{
    u16 LoggedInUserName[260];
    int32_t OutlookProcessID;
    u16 ProcessName[260], ParentProcessName[260], SuspendParameter[8400];
    int32_t ProcesID, ParentProcID, EnumNotUsedAtTheMoment, ProcessType;
    uint64_t TimeStamp;
} Entry;
_Static_assert(offsetof(Entry, ProcesID) == 18364 && offsetof(Entry, TimeStamp) == 18384 && sizeof(Entry) == 18392, "layout");

static const struct { const char *k; size_t off; int cap; } keys[] =
{
    { "user", offsetof(Entry, LoggedInUserName), 260 }, { "name", offsetof(Entry, ProcessName), 260 },
    { "parent", offsetof(Entry, ParentProcessName), 260 }, { "param", offsetof(Entry, SuspendParameter), 8400 },
    { "pid", offsetof(Entry, ProcesID), 0 }, { "ppid", offsetof(Entry, ParentProcID), 0 },
    { "outlookpid", offsetof(Entry, OutlookProcessID), 0 }, { "type", offsetof(Entry, ProcessType), 0 },
    { "time", offsetof(Entry, TimeStamp), -1 },
};
static pthread_mutex_t mu = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t cv = PTHREAD_COND_INITIALIZER;
static int signaled, activated, engaged;
static unsigned gen;

/* Mono marshals the callers' [Out] entry arrays (1000 x 18 KB) on the calling thread's stack, and its threads
   get 2 MB: loaded into Mono (SCWrapper.Initialize, before the events threads start), give new threads 32 MB. */
__attribute__((constructor)) static void room(void)
{
    void (*set)(uint32_t) = (void (*)(uint32_t))dlsym(RTLD_DEFAULT, "mono_threads_set_default_stacksize");
    if (set)
        set(32 << 20);
}

static char *spool(const char *sub, char *buf)
{
    const char *d = getenv("SC_ENGINE_SPOOL");
    snprintf(buf, PATH_MAX, "%s/%s", d && *d ? d : "/tmp/sc-engine-spool", sub);
    return buf;
}

/* UTF-8 to UTF-16, cut to cap-1 units and terminated. */
static void put(u16 *dst, int cap, const char *s)
{
    const unsigned char *p = (const unsigned char *)s;
    int n = 0;
    while (*p && n < cap - 1)
    {
        uint32_t c = *p++;
        int k = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        c &= k ? 0x3F >> k : 0x7F;
        while (k-- && (*p & 0xC0) == 0x80)
            c = c << 6 | (*p++ & 0x3F);
        if (c > 0xFFFF)
        {
            if (n + 2 >= cap)
                break;
            c -= 0x10000;
            dst[n++] = 0xD800 | c >> 10;
            c = 0xDC00 | (c & 0x3FF);
        }
        dst[n++] = c;
    }
    dst[n] = 0;
}

static void comm(int pid, u16 *dst)
{
    char p[64], b[64] = "";
    snprintf(p, sizeof p, "/proc/%d/comm", pid);
    FILE *f = fopen(p, "r");
    if (f)
    {
        if (fgets(b, sizeof b, f))
            b[strcspn(b, "\n")] = 0;
        fclose(f);
    }
    put(dst, 260, b);
}

static void defaults(Entry *e)
{
    char p[64], b[512];
    struct stat st;
    struct passwd pw, *r;
    FILE *f;
    if (!e->ProcessName[0])
        comm(e->ProcesID, e->ProcessName);
    snprintf(p, sizeof p, "/proc/%d/stat", e->ProcesID);
    if (!e->ParentProcID && (f = fopen(p, "r")))
    {
        if (fgets(b, sizeof b, f) && strrchr(b, ')'))
            sscanf(strrchr(b, ')') + 1, " %*c %d", &e->ParentProcID);
        fclose(f);
    }
    if (!e->ParentProcessName[0] && e->ParentProcID > 0)
        comm(e->ParentProcID, e->ParentProcessName);
    snprintf(p, sizeof p, "/proc/%d", e->ProcesID);
    if (!e->LoggedInUserName[0] && !stat(p, &st) && !getpwuid_r(st.st_uid, &pw, b, sizeof b, &r) && r)
        put(e->LoggedInUserName, 260, pw.pw_name);
}

static int load(const char *path, Entry *e)
{
    FILE *f = fopen(path, "r");
    char *line = NULL;
    size_t cap = 0;
    ssize_t len;
    struct stat st;
    if (!f)
        return 0;
    memset(e, 0, sizeof *e);
    if (!fstat(fileno(f), &st))
        e->TimeStamp = ((uint64_t)st.st_mtime + 11644473600ULL) * 10000000ULL;
    while ((len = getline(&line, &cap, f)) > 0)
    {
        line[strcspn(line, "\r\n")] = 0;
        char *v = strchr(line, '=');
        if (!v)
            continue;
        *v++ = 0;
        for (size_t i = 0; i < sizeof keys / sizeof *keys; i++)
        {
            if (strcmp(line, keys[i].k))
                continue;
            char *at = (char *)e + keys[i].off;
            if (keys[i].cap > 0)
                put((u16 *)at, keys[i].cap, v);
            else if (keys[i].cap == 0)
                *(int32_t *)at = atoi(v);
            else
                *(uint64_t *)at = strtoull(v, NULL, 10);
        }
    }
    free(line);
    fclose(f);
    if (e->ProcesID > 0)
        defaults(e);
    return 1;
}

static int visible(const struct dirent *d)
{
    return d->d_name[0] != '.' && d->d_type != DT_DIR;
}

/* Hands over up to max entries of a spool list (all of them when out is NULL: a count), deleting them if flush. */
static int take(const char *sub, Entry *out, int max, int flush)
{
    char dir[PATH_MAX], p[PATH_MAX + 256];
    struct dirent **l;
    int n = scandir(spool(sub, dir), &l, visible, alphasort), got = 0;
    for (int i = 0; i < n; i++)
    {
        snprintf(p, sizeof p, "%s/%s", dir, l[i]->d_name);
        if (!out)
            got++;
        else if (got < max)
        {
            got += load(p, &out[got]);
            if (flush)
                unlink(p);
        }
        free(l[i]);
    }
    if (n >= 0)
        free(l);
    return got;
}

/* 0 when an entry is waiting in sub (or the event is set / a Set happened), -1 after secs. */
static int waitfor(const char *sub, int secs, int outlook)
{
    struct timespec end, t;
    int r = -1;
    clock_gettime(CLOCK_REALTIME, &end);
    end.tv_sec += secs;
    pthread_mutex_lock(&mu);
    unsigned g = gen;
    for (;;)
    {
        if ((outlook ? signaled : gen != g) || (activated && engaged && take(sub, NULL, 0, 0) > 0))
        {
            r = 0;
            break;
        }
        clock_gettime(CLOCK_REALTIME, &t);
        if (t.tv_sec > end.tv_sec || (t.tv_sec == end.tv_sec && t.tv_nsec >= end.tv_nsec))
            break;
        t.tv_nsec += 200000000;
        if (t.tv_nsec >= 1000000000)
        {
            t.tv_sec++;
            t.tv_nsec -= 1000000000;
        }
        pthread_cond_timedwait(&cv, &mu, &t);
    }
    pthread_mutex_unlock(&mu);
    return r;
}

int PrepareSecondChanceMonitor(const u16 *installDir)
{
    char d[PATH_MAX];
    mkdir(spool("", d), 0777);
    mkdir(spool("outlook", d), 0777);
    mkdir(spool("ie", d), 0777);
    return installDir && !access(d, W_OK) && !access(spool("outlook", d), W_OK);
}

int StartThreadMonitorNewProcesses(void)
{
    return 1;
}

int ActivateSecondChanceDriver(int isEnable)
{
    activated = isEnable;
    return 1;
}

int EngageMonitoringThread(int isEnable)
{
    engaged = isEnable;
    return 1;
}

int CloseSecondChanceEngine(void)
{
    activated = engaged = 0;
    return 1;
}

int SetSecChanceOutlookSuspEvent(void)
{
    pthread_mutex_lock(&mu);
    signaled = 1;
    gen++;
    pthread_cond_broadcast(&cv);
    pthread_mutex_unlock(&mu);
    return 1;
}

int ResetSecChanceOutlookSuspEvent(void)
{
    pthread_mutex_lock(&mu);
    signaled = 0;
    pthread_mutex_unlock(&mu);
    return 1;
}

int WaitForSecChanceOutlookSuspEvent(int isReset)
{
    int r = waitfor("outlook", 60, 1);
    if (isReset)
        ResetSecChanceOutlookSuspEvent();
    return r;
}

int GetEntriesFromSecondChanceSuspendListMap(Entry *out, int maxCount, int isFlush)
{
    return activated && engaged ? take("outlook", out, maxCount, isFlush) : 0;
}

int WaitAndGetResultsForIEChildProcSuspMap(Entry *out, int maxCount)
{
    waitfor("ie", 10, 0);
    return activated && engaged ? take("ie", out, maxCount, 1) : 0;
}

int ResumeSuspendedProcess(Entry *e)
{
    return e && e->ProcesID > 0 && !kill(e->ProcesID, SIGCONT);
}

int TerminateSuspendedProcess(Entry *e)
{
    return e && e->ProcesID > 0 && !kill(e->ProcesID, SIGKILL);
}
