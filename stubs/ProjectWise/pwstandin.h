/* Stand-in for ProjectWise: a small working replacement for its native client libraries
 * (dmscli, dmsgen, dmawin, rendsvcapi) and its server, backed by SQLite. Not ProjectWise. */
#ifndef PWSTANDIN_H
#define PWSTANDIN_H

#include <stdarg.h>
#include <stdint.h>
#include <sqlite3.h>

typedef uint16_t WCHAR;
typedef int BOOL;
typedef void *HANDLE;

#define TRUE 1
#define FALSE 0

/* error ids, as dmsgen.ErrorCode names them */
#define AAERR_CANCEL 50001
#define AAERR_PARAMETER 50002
#define AAERR_ADD_DUPLICATE_VALUE 50011
#define AAERR_OBJECT_DOES_NOT_EXIST 50018
#define AAERR_NO_ACTIVE_DATASOURCE 50045
#define AAERR_DYNSQL_INV_STATEMENT 56001
#define AAERR_DMS_ERR_INVALID_USERNAME 58063
#define AAERR_DMS_ERR_INVALID_PASSWORD 58064
#define AAERR_DMS_ERR_INVALID_DATASOURCE_NAME 58087
#define AAERR_DMS_ERR_NO_ACCESS_TO_DATASOURCE 58089
#define AAERR_DMS_ERR_DUPLICATE_NAME 58093
#define AAERR_DMS_ERR_ULIST_TYPES_DO_NOT_MATCH 58138
#define AAERR_DMS_ERR_USER_NOT_ADMIN 58502
#define AAERR_DOOM_ERR_NO_TABLE 60019

typedef struct
{
    uint32_t d1;
    uint16_t d2, d3;
    uint8_t d4[8];
} GUID;

/* the active session's datasource, or NULL with the last error set */
sqlite3 *active_db(void);
int active_user_id(void);

void set_error(int id, const char *detailFormat, ...);
void clear_error(void);

WCHAR *u16dup(const WCHAR *s);
int u16len(const WCHAR *s);
void u16copy(WCHAR *dst, int size, const WCHAR *src);
void u8to16(WCHAR *dst, int size, const char *src);
void u16to8(char *dst, int size, const WCHAR *src);

/* SQL with parameters bound by a format: i int, s UTF-16 string (NULL binds NULL), t UTF-8 text */
sqlite3_stmt *sql_vprepare(sqlite3 *db, const char *sql, const char *fmt, va_list args);
int sql_run(sqlite3 *db, const char *sql, const char *fmt, ...);
/* the first column of the first row, as an int; FALSE where there is no row */
BOOL sql_int(sqlite3 *db, int *out, const char *sql, const char *fmt, ...);
/* the first column of the first row, as UTF-16 text; FALSE where there is no row */
BOOL sql_text(sqlite3 *db, WCHAR *value, int size, const char *sql, const char *fmt, ...);

void guid_to_text(const GUID *guid, char text[37]);
BOOL text_to_guid(const char *text, GUID *guid);

#endif
