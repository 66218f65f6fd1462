/* Stand-in for kernel32's SetLocalTime (Windows only): the clock belongs to the host, so this never
   changes it. It writes the time it was asked to set to standard error and returns nonzero. */
#include <stdio.h>

typedef struct { short wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds; } SYSTEMTIME;

int SetLocalTime(const SYSTEMTIME *t)
{
    fprintf(stderr, "SetLocalTime stand-in, clock left as it is: %04d-%02d-%02d %02d:%02d:%02d\n",
            t->wYear, t->wMonth, t->wDay, t->wHour, t->wMinute, t->wSecond);
    return 1;
}
