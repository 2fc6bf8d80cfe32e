/* STAND-IN shim (LD_PRELOAD), not the project's code: Debian's Mono 6.8 SerialPort.Open sets DTR and RTS
 * with TIOCMGET/TIOCMSET and gives up when they fail; on a pty they fail with ENOTTY, so it cannot open the
 * stand-in board's links. On a pty this answers the modem-line ioctls as lines that are all off (TIOCMGET
 * gives 0; TIOCMSET, TIOCMBIS, TIOCMBIC are accepted) and passes every other call on. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>

static int is_pty(int fd)
{
    struct stat st;
    if (fstat(fd, &st) != 0 || !S_ISCHR(st.st_mode))
        return 0;
    return major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143;   /* Unix98 pty slaves */
}

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    if ((request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC) && is_pty(fd)) {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return real_ioctl(fd, request, arg);
}
