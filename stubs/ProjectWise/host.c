/* Stand-in for ProjectWise (not ProjectWise): datasource set-up, the open-documents dialog and the
 * rendition service's options, read from and written to the active session's datasource. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "pwstandin.h"

#define DOC_ITEM_SIZE 532

/* ---------- set-up: tables that each call creates where they are missing ---------- */

typedef int (*DmsConvertFn)(uint32_t notifyId, uint32_t flags, void *notifyData, void *dmsData);

typedef struct
{
    DmsConvertFn fnDmsConvert;
    HANDLE hMsgWnd;
    void *lpDmsData;
    uint32_t ulFlags;
} DmsConvertData;

typedef struct
{
    const char *name, *ddl;
} TableDefinition;

static const TableDefinition dmsTables[] = {
    {"dms_audt", "CREATE TABLE dms_audt (o_audtno INTEGER PRIMARY KEY, o_objtype INTEGER, o_objno INTEGER, o_action INTEGER, o_userno INTEGER, o_acttime TEXT, o_comments TEXT)"},
    {"dms_wflw", "CREATE TABLE dms_wflw (o_wflwno INTEGER PRIMARY KEY, o_wflwname TEXT, o_wflwdesc TEXT)"},
    {"dms_stat", "CREATE TABLE dms_stat (o_statno INTEGER PRIMARY KEY, o_statename TEXT, o_statedesc TEXT)"},
    {"dms_env", "CREATE TABLE dms_env (o_envno INTEGER PRIMARY KEY, o_envname TEXT, o_envdesc TEXT, o_tabno INTEGER)"},
    {NULL, NULL}};

static const TableDefinition customTables[] = {
    {"dms_cust_attr", "CREATE TABLE dms_cust_attr (o_attrno INTEGER PRIMARY KEY, o_tabno INTEGER, o_name TEXT, o_type INTEGER)"},
    {"dms_cust_link", "CREATE TABLE dms_cust_link (o_linkno INTEGER PRIMARY KEY, o_projectno INTEGER, o_tabno INTEGER, o_rowno INTEGER)"},
    {NULL, NULL}};

static const TableDefinition odsTables[] = {
    {"dms_ods_hrchy", "CREATE TABLE dms_ods_hrchy (o_hrchyno INTEGER PRIMARY KEY, o_name TEXT)"},
    {"dms_ods_class", "CREATE TABLE dms_ods_class (o_classno INTEGER PRIMARY KEY, o_hrchyno INTEGER, o_name TEXT)"},
    {"dms_ods_attr", "CREATE TABLE dms_ods_attr (o_attrno INTEGER PRIMARY KEY, o_classno INTEGER, o_name TEXT, o_type INTEGER)"},
    {NULL, NULL}};

static BOOL create_tables(DmsConvertData *convert, const TableDefinition *tables)
{
    char line[128];
    WCHAR notice[128];
    int found;
    clear_error();
    sqlite3 *db = active_db();
    if (!db)
        return FALSE;
    for (int i = 0; tables[i].name; i++)
    {
        if (!sql_int(db, &found, "SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = ?1", "t", tables[i].name))
            return FALSE;
        if (!found && sql_run(db, tables[i].ddl, "") < 0)
            return FALSE;
        snprintf(line, sizeof line, "Table %s %s", tables[i].name, found ? "exists" : "created");
        u8to16(notice, 128, line);
        if (convert && convert->fnDmsConvert)
            convert->fnDmsConvert(i + 1, convert->ulFlags, notice, convert->lpDmsData);
    }
    return TRUE;
}

BOOL aaApi_DatasourceCreateTables(DmsConvertData *convert) { return create_tables(convert, dmsTables); }
BOOL aaApi_DatasourceCreateCustomTables(DmsConvertData *convert) { return create_tables(convert, customTables); }
BOOL aaApi_DatasourceCreateOdsTables(DmsConvertData *convert) { return create_tables(convert, odsTables); }

/* ---------- open-documents dialog: hands back the documents of the project ---------- */

int aaApi_OpenDocumentsDlg(int parent, const WCHAR *title, int projectId, int applicationId, int flags, int *count, char **items)
{
    clear_error();
    sqlite3 *db = active_db();
    if (!db || !sql_int(db, count, "SELECT count(*) FROM dms_doc WHERE o_projectno = ?1", "i", projectId))
        return 2; /* IDCANCEL */
    if (*count == 0)
        return 1; /* IDOK */
    sqlite3_stmt *stmt;
    *items = calloc(*count, DOC_ITEM_SIZE);
    sqlite3_prepare_v2(db, "SELECT o_projectno, o_itemno FROM dms_doc WHERE o_projectno = ?1 ORDER BY o_itemno", -1, &stmt, NULL);
    sqlite3_bind_int(stmt, 1, projectId);
    for (int i = 0; i < *count && sqlite3_step(stmt) == SQLITE_ROW; i++)
    {
        int *item = (int *)(*items + i * DOC_ITEM_SIZE);
        item[0] = sqlite3_column_int(stmt, 0);
        item[1] = sqlite3_column_int(stmt, 1);
    }
    sqlite3_finalize(stmt);
    return 1;
}

/* ---------- rendition service: options by kind and name (rend_opts) ---------- */

typedef struct
{
    GUID id;
    WCHAR name[256];
} RenditionOption;

#define OPTION_BY_NAME " FROM rend_opts WHERE o_kind = ?1 AND o_name = ?2 COLLATE NOCASE"

static RenditionOption *find_option(const char *kind, const WCHAR *name)
{
    char guid[64];
    WCHAR text[64];
    clear_error();
    sqlite3 *db = active_db();
    RenditionOption *option = calloc(1, sizeof *option);
    if (db && sql_text(db, text, 64, "SELECT o_guid" OPTION_BY_NAME, "ts", kind, name) &&
        sql_text(db, option->name, 256, "SELECT o_name" OPTION_BY_NAME, "ts", kind, name))
    {
        u16to8(guid, sizeof guid, text);
        if (text_to_guid(guid, &option->id))
            return option;
    }
    if (db)
        set_error(AAERR_OBJECT_DOES_NOT_EXIST, "No %s option has this name", kind);
    free(option);
    return NULL;
}

#define RENDITION_OPTION(Kind, kind)                                                                                     \
    RenditionOption *aaRendsvc_Find##Kind##OptionByName(const WCHAR *name) { return find_option(kind, name); }          \
    const GUID *aaRendsvc_Get##Kind##OptionID(RenditionOption *option) { return option ? &option->id : NULL; }         \
    void aaRendsvc_Get##Kind##OptionName(RenditionOption *option, WCHAR *value, int maxChars)                          \
    {                                                                                                                  \
        u16copy(value, maxChars, option ? option->name : NULL);                                                        \
    }                                                                                                                  \
    void aaRendsvc_Release##Kind##Option(RenditionOption *option) { free(option); }

RENDITION_OPTION(Presentation, "presentation")
RENDITION_OPTION(Rendition, "rendition")
RENDITION_OPTION(Filename, "filename")
RENDITION_OPTION(Destination, "destination")
