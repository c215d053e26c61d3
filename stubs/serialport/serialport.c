/*
 * STAND-IN for a serial device, for System.IO.Ports.SerialPort under Mono
 * (serialport_l, the SERIALPORT1_/SERIALPORT2_ statements of section_l).
 * The port is one end of a pseudo terminal pair, e.g. made by socat:
 *     socat pty,raw,echo=0,link=/tmp/COM1 pty,raw,echo=0,link=/tmp/COM1_FAR
 * (/tmp/COM1 the port, /tmp/COM1_FAR its far end). A pseudo terminal has no
 * modem lines: the kernel refuses TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC on it
 * (ENOTTY), and Mono's SerialPort.Open(), which sets DTR and RTS, fails with
 * "Inappropriate ioctl for device". This library, loaded into mono with
 *     LD_PRELOAD=/path/bin/libserialport_stub.so mono bin/I7MENU.exe ...
 * answers those four requests for a pseudo terminal slave itself: it keeps
 * the lines DTR and RTS as they are set, one state per device, and reports the
 * far end's lines CTS, DSR and CD as up. Every other call, and these requests
 * on any other file, go to the C library's ioctl unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>
#include <pthread.h>

#define MAX_DEVICES	64
#define FAR_END_LINES	(TIOCM_CTS | TIOCM_DSR | TIOCM_CD)

typedef struct	{ dev_t rdev; int lines; } device_t;

static device_t		device_a[MAX_DEVICES];
static int			device_cnt = 0;
static pthread_mutex_t	device_lock = PTHREAD_MUTEX_INITIALIZER;

/* Unix98 pseudo terminal slaves (/dev/pts/N) are character devices of majors 136-143 */
static int	pty_slave_b( int fd, dev_t *rdev )
{
	struct stat	st;
	if( 0 != fstat( fd, &st ) || !S_ISCHR( st.st_mode ) || major( st.st_rdev ) < 136 || major( st.st_rdev ) > 143 )
		return 0;
	*rdev = st.st_rdev;
	return 1;
}

/* the lines of the device: a device seen first has DTR and RTS up, as after an open */
static int	*lines_p( dev_t rdev )
{
	int	i;
	for( i = 0; i < device_cnt; i++ )
		if( device_a[i].rdev == rdev )
			return &device_a[i].lines;
	if( MAX_DEVICES == device_cnt )
		return 0;
	device_a[device_cnt].rdev = rdev;
	device_a[device_cnt].lines = TIOCM_DTR | TIOCM_RTS;
	return &device_a[device_cnt++].lines;
}

static int	modem_i( dev_t rdev, unsigned long request, int *arg )
{
	int	*lines, ret = 0;
	pthread_mutex_lock( &device_lock );
	lines = lines_p( rdev );
	if( !lines )
	{
		errno = ENOMEM;
		ret = -1;
	}
	else if( TIOCMGET == request )
		*arg = *lines | FAR_END_LINES;
	else if( TIOCMSET == request )
		*lines = *arg & ( TIOCM_DTR | TIOCM_RTS );
	else if( TIOCMBIS == request )
		*lines |= *arg & ( TIOCM_DTR | TIOCM_RTS );
	else
		*lines &= ~*arg;
	pthread_mutex_unlock( &device_lock );
	return ret;
}

int	ioctl( int fd, unsigned long request, ... )
{
	static int	(*real_ioctl)( int, unsigned long, ... );
	va_list	ap;
	void	*arg;
	dev_t	rdev;
	int		ret, err;

	va_start( ap, request );
	arg = va_arg( ap, void * );
	va_end( ap );
	if( !real_ioctl )
		real_ioctl = (int (*)( int, unsigned long, ... ))dlsym( RTLD_NEXT, "ioctl" );
	ret = real_ioctl( fd, request, arg );
	if( 0 == ret || ( TIOCMGET != request && TIOCMSET != request && TIOCMBIS != request && TIOCMBIC != request ) )
		return ret;
	err = errno;
	if( ENOTTY != err || !arg || !pty_slave_b( fd, &rdev ) )
	{
		errno = err;
		return ret;
	}
	return modem_i( rdev, request, (int *)arg );
}
