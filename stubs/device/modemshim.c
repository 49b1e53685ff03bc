/* Stand-in (test environment only): LD_PRELOAD shim that replaces the modem-control lines
 * (DTR, RTS, CTS, DSR, CD) of a real USB serial port when the port is a pseudo-terminal.
 * Mono's System.IO.Ports.SerialPort sets DTR/RTS on Open with TIOCMGET + TIOCMSET (and
 * TIOCMBIS/TIOCMBIC/TIOCMGET elsewhere); a pty refuses these with ENOTTY and Open throws.
 * Every ioctl goes to the real one (dlsym RTLD_NEXT); only for those four requests an ENOTTY
 * failure becomes success, with the line state kept per file descriptor so TIOCMGET reads back
 * what was set (CTS, DSR and CD always reported on). Build: gcc -shared -fPIC -o libmodemshim.so
 * modemshim.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int lines[1024];

int ioctl(int fd, unsigned long req, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, req);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int rc = real(fd, req, arg);
    if (rc == -1 && errno == ENOTTY && fd >= 0 && fd < 1024 && arg &&
        (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC)) {
        int *v = (int *)arg;
        if (req == TIOCMGET) *v = lines[fd] | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
        else if (req == TIOCMSET) lines[fd] = *v;
        else if (req == TIOCMBIS) lines[fd] |= *v;
        else lines[fd] &= ~*v;
        errno = 0;
        return 0;
    }
    return rc;
}
