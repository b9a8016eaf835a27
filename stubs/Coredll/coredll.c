/* Stands in for the Windows CE kernel's (Coredll) serial functions that 005_SerialDevice calls, done over this
   machine's serial devices with POSIX termios. Port "COMn:" opens the device named by the environment variable
   COREDLL_COMn (e.g. COREDLL_COM1=/dev/pts/3), else /dev/ttyS<n-1>. A handle is the file descriptor. */
#include <errno.h>
#include <fcntl.h>
#include <poll.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <time.h>
#include <unistd.h>

#define MAXDWORD 0xFFFFFFFFu
#define MAXFD 1024

typedef struct {
	unsigned int DCBlength, BaudRate, Bits;
	unsigned short wReserved, XonLim, XoffLim;
	unsigned char ByteSize, Parity, StopBits;
	char XonChar, XoffChar, ErrorChar, EofChar, EvtChar;
	unsigned short wReserved1;
} DCB;

typedef struct {
	unsigned int ReadIntervalTimeout, ReadTotalTimeoutMultiplier, ReadTotalTimeoutConstant,
		WriteTotalTimeoutMultiplier, WriteTotalTimeoutConstant;
} COMMTIMEOUTS;

typedef struct {
	unsigned int fBitFields, cbInQue, cbOutQue;
} COMSTAT;

static COMMTIMEOUTS timeouts[MAXFD];

static const struct { unsigned int rate; speed_t code; } speeds[] = {
	{110, B110}, {300, B300}, {600, B600}, {1200, B1200}, {2400, B2400}, {4800, B4800}, {9600, B9600},
	{19200, B19200}, {38400, B38400}, {57600, B57600}, {115200, B115200}
};
#define NSPEEDS (int)(sizeof speeds / sizeof speeds[0])

static long long now_ms(void)
{
	struct timespec t;
	clock_gettime(CLOCK_MONOTONIC, &t);
	return t.tv_sec * 1000LL + t.tv_nsec / 1000000;
}

/* Reads or writes n bytes, waiting up to ms milliseconds in all (ms < 0: no limit); *done tells how many moved. */
static int transfer(int h, char *buf, int n, int *done, int out, long long ms)
{
	struct pollfd p;
	long long end = now_ms() + ms, left;
	int r;
	p.fd = h;
	p.events = out ? POLLOUT : POLLIN;
	*done = 0;
	while (*done < n) {
		r = out ? write(h, buf + *done, n - *done) : read(h, buf + *done, n - *done);
		if (r > 0) {
			*done += r;
			continue;
		}
		if (r < 0 && errno != EAGAIN)
			return 0;
		left = end - now_ms();
		if (ms >= 0 && left <= 0)
			break;
		poll(&p, 1, ms < 0 ? -1 : (int)left);
	}
	return 1;
}

int CreateFile(const char *name, int access, int share, int security, int disposition, int flags, int templ)
{
	char key[64], dev[64];
	const char *path;
	int h;
	snprintf(key, sizeof key, "COREDLL_%.*s", (int)strcspn(name, ":"), name);
	path = getenv(key);
	if (path == NULL) {
		snprintf(dev, sizeof dev, "/dev/ttyS%d", atoi(name + 3) - 1);
		path = dev;
	}
	h = open(path, O_RDWR | O_NOCTTY | O_NONBLOCK);
	if (h < 0)
		return -1;
	/* share mode 0: exclusive, so a second open of the same port fails */
	if (h >= MAXFD || (share == 0 && flock(h, LOCK_EX | LOCK_NB) != 0)) {
		close(h);
		return -1;
	}
	/* until SetCommTimeouts, a read returns at once with what is there */
	memset(&timeouts[h], 0, sizeof timeouts[h]);
	timeouts[h].ReadIntervalTimeout = MAXDWORD;
	return h;
}

int CloseHandle(int h)
{
	/* unlocked here, as a read waiting on h holds the file open until its timeout */
	flock(h, LOCK_UN);
	return close(h) == 0;
}

int ReadFile(int h, char *buf, int n, int *read, void *overlapped)
{
	COMMTIMEOUTS *t = &timeouts[h < 0 || h >= MAXFD ? 0 : h];
	long long ms = (long long)t->ReadTotalTimeoutMultiplier * n + t->ReadTotalTimeoutConstant;
	if (ms == 0)
		ms = t->ReadIntervalTimeout == MAXDWORD ? 0 : -1;
	return transfer(h, buf, n, read, 0, ms);
}

int WriteFile(int h, char *buf, int n, int *written, void *overlapped)
{
	COMMTIMEOUTS *t = &timeouts[h < 0 || h >= MAXFD ? 0 : h];
	long long ms = (long long)t->WriteTotalTimeoutMultiplier * n + t->WriteTotalTimeoutConstant;
	return transfer(h, buf, n, written, 1, ms == 0 ? -1 : ms);
}

int SetCommTimeouts(int h, COMMTIMEOUTS *t)
{
	if (h < 0 || h >= MAXFD)
		return 0;
	timeouts[h] = *t;
	return 1;
}

int SetupComm(int h, int inQueue, int outQueue)
{
	return 1;
}

int PurgeComm(int h, int flags)
{
	/* PURGE_TXCLEAR 4, PURGE_RXCLEAR 8 */
	if ((flags & 12) == 0)
		return 1;
	return tcflush(h, (flags & 12) == 12 ? TCIOFLUSH : (flags & 8) ? TCIFLUSH : TCOFLUSH) == 0;
}

int GetCommState(int h, DCB *d)
{
	struct termios t;
	int i;
	if (tcgetattr(h, &t) != 0)
		return 0;
	memset(d, 0, sizeof *d);
	d->DCBlength = sizeof *d;
	for (i = 0; i < NSPEEDS; i++)
		if (speeds[i].code == cfgetospeed(&t))
			d->BaudRate = speeds[i].rate;
	/* fBinary 1, fParity 2, fOutxCtsFlow 4 with RTS handshake 0x2000, fOutX 0x100, fInX 0x200 */
	d->Bits = 1 | ((t.c_cflag & PARENB) ? 2 : 0) | ((t.c_cflag & CRTSCTS) ? 0x2004 : 0)
		| ((t.c_iflag & IXON) ? 0x100 : 0) | ((t.c_iflag & IXOFF) ? 0x200 : 0);
	switch (t.c_cflag & CSIZE) {
	case CS5: d->ByteSize = 5; break;
	case CS6: d->ByteSize = 6; break;
	case CS7: d->ByteSize = 7; break;
	default: d->ByteSize = 8; break;
	}
	/* 0-4: none, odd, even, mark, space */
	if (t.c_cflag & PARENB)
		d->Parity = (t.c_cflag & CMSPAR) ? ((t.c_cflag & PARODD) ? 3 : 4) : ((t.c_cflag & PARODD) ? 1 : 2);
	d->StopBits = (t.c_cflag & CSTOPB) ? 2 : 0;
	d->XonChar = t.c_cc[VSTART];
	d->XoffChar = t.c_cc[VSTOP];
	return 1;
}

int SetCommState(int h, DCB *d)
{
	struct termios t;
	int i;
	if (tcgetattr(h, &t) != 0)
		return 0;
	for (i = 0; i < NSPEEDS && speeds[i].rate != d->BaudRate; i++)
		;
	if (i == NSPEEDS)
		return 0;
	cfmakeraw(&t);
	cfsetispeed(&t, speeds[i].code);
	cfsetospeed(&t, speeds[i].code);
	t.c_cflag &= ~(CSIZE | CSTOPB | PARENB | PARODD | CMSPAR | CRTSCTS);
	t.c_cflag |= CLOCAL | CREAD;
	t.c_cflag |= d->ByteSize == 5 ? CS5 : d->ByteSize == 6 ? CS6 : d->ByteSize == 7 ? CS7 : CS8;
	/* stop bits 0, 1, 2 = 1, 1.5, 2: termios has one or two */
	if (d->StopBits != 0)
		t.c_cflag |= CSTOPB;
	if (d->Parity != 0)
		t.c_cflag |= PARENB | ((d->Parity == 1 || d->Parity == 3) ? PARODD : 0) | (d->Parity >= 3 ? CMSPAR : 0);
	if (d->Bits & 4)
		t.c_cflag |= CRTSCTS;
	if (d->Bits & 0x100)
		t.c_iflag |= IXON;
	if (d->Bits & 0x200)
		t.c_iflag |= IXOFF;
	t.c_cc[VSTART] = d->XonChar;
	t.c_cc[VSTOP] = d->XoffChar;
	return tcsetattr(h, TCSANOW, &t) == 0;
}

int EscapeCommFunction(int h, int func)
{
	/* SETRTS 3, CLRRTS 4, SETDTR 5, CLRDTR 6 */
	int line = (func == 3 || func == 4) ? TIOCM_RTS : TIOCM_DTR;
	if (func < 3 || func > 6)
		return 0;
	return ioctl(h, (func == 3 || func == 5) ? TIOCMBIS : TIOCMBIC, &line) == 0;
}

int GetCommModemStatus(int h, unsigned int *status)
{
	int lines;
	*status = 0;
	if (ioctl(h, TIOCMGET, &lines) != 0)
		return 0;
	/* MS_CTS_ON 0x10, MS_DSR_ON 0x20, MS_RING_ON 0x40, MS_RLSD_ON 0x80 */
	*status = ((lines & TIOCM_CTS) ? 0x10 : 0) | ((lines & TIOCM_DSR) ? 0x20 : 0)
		| ((lines & TIOCM_RNG) ? 0x40 : 0) | ((lines & TIOCM_CAR) ? 0x80 : 0);
	return 1;
}

int ClearCommError(int h, unsigned int *errors, COMSTAT *stat)
{
	int in = 0, out = 0;
	*errors = 0;
	if (ioctl(h, FIONREAD, &in) != 0)
		return 0;
	ioctl(h, TIOCOUTQ, &out);
	stat->fBitFields = 0;
	stat->cbInQue = in;
	stat->cbOutQue = out;
	return 1;
}
