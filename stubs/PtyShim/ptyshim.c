/*
 * Stand-in for the PBX's serial line: with socat's pty pair as the line, Mono's SerialPort.Open fails
 * because a pty refuses the modem-control ioctls that set DTR and RTS. Loaded with LD_PRELOAD, this shim
 * lets those ioctls succeed on a pseudo-terminal (keeping the modem bits it was given); every other call
 * goes to the real ioctl unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <stdio.h>
#include <string.h>
#include <sys/ioctl.h>
#include <unistd.h>

static int modem_bits = 0;

static int is_pty(int fd)
{
    char link[64], target[64];
    snprintf(link, sizeof link, "/proc/self/fd/%d", fd);
    ssize_t n = readlink(link, target, sizeof target - 1);
    if (n <= 0) return 0;
    target[n] = 0;
    return strncmp(target, "/dev/pts/", 9) == 0 || strcmp(target, "/dev/ptmx") == 0;
}

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == -1 && is_pty(fd)) {
        switch (request) {
        case TIOCMGET: *(int *)arg = modem_bits; return 0;
        case TIOCMSET: modem_bits = *(int *)arg; return 0;
        case TIOCMBIS: modem_bits |= *(int *)arg; return 0;
        case TIOCMBIC: modem_bits &= ~*(int *)arg; return 0;
        }
    }
    return result;
}
