/* Stands in for the service control manager functions of Windows' advapi32.dll (OpenSCManagerA,
 * CreateServiceA, OpenServiceA, StartServiceA, ControlService, DeleteService, QueryServiceStatus,
 * QueryServiceStatusEx, CloseServiceHandle), as WindowsServices calls them.
 *
 * Each installed service is one text file "<name in lower case>.service" of Key=Value lines (Name,
 * DisplayName, BinaryPath, ProcessId, StartTime, StopSent, Deleted) in the state folder: the
 * folder named by the environment variable SCM_STATE_DIR, or else the folder "services" beside this
 * library. StartServiceA runs the binary as a detached process in its own folder (an .exe that
 * starts with "MZ" through mono), ControlService stops it with SIGTERM, and the service reports
 * RUNNING while that process lives (STOP_PENDING once stopped, until it is gone). Errors are left in
 * errno as Win32 error codes, which is where Mono's Marshal.GetLastWin32Error reads them. */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <libgen.h>
#include <limits.h>
#include <signal.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/types.h>
#include <sys/wait.h>
#include <time.h>
#include <unistd.h>

typedef unsigned int DWORD;
typedef int BOOL;

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_ACCESS_DENIED 5
#define ERROR_INVALID_HANDLE 6
#define ERROR_GEN_FAILURE 31
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_INVALID_NAME 123
#define ERROR_INVALID_LEVEL 124
#define ERROR_BAD_EXE_FORMAT 193
#define ERROR_INVALID_SERVICE_CONTROL 1052
#define ERROR_SERVICE_ALREADY_RUNNING 1056
#define ERROR_SERVICE_DOES_NOT_EXIST 1060
#define ERROR_SERVICE_NOT_ACTIVE 1062
#define ERROR_SERVICE_MARKED_FOR_DELETE 1072
#define ERROR_SERVICE_EXISTS 1073

#define SERVICE_WIN32_OWN_PROCESS 0x10
#define SERVICE_STOPPED 1
#define SERVICE_STOP_PENDING 3
#define SERVICE_RUNNING 4
#define SERVICE_ACCEPT_STOP 1
#define SERVICE_CONTROL_STOP 1
#define SC_STATUS_PROCESS_INFO 0

typedef struct
{
	DWORD serviceType, currentState, controlsAccepted, win32ExitCode, serviceSpecificExitCode, checkPoint, waitHint;
} SERVICE_STATUS;

typedef struct
{
	SERVICE_STATUS status;
	DWORD processId, serviceFlags;
} SERVICE_STATUS_PROCESS;

#define HANDLE_MAGIC 0x5343484Du
#define NAME_MAX_LENGTH 256

typedef struct
{
	unsigned magic;
	int isService;
	char name[NAME_MAX_LENGTH];
} ServiceHandle;

typedef struct
{
	char name[NAME_MAX_LENGTH], displayName[NAME_MAX_LENGTH], binaryPath[PATH_MAX];
	long processId;
	unsigned long long startTime, stopSent;
	int deleted;
} ServiceRecord;

static char defaultStateDir[PATH_MAX] = "services";

/* The default state folder is fixed when the library is loaded. */
__attribute__((constructor)) static void FindDefaultStateDir(void)
{
	Dl_info info;
	char path[PATH_MAX];
	if (dladdr((void *)FindDefaultStateDir, &info) && info.dli_fname && realpath(info.dli_fname, path))
		snprintf(defaultStateDir, sizeof(defaultStateDir), "%s/services", dirname(path));
}

static BOOL Fail(int error)
{
	errno = error;
	return 0;
}

static int RecordPath(const char *name, char *path, size_t size)
{
	const char *dir = getenv("SCM_STATE_DIR");
	size_t i, length;
	int n;
	if (!dir || !*dir) dir = defaultStateDir;
	mkdir(dir, 0755);
	n = snprintf(path, size, "%s/", dir);
	length = strlen(name);
	if (n < 0 || (size_t)n + length + 9 > size) return 0;
	/* Service names are case-insensitive. */
	for (i = 0; i < length; i++)
		path[n + i] = (char)tolower((unsigned char)name[i]);
	strcpy(path + n + length, ".service");
	return 1;
}

/* Start time of a live process (never 0), or 0 when the process is gone or a zombie. */
static unsigned long long ProcessStartTime(long pid)
{
	char path[64], buffer[1024], *p;
	unsigned long long startTime = 0;
	int field;
	FILE *f;
	size_t n;
	snprintf(path, sizeof(path), "/proc/%ld/stat", pid);
	if (pid <= 0 || !(f = fopen(path, "r"))) return 0;
	n = fread(buffer, 1, sizeof(buffer) - 1, f);
	fclose(f);
	buffer[n] = '\0';
	/* Fields after the command name: 3 is the state, 22 the start time. */
	if (!(p = strrchr(buffer, ')')) || p[1] != ' ' || p[2] == 'Z' || p[2] == 'X') return 0;
	for (field = 3, p += 2; field < 22 && p; field++)
		if ((p = strchr(p, ' '))) p++;
	if (p) startTime = strtoull(p, NULL, 10);
	return startTime ? startTime : 1;
}

static int IsAlive(const ServiceRecord *record)
{
	return record->processId > 0 && record->startTime != 0 && ProcessStartTime(record->processId) == record->startTime;
}

/* Loads a record; a deleted service whose process is gone is removed for good here. */
static int LoadRecord(const char *name, ServiceRecord *record)
{
	char path[PATH_MAX], line[PATH_MAX + 64], *value;
	FILE *f;
	memset(record, 0, sizeof(*record));
	if (!RecordPath(name, path, sizeof(path)) || !(f = fopen(path, "r"))) return 0;
	while (fgets(line, sizeof(line), f))
	{
		line[strcspn(line, "\r\n")] = '\0';
		if (!(value = strchr(line, '='))) continue;
		*value++ = '\0';
		if (!strcmp(line, "Name")) snprintf(record->name, sizeof(record->name), "%s", value);
		else if (!strcmp(line, "DisplayName")) snprintf(record->displayName, sizeof(record->displayName), "%s", value);
		else if (!strcmp(line, "BinaryPath")) snprintf(record->binaryPath, sizeof(record->binaryPath), "%s", value);
		else if (!strcmp(line, "ProcessId")) record->processId = strtol(value, NULL, 10);
		else if (!strcmp(line, "StartTime")) record->startTime = strtoull(value, NULL, 10);
		else if (!strcmp(line, "StopSent")) record->stopSent = strtoull(value, NULL, 10);
		else if (!strcmp(line, "Deleted")) record->deleted = atoi(value);
	}
	fclose(f);
	if (record->deleted && !IsAlive(record))
	{
		unlink(path);
		return 0;
	}
	return 1;
}

static BOOL SaveRecord(const ServiceRecord *record)
{
	char path[PATH_MAX], temp[PATH_MAX + 32];
	FILE *f;
	if (!RecordPath(record->name, path, sizeof(path))) return Fail(ERROR_INVALID_NAME);
	snprintf(temp, sizeof(temp), "%s.%ld.tmp", path, (long)getpid());
	if (!(f = fopen(temp, "w"))) return Fail(ERROR_ACCESS_DENIED);
	fprintf(f, "Name=%s\nDisplayName=%s\nBinaryPath=%s\nProcessId=%ld\nStartTime=%llu\nStopSent=%llu\nDeleted=%d\n",
		record->name, record->displayName, record->binaryPath, record->processId, record->startTime,
		record->stopSent, record->deleted);
	/* Written aside and renamed, so a reader never sees half a record. */
	if (fclose(f) != 0 || rename(temp, path) != 0)
	{
		unlink(temp);
		return Fail(ERROR_ACCESS_DENIED);
	}
	return 1;
}

static void FillStatus(const ServiceRecord *record, SERVICE_STATUS *status)
{
	int alive = IsAlive(record);
	memset(status, 0, sizeof(*status));
	status->serviceType = SERVICE_WIN32_OWN_PROCESS;
	status->currentState = !alive ? SERVICE_STOPPED : record->stopSent ? SERVICE_STOP_PENDING : SERVICE_RUNNING;
	status->controlsAccepted = alive && !record->stopSent ? SERVICE_ACCEPT_STOP : 0;
}

static unsigned long long Milliseconds(void)
{
	struct timespec now;
	clock_gettime(CLOCK_MONOTONIC, &now);
	return (unsigned long long)now.tv_sec * 1000 + (unsigned long long)now.tv_nsec / 1000000;
}

/* Sends the stop signal. While the stop is pending, a query sends it again each second: a Mono
 * program loses a SIGTERM that arrives while the runtime is still starting. */
static int SendStop(ServiceRecord *record, int repeat)
{
	if (repeat && (!record->stopSent || !IsAlive(record) || Milliseconds() - record->stopSent < 1000)) return 1;
	if (kill((pid_t)record->processId, SIGTERM) != 0) return Fail(ERROR_ACCESS_DENIED);
	record->stopSent = Milliseconds();
	return SaveRecord(record);
}

static ServiceHandle *NewHandle(int isService, const char *name)
{
	ServiceHandle *handle = calloc(1, sizeof(ServiceHandle));
	if (!handle)
	{
		Fail(ERROR_GEN_FAILURE);
		return NULL;
	}
	handle->magic = HANDLE_MAGIC;
	handle->isService = isService;
	snprintf(handle->name, sizeof(handle->name), "%s", name);
	return handle;
}

static int IsHandle(const ServiceHandle *handle, int isService)
{
	return handle && handle->magic == HANDLE_MAGIC && handle->isService == isService;
}

/* Checks a service handle and loads its service. */
static int OpenRecord(const ServiceHandle *handle, ServiceRecord *record)
{
	if (!IsHandle(handle, 1)) return Fail(ERROR_INVALID_HANDLE);
	/* A handle outlives its service once the service is deleted. */
	if (!LoadRecord(handle->name, record)) return Fail(ERROR_SERVICE_MARKED_FOR_DELETE);
	return 1;
}

/* Splits a command line into words; double quotes group a word with spaces. */
static int SplitCommandLine(char *line, char **words, int max)
{
	int count = 0;
	while (*line && count < max)
	{
		while (*line == ' ' || *line == '\t') line++;
		if (!*line) break;
		if (*line == '"')
		{
			words[count++] = ++line;
			while (*line && *line != '"') line++;
		}
		else
		{
			words[count++] = line;
			while (*line && *line != ' ' && *line != '\t') line++;
		}
		if (*line) *line++ = '\0';
	}
	return count;
}

void *OpenSCManagerA(const char *machineName, const char *databaseName, DWORD desiredAccess)
{
	(void)machineName; (void)databaseName; (void)desiredAccess;
	return NewHandle(0, "");
}

void *CreateServiceA(void *scManager, const char *serviceName, const char *displayName, DWORD desiredAccess,
	DWORD serviceType, DWORD startType, DWORD errorControl, const char *binaryPathName, const char *loadOrderGroup,
	DWORD *tagId, const char *dependencies, const char *serviceStartName, const char *password)
{
	ServiceRecord record;
	(void)desiredAccess; (void)serviceType; (void)startType; (void)errorControl; (void)loadOrderGroup;
	(void)tagId; (void)dependencies; (void)serviceStartName; (void)password;
	if (!IsHandle(scManager, 0)) return Fail(ERROR_INVALID_HANDLE), NULL;
	if (!serviceName || !*serviceName || strlen(serviceName) >= NAME_MAX_LENGTH || strpbrk(serviceName, "/\\"))
		return Fail(ERROR_INVALID_NAME), NULL;
	if (!binaryPathName || !*binaryPathName) return Fail(ERROR_INVALID_PARAMETER), NULL;
	if (LoadRecord(serviceName, &record))
		return Fail(record.deleted ? ERROR_SERVICE_MARKED_FOR_DELETE : ERROR_SERVICE_EXISTS), NULL;
	snprintf(record.name, sizeof(record.name), "%s", serviceName);
	snprintf(record.displayName, sizeof(record.displayName), "%s", displayName ? displayName : serviceName);
	snprintf(record.binaryPath, sizeof(record.binaryPath), "%s", binaryPathName);
	if (!SaveRecord(&record)) return NULL;
	return NewHandle(1, serviceName);
}

void *OpenServiceA(void *scManager, const char *serviceName, DWORD desiredAccess)
{
	ServiceRecord record;
	(void)desiredAccess;
	if (!IsHandle(scManager, 0)) return Fail(ERROR_INVALID_HANDLE), NULL;
	if (!serviceName || !*serviceName || strlen(serviceName) >= NAME_MAX_LENGTH || strpbrk(serviceName, "/\\"))
		return Fail(ERROR_INVALID_NAME), NULL;
	if (!LoadRecord(serviceName, &record)) return Fail(ERROR_SERVICE_DOES_NOT_EXIST), NULL;
	return NewHandle(1, record.name);
}

BOOL StartServiceA(void *service, DWORD numServiceArgs, const char **serviceArgVectors)
{
	ServiceRecord record;
	char commandLine[PATH_MAX], folder[PATH_MAX], magic[2] = { 0, 0 };
	char *words[64], *argv[66];
	int count, argc = 0, i, pidPipe[2], errorPipe[2], devNull, execError = 0;
	pid_t child, processId = -1;
	FILE *f;
	ssize_t n;
	(void)numServiceArgs; (void)serviceArgVectors;
	if (!OpenRecord(service, &record)) return 0;
	if (record.deleted) return Fail(ERROR_SERVICE_MARKED_FOR_DELETE);
	if (IsAlive(&record)) return Fail(ERROR_SERVICE_ALREADY_RUNNING);

	snprintf(commandLine, sizeof(commandLine), "%s", record.binaryPath);
	if ((count = SplitCommandLine(commandLine, words, 64)) == 0) return Fail(ERROR_FILE_NOT_FOUND);
	if (!(f = fopen(words[0], "rb"))) return Fail(errno == EACCES ? ERROR_ACCESS_DENIED : ERROR_FILE_NOT_FOUND);
	if (fread(magic, 1, 2, f) != 2) magic[0] = 0;
	fclose(f);
	/* A Windows executable is a managed program here. */
	if (magic[0] == 'M' && magic[1] == 'Z') argv[argc++] = "mono";
	for (i = 0; i < count; i++) argv[argc++] = words[i];
	argv[argc] = NULL;
	snprintf(folder, sizeof(folder), "%s", words[0]);
	dirname(folder);

	if (pipe2(pidPipe, O_CLOEXEC) != 0) return Fail(ERROR_GEN_FAILURE);
	if (pipe2(errorPipe, O_CLOEXEC) != 0 || (devNull = open("/dev/null", O_RDWR | O_CLOEXEC)) < 0)
	{
		close(pidPipe[0]); close(pidPipe[1]);
		return Fail(ERROR_GEN_FAILURE);
	}
	/* Forked twice, so the service belongs to no caller and is never left a zombie of it. */
	if ((child = fork()) == 0)
	{
		pid_t grandchild;
		setsid();
		if ((grandchild = fork()) == 0)
		{
			sigset_t none;
			int fd;
			sigemptyset(&none);
			sigprocmask(SIG_SETMASK, &none, NULL);
			for (i = 1; i < NSIG; i++) signal(i, SIG_DFL);
			dup2(devNull, 0); dup2(devNull, 1); dup2(devNull, 2);
			if (close_range(3, ~0U, CLOSE_RANGE_CLOEXEC) != 0)
				for (fd = 3; fd < 65536; fd++) fcntl(fd, F_SETFD, FD_CLOEXEC);
			if (chdir(folder) == 0) execvp(argv[0], argv);
			execError = errno;
			if (write(errorPipe[1], &execError, sizeof(execError)) < 0) _exit(126);
			_exit(127);
		}
		if (write(pidPipe[1], &grandchild, sizeof(grandchild)) < 0) _exit(1);
		_exit(0);
	}
	close(pidPipe[1]); close(errorPipe[1]); close(devNull);
	if (child > 0)
	{
		while (waitpid(child, NULL, 0) < 0 && errno == EINTR);
		while ((n = read(pidPipe[0], &processId, sizeof(processId))) < 0 && errno == EINTR);
		if (n != sizeof(processId)) processId = -1;
		/* The error pipe closes unread when exec succeeds. */
		while ((n = read(errorPipe[0], &execError, sizeof(execError))) < 0 && errno == EINTR);
		if (n != sizeof(execError)) execError = 0;
	}
	close(pidPipe[0]); close(errorPipe[0]);
	if (processId <= 0) return Fail(ERROR_GEN_FAILURE);
	if (execError)
		return Fail(execError == ENOENT ? ERROR_FILE_NOT_FOUND : execError == EACCES ? ERROR_ACCESS_DENIED
			: execError == ENOEXEC ? ERROR_BAD_EXE_FORMAT : ERROR_GEN_FAILURE);

	record.processId = processId;
	record.startTime = ProcessStartTime(processId);
	record.stopSent = 0;
	return SaveRecord(&record);
}

BOOL ControlService(void *service, DWORD control, SERVICE_STATUS *status)
{
	ServiceRecord record;
	if (!OpenRecord(service, &record)) return 0;
	if (control != SERVICE_CONTROL_STOP) return Fail(ERROR_INVALID_SERVICE_CONTROL);
	if (!IsAlive(&record))
	{
		if (status) FillStatus(&record, status);
		return Fail(ERROR_SERVICE_NOT_ACTIVE);
	}
	if (!SendStop(&record, 0)) return 0;
	if (status) FillStatus(&record, status);
	return 1;
}

BOOL DeleteService(void *service)
{
	ServiceRecord record;
	char path[PATH_MAX];
	if (!OpenRecord(service, &record)) return 0;
	if (record.deleted) return Fail(ERROR_SERVICE_MARKED_FOR_DELETE);
	/* A running service is only marked; it goes once its process is gone. */
	if (IsAlive(&record))
	{
		record.deleted = 1;
		return SaveRecord(&record);
	}
	if (!RecordPath(record.name, path, sizeof(path)) || unlink(path) != 0) return Fail(ERROR_ACCESS_DENIED);
	return 1;
}

BOOL QueryServiceStatus(void *service, SERVICE_STATUS *status)
{
	ServiceRecord record;
	if (!status) return Fail(ERROR_INVALID_PARAMETER);
	if (!OpenRecord(service, &record)) return 0;
	SendStop(&record, 1);
	FillStatus(&record, status);
	return 1;
}

BOOL QueryServiceStatusEx(void *service, int infoLevel, unsigned char *buffer, DWORD bufferSize, DWORD *bytesNeeded)
{
	ServiceRecord record;
	SERVICE_STATUS_PROCESS status;
	if (infoLevel != SC_STATUS_PROCESS_INFO) return Fail(ERROR_INVALID_LEVEL);
	if (!OpenRecord(service, &record)) return 0;
	if (bytesNeeded) *bytesNeeded = sizeof(status);
	if (!buffer || bufferSize < sizeof(status)) return Fail(ERROR_INSUFFICIENT_BUFFER);
	SendStop(&record, 1);
	FillStatus(&record, &status.status);
	status.processId = IsAlive(&record) ? (DWORD)record.processId : 0;
	status.serviceFlags = 0;
	memcpy(buffer, &status, sizeof(status));
	return 1;
}

BOOL CloseServiceHandle(void *handle)
{
	ServiceHandle *h = handle;
	if (!h || h->magic != HANDLE_MAGIC) return Fail(ERROR_INVALID_HANDLE);
	h->magic = 0;
	free(h);
	return 1;
}
