/*
 * ptyshim: stand-in for the modem-control lines of a real serial port, for pseudo-terminals.
 *
 * What it replaces: the RS-232 modem lines (RTS, DTR, CTS, DSR, CD, RI) of the board's USB
 * serial ports. The program talks to the board stand-in (stubs/board) over socat
 * pseudo-terminals, and a pseudo-terminal has no modem lines: the kernel answers the ioctls
 * TIOCMGET / TIOCMSET / TIOCMBIS / TIOCMBIC with ENOTTY ("Inappropriate ioctl for device"),
 * so Mono's SerialPort.Open() (which reads the lines with TIOCMGET while setting the port up)
 * throws, and RtsEnable / DtrEnable fail too.
 *
 * What it does: loaded with LD_PRELOAD, it wraps ioctl(). For those four requests it first asks
 * the real ioctl (found with dlsym(RTLD_NEXT)); only when that fails with ENOTTY or EINVAL on a
 * file descriptor that is a pseudo-terminal does it answer itself, from a per-descriptor word of
 * modem bits:
 *   - on first use the outputs DTR and RTS are raised (as a serial driver does on open) and the
 *     inputs CTS, DSR and CD read as asserted (a peer is connected); RI is never asserted;
 *   - TIOCMGET returns the word, TIOCMSET replaces it, TIOCMBIS sets bits, TIOCMBIC clears bits;
 *   - close() of the descriptor forgets its word, so a reused descriptor starts afresh.
 * Every other request, every other descriptor, and real serial ports go to the real ioctl
 * untouched. Nothing else is needed by Mono's serial code on a pty (checked: open, attribute
 * setting, RtsEnable/DtrEnable, Write, ReadLine, async BaseStream reads, Discard*Buffer, Close).
 *
 * Set PTYSHIM_DEBUG=1 in the environment to get one stderr line per answered request.
 *
 * Build: gcc -shared -fPIC -o <out>/libptyshim.so stubs/ptyshim/ptyshim.c -ldl
 * Use:   LD_PRELOAD=<out>/libptyshim.so mono Program.exe
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>
#include <termios.h>
#include <unistd.h>

#define SHIM_MAX_FD 4096
#define SHIM_KNOWN 0x80000000u /* marks a descriptor whose word is in use */
#define SHIM_INITIAL (TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CAR)

typedef int (*ioctl_fn)(int, unsigned long, ...);
typedef int (*close_fn)(int);

static unsigned int shim_bits[SHIM_MAX_FD]; /* accessed with __atomic builtins */

static ioctl_fn real_ioctl_fn(void)
{
    static ioctl_fn fn;
    if (!fn)
        fn = (ioctl_fn)dlsym(RTLD_NEXT, "ioctl");
    return fn;
}

static close_fn real_close_fn(void)
{
    static close_fn fn;
    if (!fn)
        fn = (close_fn)dlsym(RTLD_NEXT, "close");
    return fn;
}

static int shim_debug(void)
{
    static int level = -1;
    if (level < 0) {
        const char *s = getenv("PTYSHIM_DEBUG");
        level = (s && *s && *s != '0') ? 1 : 0;
    }
    return level;
}

/* A pseudo-terminal: a terminal whose character device is a Unix98 pty slave (majors 136-143),
 * the pty multiplexer side (major 5 minor 2, or majors 128-135), or a legacy BSD pty (2, 3). */
static int is_pty(int fd)
{
    struct stat st;
    struct termios t;
    unsigned int maj;

    if (fstat(fd, &st) != 0 || !S_ISCHR(st.st_mode))
        return 0;
    if (tcgetattr(fd, &t) != 0)
        return 0;
    maj = major(st.st_rdev);
    return (maj >= 136 && maj <= 143) || (maj >= 128 && maj <= 135) || maj == 2 || maj == 3 ||
           (maj == 5 && minor(st.st_rdev) == 2);
}

static int is_modem_request(unsigned long request)
{
    return request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC;
}

static int answer(int fd, unsigned long request, int *arg)
{
    unsigned int *slot = (fd >= 0 && fd < SHIM_MAX_FD) ? &shim_bits[fd] : NULL;
    unsigned int old, val;
    const char *name;

    if (!arg) {
        errno = EFAULT;
        return -1;
    }
    old = slot ? __atomic_load_n(slot, __ATOMIC_SEQ_CST) : 0;
    if (!(old & SHIM_KNOWN))
        old = SHIM_KNOWN | SHIM_INITIAL;
    val = old;
    switch (request) {
    case TIOCMGET: name = "TIOCMGET"; break;
    case TIOCMSET: name = "TIOCMSET"; val = SHIM_KNOWN | (unsigned int)*arg; break;
    case TIOCMBIS: name = "TIOCMBIS"; val = old | (unsigned int)*arg; break;
    default:       name = "TIOCMBIC"; val = (old & ~(unsigned int)*arg) | SHIM_KNOWN; break;
    }
    if (slot)
        __atomic_store_n(slot, val, __ATOMIC_SEQ_CST);
    if (request == TIOCMGET)
        *arg = (int)(val & ~SHIM_KNOWN);
    if (shim_debug())
        fprintf(stderr, "ptyshim: fd %d %s arg 0x%x -> lines 0x%x\n", fd, name,
                (unsigned int)*arg, val & ~SHIM_KNOWN);
    return 0;
}

int ioctl(int fd, unsigned long request, ...)
{
    va_list ap;
    void *arg;
    int rc, saved;
    ioctl_fn real = real_ioctl_fn();

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);

    if (!real) {
        errno = ENOSYS;
        return -1;
    }
    rc = real(fd, request, arg);
    if (rc == 0 || !is_modem_request(request))
        return rc;
    saved = errno;
    if ((saved == ENOTTY || saved == EINVAL) && is_pty(fd))
        return answer(fd, request, (int *)arg);
    errno = saved;
    return rc;
}

int close(int fd)
{
    close_fn real = real_close_fn();
    if (fd >= 0 && fd < SHIM_MAX_FD)
        __atomic_store_n(&shim_bits[fd], 0u, __ATOMIC_SEQ_CST);
    if (!real) {
        errno = ENOSYS;
        return -1;
    }
    return real(fd);
}
