/* Stand-in for ProjectWise (not ProjectWise): sessions, datasource list, last error, login dialogs,
 * ODS state. The datasource list is dmskrnl.cfg in the folder that PW_STANDIN_DIR names; each
 * datasource is the SQLite file <name>.db beside it. */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include "pwstandin.h"

#define MAX_SESSIONS 16
#define MAX_DATASOURCES 32
#define TEXT 256

typedef struct
{
    char name[TEXT], host[TEXT], description[TEXT];
    int dbType, interfaceType;
    char flags[8]; /* secure, single sign-on, published by a connection server, version mismatched */
} DatasourceEntry;

typedef struct
{
    BOOL open, admin;
    sqlite3 *db;
    DatasourceEntry ds;
    int userId;
    WCHAR userName[TEXT], schema[TEXT];
} Session;

static Session sessions[MAX_SESSIONS];
static int activeSession = -1;
static BOOL odsInitialized;
static DatasourceEntry datasources[MAX_DATASOURCES];
static int datasourceCount;

static int errorId;
static WCHAR errorMessage[TEXT], errorDetail[1024], messageById[TEXT];

/* ---------- strings ---------- */

int u16len(const WCHAR *s)
{
    int n = 0;
    while (s && s[n])
        n++;
    return n;
}

WCHAR *u16dup(const WCHAR *s)
{
    int n = u16len(s);
    WCHAR *copy = malloc((n + 1) * sizeof(WCHAR));
    memcpy(copy, s ? s : (const WCHAR *)u"", n * sizeof(WCHAR));
    copy[n] = 0;
    return copy;
}

void u16copy(WCHAR *dst, int size, const WCHAR *src)
{
    int n = 0;
    if (!dst || size <= 0)
        return;
    for (; src && src[n] && n < size - 1; n++)
        dst[n] = src[n];
    dst[n] = 0;
}

void u8to16(WCHAR *dst, int size, const char *src)
{
    int n = 0;
    const unsigned char *p = (const unsigned char *)src;
    while (*p && n < size - 1)
    {
        unsigned c = *p++;
        if (c >= 0xE0 && p[0] && p[1])
            c = ((c & 0x0F) << 12) | ((p[0] & 0x3F) << 6) | (p[1] & 0x3F), p += 2;
        else if (c >= 0xC0 && p[0])
            c = ((c & 0x1F) << 6) | (p[0] & 0x3F), p++;
        dst[n++] = (WCHAR)c;
    }
    dst[n] = 0;
}

void u16to8(char *dst, int size, const WCHAR *src)
{
    int n = 0;
    for (; src && *src && n < size - 4; src++)
    {
        unsigned c = *src;
        if (c < 0x80)
            dst[n++] = (char)c;
        else if (c < 0x800)
            dst[n++] = (char)(0xC0 | (c >> 6)), dst[n++] = (char)(0x80 | (c & 0x3F));
        else
            dst[n++] = (char)(0xE0 | (c >> 12)), dst[n++] = (char)(0x80 | ((c >> 6) & 0x3F)), dst[n++] = (char)(0x80 | (c & 0x3F));
    }
    dst[n] = 0;
}

void guid_to_text(const GUID *g, char text[37])
{
    snprintf(text, 37, "%08x-%04x-%04x-%02x%02x-%02x%02x%02x%02x%02x%02x", g->d1, g->d2, g->d3, g->d4[0], g->d4[1],
             g->d4[2], g->d4[3], g->d4[4], g->d4[5], g->d4[6], g->d4[7]);
}

BOOL text_to_guid(const char *text, GUID *g)
{
    unsigned d1, d2, d3, b[8];
    if (sscanf(text, "%8x-%4x-%4x-%2x%2x-%2x%2x%2x%2x%2x%2x", &d1, &d2, &d3, &b[0], &b[1], &b[2], &b[3], &b[4], &b[5], &b[6], &b[7]) != 11)
        return FALSE;
    g->d1 = d1, g->d2 = (uint16_t)d2, g->d3 = (uint16_t)d3;
    for (int i = 0; i < 8; i++)
        g->d4[i] = (uint8_t)b[i];
    return TRUE;
}

/* ---------- last error (dmsgen) ---------- */

static const char *message_of(int id)
{
    switch (id)
    {
    case AAERR_CANCEL: return "Operation canceled by the user.";
    case AAERR_PARAMETER: return "Invalid parameter.";
    case AAERR_ADD_DUPLICATE_VALUE: return "The value is already there.";
    case AAERR_OBJECT_DOES_NOT_EXIST: return "The object does not exist.";
    case AAERR_NO_ACTIVE_DATASOURCE: return "No active datasource.";
    case AAERR_DYNSQL_INV_STATEMENT: return "Invalid SQL statement.";
    case AAERR_DMS_ERR_INVALID_USERNAME: return "Invalid user name.";
    case AAERR_DMS_ERR_INVALID_PASSWORD: return "Invalid password.";
    case AAERR_DMS_ERR_INVALID_DATASOURCE_NAME: return "Invalid datasource name.";
    case AAERR_DMS_ERR_NO_ACCESS_TO_DATASOURCE: return "No access to the datasource.";
    case AAERR_DMS_ERR_DUPLICATE_NAME: return "The name is already in use.";
    case AAERR_DMS_ERR_ULIST_TYPES_DO_NOT_MATCH: return "User list types do not match.";
    case AAERR_DMS_ERR_USER_NOT_ADMIN: return "The user is not an administrator.";
    case AAERR_DOOM_ERR_NO_TABLE: return "The table does not exist.";
    default: return id ? "Unknown error." : "";
    }
}

void set_error(int id, const char *detailFormat, ...)
{
    char detail[1024];
    va_list args;
    va_start(args, detailFormat);
    vsnprintf(detail, sizeof detail, detailFormat, args);
    va_end(args);
    errorId = id;
    u8to16(errorMessage, TEXT, message_of(id));
    u8to16(errorDetail, 1024, detail);
}

void clear_error(void)
{
    set_error(0, "");
}

int aaApi_GetLastErrorId(void) { return errorId; }
const WCHAR *aaApi_GetLastErrorMessage(void) { return errorMessage; }
const WCHAR *aaApi_GetLastErrorDetail(void) { return errorDetail; }
BOOL aaApi_RemoveLastError(void) { clear_error(); return TRUE; }

const WCHAR *aaApi_GetMessageByErrorId(int id)
{
    u8to16(messageById, TEXT, message_of(id));
    return messageById;
}

BOOL aaApi_Free(void *pointer)
{
    free(pointer);
    return TRUE;
}

/* ---------- SQL helpers ---------- */

sqlite3_stmt *sql_vprepare(sqlite3 *db, const char *sql, const char *fmt, va_list args)
{
    sqlite3_stmt *stmt;
    if (sqlite3_prepare_v2(db, sql, -1, &stmt, NULL) != SQLITE_OK)
    {
        set_error(AAERR_DYNSQL_INV_STATEMENT, "%s", sqlite3_errmsg(db));
        return NULL;
    }
    for (int i = 1; fmt && *fmt; fmt++, i++)
    {
        if (*fmt == 'i')
            sqlite3_bind_int(stmt, i, va_arg(args, int));
        else if (*fmt == 't')
            sqlite3_bind_text(stmt, i, va_arg(args, const char *), -1, SQLITE_TRANSIENT);
        else
        {
            const WCHAR *s = va_arg(args, const WCHAR *);
            if (s)
                sqlite3_bind_text16(stmt, i, s, -1, SQLITE_TRANSIENT);
        }
    }
    return stmt;
}

int sql_run(sqlite3 *db, const char *sql, const char *fmt, ...)
{
    va_list args;
    va_start(args, fmt);
    sqlite3_stmt *stmt = sql_vprepare(db, sql, fmt, args);
    va_end(args);
    if (!stmt)
        return -1;
    int rc = sqlite3_step(stmt);
    sqlite3_finalize(stmt);
    if (rc != SQLITE_DONE && rc != SQLITE_ROW)
    {
        set_error(rc == SQLITE_CONSTRAINT ? AAERR_DMS_ERR_DUPLICATE_NAME : AAERR_DYNSQL_INV_STATEMENT, "%s", sqlite3_errmsg(db));
        return -1;
    }
    return sqlite3_changes(db);
}

BOOL sql_int(sqlite3 *db, int *out, const char *sql, const char *fmt, ...)
{
    va_list args;
    va_start(args, fmt);
    sqlite3_stmt *stmt = sql_vprepare(db, sql, fmt, args);
    va_end(args);
    BOOL found = stmt && sqlite3_step(stmt) == SQLITE_ROW && sqlite3_column_type(stmt, 0) != SQLITE_NULL;
    if (found)
        *out = sqlite3_column_int(stmt, 0);
    sqlite3_finalize(stmt);
    return found;
}

BOOL sql_text(sqlite3 *db, WCHAR *value, int size, const char *sql, const char *fmt, ...)
{
    va_list args;
    va_start(args, fmt);
    sqlite3_stmt *stmt = sql_vprepare(db, sql, fmt, args);
    va_end(args);
    BOOL found = stmt && sqlite3_step(stmt) == SQLITE_ROW && sqlite3_column_type(stmt, 0) != SQLITE_NULL;
    if (found)
        u16copy(value, size, sqlite3_column_text16(stmt, 0));
    sqlite3_finalize(stmt);
    return found;
}

/* ---------- datasource list ---------- */

static const char *standin_dir(void)
{
    const char *dir = getenv("PW_STANDIN_DIR");
    if (!dir || !*dir)
        set_error(AAERR_DMS_ERR_INVALID_DATASOURCE_NAME, "PW_STANDIN_DIR does not name the datasource folder");
    return dir && *dir ? dir : NULL;
}

static char *trim(char *s)
{
    while (*s == ' ' || *s == '\t')
        s++;
    char *end = s + strlen(s);
    while (end > s && strchr(" \t\r\n", end[-1]))
        *--end = 0;
    return s;
}

/* dmskrnl.cfg: "name = host, database type, interface, flags, description" under [Datasources] */
static int load_datasources(void)
{
    char path[1024], line[1024];
    const char *dir = standin_dir();
    if (!dir)
        return -1;
    snprintf(path, sizeof path, "%s/dmskrnl.cfg", dir);
    FILE *cfg = fopen(path, "r");
    if (!cfg)
    {
        set_error(AAERR_DMS_ERR_INVALID_DATASOURCE_NAME, "Cannot read the datasource list %s", path);
        return -1;
    }
    datasourceCount = 0;
    while (fgets(line, sizeof line, cfg) && datasourceCount < MAX_DATASOURCES)
    {
        char *eq = strchr(line, '='), *name = trim(line);
        if (!eq || *name == ';' || *name == '[')
            continue;
        *eq = 0;
        DatasourceEntry *e = &datasources[datasourceCount];
        memset(e, 0, sizeof *e);
        snprintf(e->name, TEXT, "%s", trim(name));
        char *field = strtok(eq + 1, ",");
        for (int i = 0; field && i < 5; i++, field = strtok(NULL, i < 4 ? "," : "\n"))
        {
            field = trim(field);
            if (i == 0) snprintf(e->host, TEXT, "%s", field);
            else if (i == 1) e->dbType = atoi(field);
            else if (i == 2) e->interfaceType = atoi(field);
            else if (i == 3) snprintf(e->flags, sizeof e->flags, "%s", field);
            else snprintf(e->description, TEXT, "%s", field);
        }
        datasourceCount++;
    }
    fclose(cfg);
    return datasourceCount;
}

/* a datasource by its name or its internal name "host:name" */
static DatasourceEntry *find_datasource(const char *name)
{
    if (load_datasources() < 0)
        return NULL;
    for (int i = 0; i < datasourceCount; i++)
    {
        char internal[2 * TEXT + 1];
        snprintf(internal, sizeof internal, "%s:%s", datasources[i].host, datasources[i].name);
        if (!strcasecmp(name, datasources[i].name) || !strcasecmp(name, internal))
            return &datasources[i];
    }
    set_error(AAERR_DMS_ERR_INVALID_DATASOURCE_NAME, "Datasource '%s' is not in the datasource list", name);
    return NULL;
}

int aaApi_SelectDatasources(void)
{
    clear_error();
    return load_datasources();
}

static DatasourceEntry *datasource_at(int index)
{
    if (index >= 0 && index < datasourceCount)
        return &datasources[index];
    set_error(AAERR_PARAMETER, "Datasource index %d is out of range", index);
    return NULL;
}

static const WCHAR *to_wide(const char *text)
{
    static WCHAR buffer[2 * TEXT + 1];
    if (!text)
        return NULL;
    u8to16(buffer, 2 * TEXT + 1, text);
    return buffer;
}

const WCHAR *aaApi_GetDatasourceInternalName(int index)
{
    char internal[2 * TEXT + 1];
    DatasourceEntry *e = datasource_at(index);
    if (!e)
        return NULL;
    snprintf(internal, sizeof internal, "%s:%s", e->host, e->name);
    return to_wide(internal);
}

const WCHAR *aaApi_GetDatasourceHostname(int index) { DatasourceEntry *e = datasource_at(index); return e ? to_wide(e->host) : NULL; }
const WCHAR *aaApi_GetDatasourceServerAddress2(int index) { DatasourceEntry *e = datasource_at(index); return e ? to_wide(e->host) : NULL; }
const WCHAR *aaApi_GetDatasourceFullName(int index) { DatasourceEntry *e = datasource_at(index); return e ? to_wide(e->description) : NULL; }
int aaApi_GetDatasourceType(int index) { DatasourceEntry *e = datasource_at(index); return e ? e->dbType : -1; }
int aaApi_GetDatasourceInterfaceType(int index) { DatasourceEntry *e = datasource_at(index); return e ? e->interfaceType : -1; }

static BOOL datasource_flag(int index, int flag)
{
    DatasourceEntry *e = datasource_at(index);
    return e && (int)strlen(e->flags) > flag && e->flags[flag] == '1';
}

BOOL aaApi_IsDatasourceSecure(int index) { return datasource_flag(index, 0); }
BOOL aaApi_IsDatasourceSSO(int index) { return datasource_flag(index, 1); }
BOOL aaApi_IsDatasourcePublishedByConnectionSrv(int index) { return datasource_flag(index, 2); }
BOOL aaApi_IsDatasourceVersionMismatched(int index) { return datasource_flag(index, 3); }

BOOL aaApi_CreateDatasourceConfigEntry(const WCHAR *host, const WCHAR *description, int dbType, const WCHAR *name,
                                       const WCHAR *dbUser, const WCHAR *dbPassword)
{
    char path[1024], h[TEXT], d[TEXT], n[TEXT];
    clear_error();
    u16to8(h, TEXT, host), u16to8(d, TEXT, description), u16to8(n, TEXT, name);
    const char *dir = standin_dir();
    if (!dir)
        return FALSE;
    if (find_datasource(n))
    {
        set_error(AAERR_DMS_ERR_DUPLICATE_NAME, "Datasource '%s' is already in the datasource list", n);
        return FALSE;
    }
    snprintf(path, sizeof path, "%s/dmskrnl.cfg", dir);
    FILE *cfg = fopen(path, "a");
    if (!cfg)
        return FALSE;
    fprintf(cfg, "%s = %s, %d, 1, 0000, %s\n", n, h, dbType, d);
    fclose(cfg);
    return TRUE;
}

/* ---------- sessions ---------- */

static HANDLE handle_of(int index) { return (HANDLE)(intptr_t)(0x100 + index); }

static Session *session_of(HANDLE handle)
{
    intptr_t index = (intptr_t)handle - 0x100;
    if (index >= 0 && index < MAX_SESSIONS && sessions[index].open)
        return &sessions[index];
    return NULL;
}

static Session *active_session(void)
{
    return activeSession >= 0 ? &sessions[activeSession] : NULL;
}

sqlite3 *active_db(void)
{
    if (activeSession < 0)
    {
        set_error(AAERR_NO_ACTIVE_DATASOURCE, "No datasource is logged in");
        return NULL;
    }
    return sessions[activeSession].db;
}

int active_user_id(void)
{
    return activeSession >= 0 ? sessions[activeSession].userId : -1;
}

static void logout(Session *s)
{
    sqlite3_close(s->db);
    s->open = FALSE;
    if (s == active_session())
        activeSession = -1;
}

BOOL aaApi_Initialize(int modules) { clear_error(); return TRUE; }

BOOL aaApi_Uninitialize(void)
{
    for (int i = 0; i < MAX_SESSIONS; i++)
        if (sessions[i].open)
            logout(&sessions[i]);
    odsInitialized = FALSE;
    return TRUE;
}

static BOOL login(const WCHAR *datasource, const WCHAR *user, const WCHAR *password, const WCHAR *schema, BOOL admin)
{
    char ds[TEXT], name[TEXT], path[1024];
    sqlite3 *db;
    int userId, index;
    clear_error();
    u16to8(ds, TEXT, datasource), u16to8(name, TEXT, user);
    DatasourceEntry *entry = find_datasource(ds);
    if (!entry)
        return FALSE;
    snprintf(path, sizeof path, "%s/%s.db", standin_dir(), entry->name);
    if (sqlite3_open_v2(path, &db, SQLITE_OPEN_READWRITE, NULL) != SQLITE_OK)
    {
        sqlite3_close(db);
        set_error(AAERR_DMS_ERR_NO_ACCESS_TO_DATASOURCE, "Cannot open the database of datasource '%s'", entry->name);
        return FALSE;
    }
    if (!sql_int(db, &userId, "SELECT o_userno FROM dms_user WHERE o_username = ?1 COLLATE NOCASE", "s", user))
        set_error(AAERR_DMS_ERR_INVALID_USERNAME, "User '%s' does not exist in datasource '%s'", name, entry->name);
    else if (!sql_int(db, &userId, "SELECT o_userno FROM dms_user WHERE o_userno = ?1 AND o_password = ?2", "is", userId, password))
        set_error(AAERR_DMS_ERR_INVALID_PASSWORD, "Wrong password for user '%s'", name);
    else if (admin && !sql_int(db, &index, "SELECT 1 FROM dms_gmbr WHERE o_groupno = 1 AND o_userno = ?1", "i", userId))
        set_error(AAERR_DMS_ERR_USER_NOT_ADMIN, "User '%s' is not a member of the administrators' group", name);
    else
    {
        for (index = 0; index < MAX_SESSIONS && sessions[index].open; index++)
            ;
        if (index < MAX_SESSIONS)
        {
            Session *s = &sessions[index];
            s->open = TRUE, s->admin = admin, s->db = db, s->ds = *entry, s->userId = userId;
            u16copy(s->userName, TEXT, user);
            u8to16(s->schema, TEXT, path);
            if (schema && *schema)
                u16copy(s->schema, TEXT, schema);
            activeSession = index;
            sql_run(db, "UPDATE dms_user SET o_lastlogin = datetime('now') WHERE o_userno = ?1", "i", userId);
            return TRUE;
        }
        set_error(AAERR_PARAMETER, "Too many open sessions");
    }
    sqlite3_close(db);
    return FALSE;
}

BOOL aaApi_Login(int dsType, const WCHAR *datasource, const WCHAR *user, const WCHAR *password, const WCHAR *schema)
{
    return login(datasource, user, password, schema, FALSE);
}

BOOL aaApi_AdminLogin(int dsType, const WCHAR *datasource, const WCHAR *user, const WCHAR *password)
{
    return login(datasource, user, password, NULL, TRUE);
}

BOOL aaApi_LogoutByHandle(HANDLE handle)
{
    Session *s = session_of(handle);
    clear_error();
    if (!s)
    {
        set_error(AAERR_NO_ACTIVE_DATASOURCE, "No session has this handle");
        return FALSE;
    }
    logout(s);
    return TRUE;
}

HANDLE aaApi_GetActiveDatasource(void)
{
    return activeSession >= 0 ? handle_of(activeSession) : NULL;
}

HANDLE aaApi_ActivateDatasourceByHandle(HANDLE handle)
{
    Session *s = session_of(handle);
    if (!s)
    {
        set_error(AAERR_NO_ACTIVE_DATASOURCE, "No session has this handle");
        return NULL;
    }
    activeSession = (int)(s - sessions);
    return handle;
}

BOOL aaApi_GetCurrentSession(HANDLE *session)
{
    *session = aaApi_GetActiveDatasource();
    return *session != NULL;
}

BOOL aaApi_HasAdminSetup(void)
{
    Session *s = active_session();
    return s && s->admin;
}

int aaApi_GetCurrentUserId(void)
{
    return active_user_id();
}

static Session *session_or_active(HANDLE handle)
{
    Session *s = handle ? session_of(handle) : active_session();
    if (!s)
        set_error(AAERR_NO_ACTIVE_DATASOURCE, "No session is logged in");
    return s;
}

static void internal_name(Session *s, WCHAR *dst, int size)
{
    char internal[2 * TEXT + 1];
    snprintf(internal, sizeof internal, "%s:%s", s->ds.host, s->ds.name);
    u8to16(dst, size, internal);
}

BOOL aaApi_GetInternalDatasourceName(HANDLE handle, WCHAR *name, int size)
{
    Session *s = session_or_active(handle);
    if (s)
        internal_name(s, name, size);
    return s != NULL;
}

BOOL aaApi_GetConnectionInfo(HANDLE handle, BOOL *active, int *dsType, int *service, WCHAR *datasource, int dsSize,
                             WCHAR *user, int userSize, WCHAR *project, int projectSize, WCHAR *schema, int schemaSize)
{
    Session *s = session_or_active(handle);
    if (!s)
        return FALSE;
    *active = s == active_session();
    *dsType = 0;
    *service = s->admin ? 2 : 1;
    internal_name(s, datasource, dsSize);
    u16copy(user, userSize, s->userName);
    u16copy(project, projectSize, (const WCHAR *)u"");
    u16copy(schema, schemaSize, s->schema);
    return TRUE;
}

BOOL aaApi_GetConnectionInfo2(HANDLE handle, BOOL *odbc, int *dopStatus, int *connectionType, WCHAR *properties,
                              int propertiesSize, WCHAR *user, int userSize, WCHAR *schema, int schemaSize)
{
    Session *s = session_or_active(handle);
    if (!s)
        return FALSE;
    *odbc = s->ds.interfaceType == 1;
    *dopStatus = 0;
    *connectionType = s->admin ? 2 : 1;
    internal_name(s, properties, propertiesSize);
    u16copy(user, userSize, s->userName);
    u16copy(schema, schemaSize, s->schema);
    return TRUE;
}

BOOL aaApi_IsUserConnected(int userId)
{
    Session *active = active_session();
    for (int i = 0; active && i < MAX_SESSIONS; i++)
        if (sessions[i].open && sessions[i].userId == userId && !strcmp(sessions[i].ds.name, active->ds.name))
            return TRUE;
    return FALSE;
}

/* ---------- login dialogs: a prompt on the terminal ---------- */

static BOOL prompt(const char *label, const WCHAR *given, WCHAR *answer, int size)
{
    char line[TEXT];
    int n = 0;
    if (given)
    {
        u16copy(answer, size, given);
        return TRUE;
    }
    if (write(STDOUT_FILENO, label, strlen(label)) < 0)
        return FALSE;
    char c;
    ssize_t got;
    /* a terminal left in raw mode by the host ends a line with CR and input with Ctrl-D */
    while ((got = read(STDIN_FILENO, &c, 1)) == 1 && c != '\n' && c != '\r' && c != 4)
        if (n < TEXT - 1)
            line[n++] = c;
    if ((got != 1 || c == 4) && n == 0)
        return FALSE;
    line[n] = 0;
    u8to16(answer, size, trim(line));
    return TRUE;
}

static int login_dialog(WCHAR *datasource, int dsSize, const WCHAR *user, const WCHAR *password, const WCHAR *schema, BOOL admin)
{
    WCHAR ds[TEXT], name[TEXT], secret[TEXT];
    char detail[1024];
    for (;;)
    {
        if (!prompt("Datasource: ", NULL, ds, TEXT) || !prompt("User name: ", user, name, TEXT) ||
            !prompt("Password: ", password, secret, TEXT))
        {
            set_error(AAERR_CANCEL, "Login canceled");
            return 2; /* IDCANCEL */
        }
        if (login(ds, name, secret, schema, admin))
        {
            if (datasource && dsSize > 0)
                u16copy(datasource, dsSize, ds);
            return 1; /* IDOK */
        }
        u16to8(detail, sizeof detail, errorDetail);
        printf("%s\n", detail);
        fflush(stdout);
    }
}

int aaApi_LoginDlg(int dsType, WCHAR *datasource, int dsSize, const WCHAR *user, const WCHAR *password, const WCHAR *schema)
{
    return login_dialog(datasource, dsSize, user, password, schema, FALSE);
}

int aaApi_AdminLoginDlg(int dsType, WCHAR *datasource, int dsSize, const WCHAR *user, const WCHAR *password)
{
    return login_dialog(datasource, dsSize, user, password, NULL, TRUE);
}

/* ---------- ODS ---------- */

BOOL aaOApi_Initialize(void) { odsInitialized = TRUE; return TRUE; }
BOOL aaOApi_Uninitialize(void) { odsInitialized = FALSE; return TRUE; }

BOOL aaOApi_LoadAllClasses(int hierarchyId)
{
    int classes;
    sqlite3 *db = active_db();
    clear_error();
    if (!db)
        return FALSE;
    if (!odsInitialized)
    {
        set_error(AAERR_PARAMETER, "The ODS API is not initialized");
        return FALSE;
    }
    if (!sql_int(db, &classes, "SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = 'dms_ods_class'", "") || !classes)
    {
        set_error(AAERR_DOOM_ERR_NO_TABLE, "The datasource has no ODS tables");
        return FALSE;
    }
    return sql_int(db, &classes, "SELECT count(*) FROM dms_ods_class WHERE o_hrchyno = ?1", "i", hierarchyId);
}
