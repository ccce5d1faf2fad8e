/*
 * Stand-in for the modem lines of a serial port (RTS, DTR, CTS...), for the tests only.
 * A pseudo-terminal has no modem lines: its ioctl fails with ENOTTY, and Mono's
 * SerialPort.Open then fails ("Inappropriate ioctl for device"). Loaded with
 * LD_PRELOAD, this library answers TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC with success
 * where the real ioctl fails with ENOTTY, and passes every other call through.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        errno = 0;
        return 0;
    }
    return result;
}
