/* Stand-in for ProjectWise (not ProjectWise): data buffers, users, groups, user lists, settings and
 * storages, each read from and written to the active session's datasource (an SQLite file). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "pwstandin.h"

#define BUF_SQL 0
#define BUF_GROUP 11
#define BUF_STORAGE 24
#define BUF_USER 27
#define BUF_USERLIST 60
#define BUF_USERLIST_MEMBER 61
#define BUF_USER_LOGIN 94

/* columns in the order of the property IDs that callers read */
#define USER_COLUMNS "SELECT o_userno, o_username, o_userdesc, o_flags, o_email, o_type, o_secprovider"
#define USERS "SELECT o_userno, o_username, o_userdesc, o_flags, o_email, o_type, o_secprovider FROM dms_user"
#define GROUPS "SELECT o_groupno, o_groupname, o_groupdesc, o_type, o_secprovider FROM dms_group"
#define USERLISTS "SELECT o_listno, o_listname, o_listdesc, o_type, o_ownerno FROM dms_ulst"
#define STORAGES "SELECT o_storno, o_storname, o_stordesc, o_nodename, o_path, o_protocol FROM dms_stor"

#define STRING_PROPERTY_LENGTH 256

typedef struct
{
    int type, rows, cols;
    int *numbers;
    WCHAR **strings;
} DataBuffer;

static DataBuffer *buffer_query(int type, const char *sql, const char *fmt, ...)
{
    sqlite3 *db = active_db();
    if (!db)
        return NULL;
    va_list args;
    va_start(args, fmt);
    sqlite3_stmt *stmt = sql_vprepare(db, sql, fmt, args);
    va_end(args);
    if (!stmt)
        return NULL;
    DataBuffer *b = calloc(1, sizeof *b);
    int capacity = 0;
    b->type = type;
    b->cols = sqlite3_column_count(stmt);
    while (sqlite3_step(stmt) == SQLITE_ROW)
    {
        if (b->rows == capacity)
        {
            capacity = capacity ? 2 * capacity : 16;
            b->numbers = realloc(b->numbers, capacity * b->cols * sizeof(int));
            b->strings = realloc(b->strings, capacity * b->cols * sizeof(WCHAR *));
        }
        for (int c = 0; c < b->cols; c++)
        {
            b->numbers[b->rows * b->cols + c] = sqlite3_column_int(stmt, c);
            b->strings[b->rows * b->cols + c] = u16dup(sqlite3_column_text16(stmt, c));
        }
        b->rows++;
    }
    sqlite3_finalize(stmt);
    return b;
}

static BOOL in_buffer(DataBuffer *b, int property, int index)
{
    if (b && index >= 0 && index < b->rows && property >= 1 && property <= b->cols)
        return TRUE;
    set_error(AAERR_PARAMETER, "No property %d in row %d of the data buffer", property, index);
    return FALSE;
}

int aaApi_DmsDataBufferGetCount(DataBuffer *b)
{
    if (!b)
        set_error(AAERR_PARAMETER, "No data buffer");
    return b ? b->rows : -1;
}

int aaApi_DmsDataBufferGetType(DataBuffer *b) { return b ? b->type : -1; }

int aaApi_DmsDataBufferGetNumericProperty(DataBuffer *b, int property, int index)
{
    return in_buffer(b, property, index) ? b->numbers[index * b->cols + property - 1] : -1;
}

const WCHAR *aaApi_DmsDataBufferGetStringProperty(DataBuffer *b, int property, int index)
{
    return in_buffer(b, property, index) ? b->strings[index * b->cols + property - 1] : NULL;
}

BOOL aaApi_DmsDataBufferRemoveRow(DataBuffer *b, int index, BOOL freeRow)
{
    if (!in_buffer(b, 1, index))
        return FALSE;
    for (int c = 0; c < b->cols; c++)
        free(b->strings[index * b->cols + c]);
    int after = (b->rows - index - 1) * b->cols;
    memmove(&b->numbers[index * b->cols], &b->numbers[(index + 1) * b->cols], after * sizeof(int));
    memmove(&b->strings[index * b->cols], &b->strings[(index + 1) * b->cols], after * sizeof(WCHAR *));
    b->rows--;
    return TRUE;
}

BOOL aaApi_DmsDataBufferFree(DataBuffer *b)
{
    if (!b)
        return FALSE;
    for (int i = 0; i < b->rows * b->cols; i++)
        free(b->strings[i]);
    free(b->numbers), free(b->strings), free(b);
    return TRUE;
}

DataBuffer *aaApi_SqlSelectDataBuffer(const WCHAR *statement, const void *columnBind)
{
    char sql[4096];
    clear_error();
    u16to8(sql, sizeof sql, statement);
    return buffer_query(BUF_SQL, sql, "");
}

/* storages of the last aaApi_SelectStorage/...StoragesForProject/...AllStorages */
#define ALL_STORAGES STORAGES " WHERE ?1 = ?1 ORDER BY o_storno"
static const char *storageSelection = ALL_STORAGES;
static int storageArgument;

DataBuffer *aaApi_DmsDataBufferSelect(int type)
{
    clear_error();
    if (type == BUF_GROUP)
        return buffer_query(type, GROUPS " ORDER BY o_groupno", "");
    if (type == BUF_USER)
        return buffer_query(type, USERS " ORDER BY o_userno", "");
    if (type == BUF_STORAGE)
        return buffer_query(type, storageSelection, "i", storageArgument);
    set_error(AAERR_PARAMETER, "Data buffer type %d cannot be selected", type);
    return NULL;
}

static BOOL exists(sqlite3 *db, const char *table, const char *key, int id, const char *what)
{
    char sql[256];
    int found;
    snprintf(sql, sizeof sql, "SELECT count(*) FROM %s WHERE %s = ?1", table, key);
    if (sql_int(db, &found, sql, "i", id) && found)
        return TRUE;
    set_error(AAERR_OBJECT_DOES_NOT_EXIST, "%s %d does not exist", what, id);
    return FALSE;
}

static BOOL changed(int changes, const char *what, int id)
{
    if (changes == 0)
        set_error(AAERR_OBJECT_DOES_NOT_EXIST, "%s %d does not exist", what, id);
    return changes > 0;
}

/* ---------- users ---------- */

DataBuffer *aaApi_SelectUserWithLoginDataBuffer(void)
{
    clear_error();
    return buffer_query(BUF_USER_LOGIN, USER_COLUMNS ", o_active, o_created, o_lastlogin FROM dms_user ORDER BY o_userno", "");
}

int aaApi_VerifyUser(const WCHAR *user, const WCHAR *password)
{
    int userId;
    sqlite3 *db = active_db();
    clear_error();
    if (!db)
        return -1;
    if (!sql_int(db, &userId, "SELECT o_userno FROM dms_user WHERE o_username = ?1 COLLATE NOCASE", "s", user))
        set_error(AAERR_DMS_ERR_INVALID_USERNAME, "No such user");
    else if (sql_int(db, &userId, "SELECT o_userno FROM dms_user WHERE o_userno = ?1 AND o_password = ?2", "is", userId, password))
        return userId;
    else
        set_error(AAERR_DMS_ERR_INVALID_PASSWORD, "Wrong password");
    return -1;
}

BOOL aaApi_CreateUser(int *userId, const WCHAR *type, const WCHAR *secProvider, const WCHAR *name, const WCHAR *password,
                      const WCHAR *description, const WCHAR *email)
{
    clear_error();
    sqlite3 *db = active_db();
    if (!db || sql_run(db, "INSERT INTO dms_user (o_username, o_userdesc, o_flags, o_email, o_type, o_secprovider, o_password, "
                           "o_active, o_created, o_lastlogin) VALUES (?1, ?2, 0, ?3, ?4, ?5, ?6, 1, datetime('now'), '')",
                       "ssssss", name, description, email, type, secProvider, password) < 0)
        return FALSE;
    *userId = (int)sqlite3_last_insert_rowid(db);
    return TRUE;
}

BOOL aaApi_ModifyUserExt(int userId, const WCHAR *type, const WCHAR *secProvider, const WCHAR *name, const WCHAR *password,
                         const WCHAR *description, const WCHAR *email)
{
    clear_error();
    sqlite3 *db = active_db();
    return db && changed(sql_run(db, "UPDATE dms_user SET o_type = coalesce(?2, o_type), o_secprovider = coalesce(?3, o_secprovider), "
                                     "o_username = coalesce(?4, o_username), o_password = coalesce(?5, o_password), "
                                     "o_userdesc = coalesce(?6, o_userdesc), o_email = coalesce(?7, o_email) WHERE o_userno = ?1",
                                 "issssss", userId, type, secProvider, name, password, description, email), "User", userId);
}

BOOL aaApi_DeleteUserById(int userId)
{
    clear_error();
    sqlite3 *db = active_db();
    if (!db || !changed(sql_run(db, "DELETE FROM dms_user WHERE o_userno = ?1", "i", userId), "User", userId))
        return FALSE;
    sql_run(db, "DELETE FROM dms_gmbr WHERE o_userno = ?1", "i", userId);
    sql_run(db, "DELETE FROM dms_ulmb WHERE o_memtype = 1 AND o_memberno = ?1", "i", userId);
    sql_run(db, "DELETE FROM dms_uset WHERE o_userno = ?1", "i", userId);
    return TRUE;
}

/* ---------- groups ---------- */

DataBuffer *aaApi_SelectGroupDataBufferById(int groupId)
{
    clear_error();
    return buffer_query(BUF_GROUP, GROUPS " WHERE o_groupno = ?1", "i", groupId);
}

DataBuffer *aaApi_SelectGroupDataBufferByUser(int userId)
{
    clear_error();
    return buffer_query(BUF_GROUP, GROUPS " WHERE o_groupno IN (SELECT o_groupno FROM dms_gmbr WHERE o_userno = ?1) ORDER BY o_groupno", "i", userId);
}

DataBuffer *aaApi_SelectGroupDataBufferUserNotIn(int userId)
{
    clear_error();
    return buffer_query(BUF_GROUP, GROUPS " WHERE o_groupno NOT IN (SELECT o_groupno FROM dms_gmbr WHERE o_userno = ?1) ORDER BY o_groupno", "i", userId);
}

BOOL aaApi_CreateGroup(int *groupId, const WCHAR *type, const WCHAR *secProvider, const WCHAR *name, const WCHAR *description)
{
    clear_error();
    sqlite3 *db = active_db();
    if (!db || sql_run(db, "INSERT INTO dms_group (o_groupno, o_groupname, o_groupdesc, o_type, o_secprovider) VALUES ("
                           "(SELECT ?1 WHERE ?1 > 0 AND NOT EXISTS (SELECT 1 FROM dms_group WHERE o_groupno = ?1)), ?2, ?3, ?4, ?5)",
                       "issss", *groupId, name, description, type, secProvider) < 0)
        return FALSE;
    *groupId = (int)sqlite3_last_insert_rowid(db);
    return TRUE;
}

BOOL aaApi_ModifyGroupExt(int groupId, const WCHAR *type, const WCHAR *secProvider, const WCHAR *name, const WCHAR *description)
{
    clear_error();
    sqlite3 *db = active_db();
    return db && changed(sql_run(db, "UPDATE dms_group SET o_type = coalesce(?2, o_type), o_secprovider = coalesce(?3, o_secprovider), "
                                     "o_groupname = coalesce(?4, o_groupname), o_groupdesc = coalesce(?5, o_groupdesc) WHERE o_groupno = ?1",
                                 "issss", groupId, type, secProvider, name, description), "Group", groupId);
}

BOOL aaApi_DeleteGroupById(int groupId)
{
    clear_error();
    sqlite3 *db = active_db();
    if (!db || !changed(sql_run(db, "DELETE FROM dms_group WHERE o_groupno = ?1", "i", groupId), "Group", groupId))
        return FALSE;
    sql_run(db, "DELETE FROM dms_gmbr WHERE o_groupno = ?1", "i", groupId);
    sql_run(db, "DELETE FROM dms_ulmb WHERE o_memtype = 2 AND o_memberno = ?1", "i", groupId);
    return TRUE;
}

DataBuffer *aaApi_SelectUserDataBufferByGroup(int groupId)
{
    clear_error();
    return buffer_query(BUF_USER, USERS " WHERE o_userno IN (SELECT o_userno FROM dms_gmbr WHERE o_groupno = ?1) ORDER BY o_userno", "i", groupId);
}

BOOL aaApi_AddUserToGroup(int groupId, int userId)
{
    int member;
    clear_error();
    sqlite3 *db = active_db();
    if (!db || !exists(db, "dms_group", "o_groupno", groupId, "Group") || !exists(db, "dms_user", "o_userno", userId, "User"))
        return FALSE;
    if (sql_int(db, &member, "SELECT 1 FROM dms_gmbr WHERE o_groupno = ?1 AND o_userno = ?2", "ii", groupId, userId))
    {
        set_error(AAERR_ADD_DUPLICATE_VALUE, "User %d is already a member of group %d", userId, groupId);
        return FALSE;
    }
    return sql_run(db, "INSERT INTO dms_gmbr (o_groupno, o_userno) VALUES (?1, ?2)", "ii", groupId, userId) > 0;
}

BOOL aaApi_RemoveUserFromGroup(int groupId, int userId)
{
    clear_error();
    sqlite3 *db = active_db();
    return db && changed(sql_run(db, "DELETE FROM dms_gmbr WHERE o_groupno = ?1 AND o_userno = ?2", "ii", groupId, userId), "Member of group", groupId);
}

/* ---------- user lists; member types 1 user, 2 group, 3 user list ---------- */

DataBuffer *aaApi_SelectUserListDataBuffer(void)
{
    clear_error();
    return buffer_query(BUF_USERLIST, USERLISTS " ORDER BY o_listno", "");
}

#define LIST_PROPS " WHERE (?1 = -1 OR o_listno = ?1) AND (?2 = -1 OR o_type = ?2)"
#define LIST_MEMBERS " o_listno IN (SELECT o_listno FROM dms_ulmb WHERE o_memtype = ?3 AND o_memberno = ?4) ORDER BY o_listno"

DataBuffer *aaApi_SelectUserListDataBufferByProp(int listId, int type, int ownerId)
{
    clear_error();
    return buffer_query(BUF_USERLIST, USERLISTS LIST_PROPS " AND (?3 = -1 OR o_ownerno = ?3) ORDER BY o_listno", "iii", listId, type, ownerId);
}

DataBuffer *aaApi_SelectUserListDataBufferByMembers(int listId, int type, int memberType, int memberId)
{
    clear_error();
    return buffer_query(BUF_USERLIST, USERLISTS LIST_PROPS " AND" LIST_MEMBERS, "iiii", listId, type, memberType, memberId);
}

DataBuffer *aaApi_SelectUserListDataBufferUserNotIn(int listId, int type, int memberType, int memberId)
{
    clear_error();
    return buffer_query(BUF_USERLIST, USERLISTS LIST_PROPS " AND NOT" LIST_MEMBERS, "iiii", listId, type, memberType, memberId);
}

BOOL aaApi_CreateUserList(int *listId, int type, int ownerId, const WCHAR *name, const WCHAR *description)
{
    clear_error();
    sqlite3 *db = active_db();
    if (!db || sql_run(db, "INSERT INTO dms_ulst (o_listname, o_listdesc, o_type, o_ownerno) VALUES (?1, ?2, ?3, ?4)",
                       "ssii", name, description, type, ownerId) < 0)
        return FALSE;
    *listId = (int)sqlite3_last_insert_rowid(db);
    return TRUE;
}

BOOL aaApi_ModifyUserList(int listId, const WCHAR *name, const WCHAR *description)
{
    clear_error();
    sqlite3 *db = active_db();
    return db && changed(sql_run(db, "UPDATE dms_ulst SET o_listname = coalesce(?2, o_listname), o_listdesc = coalesce(?3, o_listdesc) "
                                     "WHERE o_listno = ?1", "iss", listId, name, description), "User list", listId);
}

BOOL aaApi_DeleteUserListById(int listId)
{
    clear_error();
    sqlite3 *db = active_db();
    if (!db || !changed(sql_run(db, "DELETE FROM dms_ulst WHERE o_listno = ?1", "i", listId), "User list", listId))
        return FALSE;
    sql_run(db, "DELETE FROM dms_ulmb WHERE o_listno = ?1 OR (o_memtype = 3 AND o_memberno = ?1)", "i", listId);
    return TRUE;
}

DataBuffer *aaApi_SelectUserListMemberDataBuffer(void)
{
    clear_error();
    return buffer_query(BUF_USERLIST_MEMBER, "SELECT o_listno, o_memtype, o_memberno FROM dms_ulmb ORDER BY o_listno, o_memtype, o_memberno", "");
}

BOOL aaApi_AddUserListMember(int listId, int memberType, int memberId)
{
    static const char *tables[] = {"dms_user", "dms_group", "dms_ulst"}, *keys[] = {"o_userno", "o_groupno", "o_listno"};
    static const char *kinds[] = {"User", "Group", "User list"};
    int found;
    clear_error();
    sqlite3 *db = active_db();
    if (!db || !exists(db, "dms_ulst", "o_listno", listId, "User list"))
        return FALSE;
    if (memberType < 1 || memberType > 3)
    {
        set_error(AAERR_PARAMETER, "Unknown member type %d", memberType);
        return FALSE;
    }
    if (!exists(db, tables[memberType - 1], keys[memberType - 1], memberId, kinds[memberType - 1]))
        return FALSE;
    if (memberType == 3 && memberId == listId)
    {
        set_error(AAERR_PARAMETER, "User list %d cannot be a member of itself", listId);
        return FALSE;
    }
    if (memberType == 3 && !sql_int(db, &found, "SELECT 1 FROM dms_ulst a, dms_ulst b WHERE a.o_listno = ?1 AND b.o_listno = ?2 "
                                                "AND a.o_type = b.o_type AND a.o_ownerno = b.o_ownerno", "ii", listId, memberId))
    {
        set_error(AAERR_DMS_ERR_ULIST_TYPES_DO_NOT_MATCH, "User lists %d and %d differ in type or owner", listId, memberId);
        return FALSE;
    }
    if (sql_int(db, &found, "SELECT 1 FROM dms_ulmb WHERE o_listno = ?1 AND o_memtype = ?2 AND o_memberno = ?3", "iii", listId, memberType, memberId))
    {
        set_error(AAERR_ADD_DUPLICATE_VALUE, "%s %d is already a member of user list %d", kinds[memberType - 1], memberId, listId);
        return FALSE;
    }
    return sql_run(db, "INSERT INTO dms_ulmb (o_listno, o_memtype, o_memberno) VALUES (?1, ?2, ?3)", "iii", listId, memberType, memberId) > 0;
}

BOOL aaApi_RemoveUserListMember(int listId, int memberType, int memberId)
{
    clear_error();
    sqlite3 *db = active_db();
    return db && changed(sql_run(db, "DELETE FROM dms_ulmb WHERE o_listno = ?1 AND o_memtype = ?2 AND o_memberno = ?3",
                                 "iii", listId, memberType, memberId), "Member of user list", listId);
}

/* ---------- settings: datasource (dms_dset), user (dms_uset, user -1 the default), generic (dms_gset) ---------- */

static int numeric_setting(const char *sql, const char *fmt, int a, int b)
{
    int value;
    clear_error();
    sqlite3 *db = active_db();
    if (!db)
        return -1;
    if (sql_int(db, &value, sql, fmt, a, b))
        return value;
    set_error(AAERR_OBJECT_DOES_NOT_EXIST, "Setting %d has no numeric value", fmt[1] ? b : a);
    return -1;
}

static BOOL stored(int changes) { return changes > 0; }

int aaApi_GenSettingGetStringPropertyLength(void) { return STRING_PROPERTY_LENGTH; }

int aaApi_GetNumericSetting(int settingId)
{
    return numeric_setting("SELECT o_numval FROM dms_dset WHERE o_setting = ?1", "i", settingId, 0);
}

BOOL aaApi_SetNumericSetting(int settingId, int value)
{
    clear_error();
    sqlite3 *db = active_db();
    return db && stored(sql_run(db, "INSERT INTO dms_dset (o_setting, o_numval) VALUES (?1, ?2) "
                                    "ON CONFLICT (o_setting) DO UPDATE SET o_numval = excluded.o_numval", "ii", settingId, value));
}

BOOL aaApi_GetStringSetting(int settingId, WCHAR *value, int *size)
{
    clear_error();
    sqlite3 *db = active_db();
    if (db && sql_text(db, value, *size, "SELECT o_strval FROM dms_dset WHERE o_setting = ?1", "i", settingId))
        return TRUE;
    if (db)
        set_error(AAERR_OBJECT_DOES_NOT_EXIST, "Setting %d has no string value", settingId);
    return FALSE;
}

BOOL aaApi_SetStringSetting(int settingId, const WCHAR *value)
{
    clear_error();
    sqlite3 *db = active_db();
    return db && stored(sql_run(db, "INSERT INTO dms_dset (o_setting, o_strval) VALUES (?1, ?2) "
                                    "ON CONFLICT (o_setting) DO UPDATE SET o_strval = excluded.o_strval", "is", settingId, value));
}

#define USER_SETTING(column) "SELECT " column " FROM dms_uset WHERE o_setting = ?2 AND o_userno IN (?1, -1) " \
                             "AND " column " IS NOT NULL ORDER BY o_userno = ?1 DESC LIMIT 1"

int aaApi_GetUserNumericSettingByUser(int userId, int settingId)
{
    return numeric_setting(USER_SETTING("o_numval"), "ii", userId, settingId);
}

BOOL aaApi_GetUserStringSettingByUser(int userId, int settingId, WCHAR *value, int size)
{
    clear_error();
    sqlite3 *db = active_db();
    if (db && sql_text(db, value, size, USER_SETTING("o_strval"), "ii", userId, settingId))
        return TRUE;
    if (db)
        set_error(AAERR_OBJECT_DOES_NOT_EXIST, "Setting %d has no string value", settingId);
    return FALSE;
}

BOOL aaApi_SetUserNumericSettingByUser(int userId, int settingId, int value)
{
    clear_error();
    sqlite3 *db = active_db();
    return db && stored(sql_run(db, "INSERT INTO dms_uset (o_userno, o_setting, o_numval) VALUES (?1, ?2, ?3) "
                                    "ON CONFLICT (o_userno, o_setting) DO UPDATE SET o_numval = excluded.o_numval", "iii", userId, settingId, value));
}

BOOL aaApi_SetUserStringSettingByUser(int userId, int settingId, const WCHAR *value)
{
    clear_error();
    sqlite3 *db = active_db();
    return db && stored(sql_run(db, "INSERT INTO dms_uset (o_userno, o_setting, o_strval) VALUES (?1, ?2, ?3) "
                                    "ON CONFLICT (o_userno, o_setting) DO UPDATE SET o_strval = excluded.o_strval", "iis", userId, settingId, value));
}

BOOL aaApi_GenSettingGetStringValue(const GUID *component, int settingId, WCHAR *value, int *size)
{
    char guid[37];
    clear_error();
    sqlite3 *db = active_db();
    guid_to_text(component, guid);
    if (db && sql_text(db, value, *size, "SELECT o_strval FROM dms_gset WHERE o_component = ?1 AND o_setting = ?2", "ti", guid, settingId))
        return TRUE;
    if (db)
        set_error(AAERR_OBJECT_DOES_NOT_EXIST, "Setting %d of component %s has no string value", settingId, guid);
    return FALSE;
}

BOOL aaApi_GenSettingSetStringValue(const GUID *component, int settingId, const WCHAR *value)
{
    char guid[37];
    clear_error();
    sqlite3 *db = active_db();
    guid_to_text(component, guid);
    return db && stored(sql_run(db, "INSERT INTO dms_gset (o_component, o_setting, o_strval) VALUES (?1, ?2, ?3) "
                                    "ON CONFLICT (o_component, o_setting) DO UPDATE SET o_strval = excluded.o_strval", "tis", guid, settingId, value));
}

BOOL aaApi_GenSettingSetNumericValue(const GUID *component, int settingId, int value)
{
    char guid[37];
    clear_error();
    sqlite3 *db = active_db();
    guid_to_text(component, guid);
    return db && stored(sql_run(db, "INSERT INTO dms_gset (o_component, o_setting, o_numval) VALUES (?1, ?2, ?3) "
                                    "ON CONFLICT (o_component, o_setting) DO UPDATE SET o_numval = excluded.o_numval", "tii", guid, settingId, value));
}

BOOL aaApi_SetAsyncExtractionConfiguration(const GUID *component, int userId, const WCHAR *password, const WCHAR *reserved1, const WCHAR *reserved2)
{
    char guid[37];
    clear_error();
    sqlite3 *db = active_db();
    guid_to_text(component, guid);
    return db && exists(db, "dms_user", "o_userno", userId, "User") &&
           stored(sql_run(db, "INSERT INTO dms_actx (o_component, o_userno, o_password) VALUES (?1, ?2, ?3) ON CONFLICT (o_component) "
                              "DO UPDATE SET o_userno = excluded.o_userno, o_password = excluded.o_password", "tis", guid, userId, password));
}

/* ---------- storages ---------- */

static int select_storages(const char *selection, int argument)
{
    int count;
    clear_error();
    sqlite3 *db = active_db();
    char sql[512];
    if (!db)
        return -1;
    storageSelection = selection, storageArgument = argument;
    snprintf(sql, sizeof sql, "SELECT count(*) FROM (%s)", selection);
    return sql_int(db, &count, sql, "i", argument) ? count : -1;
}

int aaApi_SelectStorage(int storageId) { return select_storages(STORAGES " WHERE o_storno = ?1", storageId); }
int aaApi_SelectAllStorages(void) { return select_storages(ALL_STORAGES, 0); }

int aaApi_SelectStoragesForProject(int projectId)
{
    return select_storages(STORAGES " WHERE o_storno IN (SELECT o_storno FROM dms_proj WHERE o_projectno = ?1) ORDER BY o_storno", projectId);
}

BOOL aaApi_CreateStorage(int storageId, const WCHAR *name, const WCHAR *description, const WCHAR *node, const WCHAR *path, const WCHAR *protocol)
{
    clear_error();
    sqlite3 *db = active_db();
    return db && stored(sql_run(db, "INSERT INTO dms_stor (o_storno, o_storname, o_stordesc, o_nodename, o_path, o_protocol) "
                                    "VALUES ((SELECT ?1 WHERE ?1 > 0), ?2, ?3, ?4, ?5, ?6)", "isssss", storageId, name, description, node, path, protocol));
}
