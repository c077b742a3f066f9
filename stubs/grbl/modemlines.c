/*
 * Part of the GRBL stand-in: preloaded into mono with LD_PRELOAD. Mono's SerialPort sets the DTR
 * and RTS lines with ioctls that a pseudo-terminal refuses ("Inappropriate ioctl for device").
 * Where the real call fails with ENOTTY, the four modem-line requests are answered from a kept
 * set of lines; every other call is passed on unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real)(int, unsigned long, ...);
	static int lines = TIOCM_CTS | TIOCM_DSR;
	va_list ap;
	void *arg;
	int result;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (!real)
		real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	result = real(fd, request, arg);
	if (result != -1 || errno != ENOTTY)
		return result;
	switch (request) {
	case TIOCMGET: *(int *)arg = lines; return 0;
	case TIOCMSET: lines = *(int *)arg; return 0;
	case TIOCMBIS: lines |= *(int *)arg; return 0;
	case TIOCMBIC: lines &= ~*(int *)arg; return 0;
	}
	return result;
}
