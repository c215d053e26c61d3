/*
 * STAND-IN for the Windows service control manager (ADVAPI32.dll) and for
 * kernel32.dll GetLastError, as called by I7SRVCX/I7srvcx.cs.
 * No real service and no process is started: the services this library is
 * told about are kept in a text file, one line each:
 *     NAME <TAB> RUNNING|STOPPED <TAB> start type <TAB> program path
 * File: $I7_SCM_FILE, default $TMPDIR/I7_SCM.TXT (TMPDIR unset: /tmp).
 * Errors are the Windows codes, read back with GetLastError().
 * Mono maps ADVAPI32.dll and kernel32.dll to this library (I7SRVCX.exe.config).
 * Signatures follow the DllImports of I7srvcx.cs: handles are int, strings
 * UTF-8 char*, BOOL an int.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define ERROR_ACCESS_DENIED				5
#define ERROR_INVALID_HANDLE			6
#define ERROR_SERVICE_ALREADY_RUNNING	1056
#define ERROR_SERVICE_DOES_NOT_EXIST	1060
#define ERROR_SERVICE_NOT_ACTIVE		1062
#define ERROR_SERVICE_EXISTS			1073

#define MAX_SERVICES	64
#define MAX_HANDLES		64
#define LINE_MAX_I		1024

typedef struct	{ char name[256]; char state[16]; int start_type; char path[LINE_MAX_I]; } service_t;
typedef struct	{ int dwServiceType, dwCurrentState, dwControlsAccepted, dwWin32ExitCode,
				  dwServiceSpecificExitCode, dwCheckPoint, dwWaitHint; } SERVICE_STATUS;

static int		last_error = 0;
static char		handle_sx[MAX_HANDLES][256];	/* "" free, "*" manager, else service name */
static service_t	service_a[MAX_SERVICES];
static int		service_cnt = 0;

static const char	*file_s(void)
{
	static char	path[LINE_MAX_I];
	const char	*env = getenv("I7_SCM_FILE"), *tmp = getenv("TMPDIR");

	if( env && *env )
		return	env;
	snprintf(path, sizeof path, "%s/I7_SCM.TXT", tmp && *tmp ? tmp : "/tmp");
	return	path;
}

static void	load_v(void)
{
	char	line[LINE_MAX_I + 300];
	FILE	*fp = fopen(file_s(), "r");

	service_cnt = 0;
	if( !fp )
		return;
	while( service_cnt < MAX_SERVICES && fgets(line, sizeof line, fp) )
		{
			service_t	*s = &service_a[service_cnt];
			char		*name = strtok(line, "\t\r\n"), *state = strtok(NULL, "\t\r\n"),
						*type = strtok(NULL, "\t\r\n"), *path = strtok(NULL, "\r\n");

			if( !name || !state )
				continue;
			snprintf(s->name, sizeof s->name, "%s", name);
			snprintf(s->state, sizeof s->state, "%s", state);
			s->start_type = type ? atoi(type) : 3;
			snprintf(s->path, sizeof s->path, "%s", path ? path : "");
			service_cnt++;
		}
	fclose(fp);
}

static int	save_b(void)
{
	int		i;
	FILE	*fp = fopen(file_s(), "w");

	if( !fp )
		{
			last_error = ERROR_ACCESS_DENIED;
			return	0;
		}
	for( i = 0; i < service_cnt; i++ )
		fprintf(fp, "%s\t%s\t%d\t%s\n", service_a[i].name, service_a[i].state,
				service_a[i].start_type, service_a[i].path);
	fclose(fp);
	return	1;
}

static service_t	*find_n(const char *name)
{
	int		i;

	load_v();
	for( i = 0; name && i < service_cnt; i++ )
		if( 0 == strcmp(service_a[i].name, name) )
			return	&service_a[i];
	return	NULL;
}

static int	new_handle(const char *name)
{
	int		i;

	for( i = 0; i < MAX_HANDLES; i++ )
		if( 0 == handle_sx[i][0] )
			{
				snprintf(handle_sx[i], sizeof handle_sx[i], "%s", name);
				return	i + 1;
			}
	last_error = ERROR_ACCESS_DENIED;
	return	0;
}

/* the service of a handle, loaded from the file; NULL + last_error if none */
static service_t	*service_n(int h)
{
	service_t	*s;

	if( h < 1 || h > MAX_HANDLES || 0 == handle_sx[h - 1][0] || 0 == strcmp(handle_sx[h - 1], "*") )
		{
			last_error = ERROR_INVALID_HANDLE;
			return	NULL;
		}
	if( !(s = find_n(handle_sx[h - 1])) )
		last_error = ERROR_SERVICE_DOES_NOT_EXIST;
	return	s;
}

int	OpenSCManager(const char *machine, const char *database, int access)
{
	return	new_handle("*");
}

int	CreateService(int manager, const char *name, const char *display, int access, int type,
				  int start_type, int error_control, const char *path, const char *group,
				  int tag_id, const char *dependencies, const char *start_name, const char *password)
{
	service_t	*s;

	if( find_n(name) )
		{
			last_error = ERROR_SERVICE_EXISTS;
			return	0;
		}
	if( service_cnt >= MAX_SERVICES )
		{
			last_error = ERROR_ACCESS_DENIED;
			return	0;
		}
	s = &service_a[service_cnt++];
	snprintf(s->name, sizeof s->name, "%s", name);
	snprintf(s->state, sizeof s->state, "STOPPED");
	s->start_type = start_type;
	snprintf(s->path, sizeof s->path, "%s", path ? path : "");
	return	save_b() ? new_handle(name) : 0;
}

int	OpenService(int manager, const char *name, int access)
{
	if( !find_n(name) )
		{
			last_error = ERROR_SERVICE_DOES_NOT_EXIST;
			return	0;
		}
	return	new_handle(name);
}

int	StartService(int service, int argc, const char **argv)
{
	service_t	*s = service_n(service);

	if( !s )
		return	0;
	if( 0 == strcmp(s->state, "RUNNING") )
		{
			last_error = ERROR_SERVICE_ALREADY_RUNNING;
			return	0;
		}
	snprintf(s->state, sizeof s->state, "RUNNING");
	return	save_b();
}

int	ControlService(int service, int control, SERVICE_STATUS *status)
{
	service_t	*s = service_n(service);

	if( !s )
		return	0;
	memset(status, 0, sizeof *status);
	status->dwServiceType = 0x10;					/* SERVICE_WIN32_OWN_PROCESS */
	status->dwCurrentState = 0 == strcmp(s->state, "RUNNING") ? 4 : 1;	/* RUNNING : STOPPED */
	if( 1 != control )								/* only SERVICE_CONTROL_STOP */
		return	1;
	if( 1 == status->dwCurrentState )
		{
			last_error = ERROR_SERVICE_NOT_ACTIVE;
			return	0;
		}
	snprintf(s->state, sizeof s->state, "STOPPED");
	status->dwCurrentState = 1;
	return	save_b();
}

int	DeleteService(int service)
{
	service_t	*s = service_n(service);

	if( !s )
		return	0;
	*s = service_a[--service_cnt];
	return	save_b();
}

void	CloseServiceHandle(int handle)
{
	if( handle >= 1 && handle <= MAX_HANDLES )
		handle_sx[handle - 1][0] = 0;
}

int	GetLastError(void)
{
	return	last_error;
}
