-- Stand-in for ProjectWise (not ProjectWise): builds the demo datasource.
-- Logins: admin/pwadmin (administrators' group), jdoe/jdoe1, asmith/asmith1, bwilson/bwilson1.
CREATE TABLE dms_user (o_userno INTEGER PRIMARY KEY, o_username TEXT NOT NULL UNIQUE COLLATE NOCASE, o_userdesc TEXT,
    o_flags INTEGER, o_email TEXT, o_type TEXT, o_secprovider TEXT, o_password TEXT, o_active INTEGER, o_created TEXT, o_lastlogin TEXT);
CREATE TABLE dms_group (o_groupno INTEGER PRIMARY KEY, o_groupname TEXT NOT NULL UNIQUE COLLATE NOCASE, o_groupdesc TEXT,
    o_type TEXT, o_secprovider TEXT);
CREATE TABLE dms_gmbr (o_groupno INTEGER, o_userno INTEGER, PRIMARY KEY (o_groupno, o_userno));
CREATE TABLE dms_ulst (o_listno INTEGER PRIMARY KEY, o_listname TEXT NOT NULL UNIQUE COLLATE NOCASE, o_listdesc TEXT,
    o_type INTEGER, o_ownerno INTEGER);
CREATE TABLE dms_ulmb (o_listno INTEGER, o_memtype INTEGER, o_memberno INTEGER, PRIMARY KEY (o_listno, o_memtype, o_memberno));
CREATE TABLE dms_stor (o_storno INTEGER PRIMARY KEY, o_storname TEXT NOT NULL UNIQUE COLLATE NOCASE, o_stordesc TEXT,
    o_nodename TEXT, o_path TEXT, o_protocol TEXT);
CREATE TABLE dms_proj (o_projectno INTEGER PRIMARY KEY, o_projectname TEXT, o_storno INTEGER);
CREATE TABLE dms_doc (o_itemno INTEGER PRIMARY KEY, o_projectno INTEGER, o_itemname TEXT);
CREATE TABLE ds_mapping (o_sidno TEXT, o_itemtype INTEGER, o_itemno INTEGER, o_status INTEGER);
CREATE TABLE dms_dset (o_setting INTEGER PRIMARY KEY, o_numval INTEGER, o_strval TEXT);
CREATE TABLE dms_uset (o_userno INTEGER, o_setting INTEGER, o_numval INTEGER, o_strval TEXT, PRIMARY KEY (o_userno, o_setting));
CREATE TABLE dms_gset (o_component TEXT, o_setting INTEGER, o_numval INTEGER, o_strval TEXT, PRIMARY KEY (o_component, o_setting));
CREATE TABLE dms_actx (o_component TEXT PRIMARY KEY, o_userno INTEGER, o_password TEXT);
CREATE TABLE rend_opts (o_kind TEXT, o_guid TEXT, o_name TEXT, o_desc TEXT);

INSERT INTO dms_user VALUES
    (1, 'admin', 'Administrator', 0, 'admin@example.com', 'D', '', 'pwadmin', 1, '2024-01-15 09:00:00', ''),
    (2, 'jdoe', 'John Doe', 0, 'jdoe@example.com', 'W', 'EXAMPLE', 'jdoe1', 1, '2024-02-01 10:30:00', '2026-11-30 08:15:00'),
    (3, 'asmith', 'Anna Smith', 0, 'asmith@example.com', 'W', 'EXAMPLE', 'asmith1', 1, '2024-03-10 14:00:00', ''),
    (4, 'bwilson', 'Bob Wilson', 0, 'bwilson@example.com', 'D', '', 'bwilson1', 1, '2025-06-01 11:45:00', '');
INSERT INTO dms_group VALUES
    (1, 'Administrators', 'Datasource administrators', 'D', ''),
    (2, 'Engineers', 'Design engineers', 'W', 'EXAMPLE'),
    (3, 'Reviewers', 'Document reviewers', 'D', '');
INSERT INTO dms_gmbr VALUES (1, 1), (2, 2), (2, 3), (3, 3), (3, 4);
INSERT INTO dms_ulst VALUES (1, 'Project Team', 'Everyone on the bridge project', 1, 0), (2, 'Contacts', 'John''s address book', 2, 2);
INSERT INTO dms_ulmb VALUES (1, 1, 2), (1, 2, 3);
INSERT INTO dms_stor VALUES
    (1, 'Main', 'Main storage', 'localhost', 'D:/PWStorage/Main', 'TCPIP'),
    (2, 'Archive', 'Archive storage', 'fileserver', 'E:/PWStorage/Archive', 'TCPIP'),
    (3, 'Legacy', 'Storage of the old server', 'oldserver', 'F:\Legacy', 'TCPIP');
INSERT INTO dms_proj VALUES (1, 'Bridge Design', 1), (2, 'Archive 2020', 2), (3, 'Empty Project', 1);
INSERT INTO dms_doc VALUES (11, 1, 'deck.dgn'), (12, 1, 'piers.dgn'), (13, 1, 'report.docx'), (21, 2, 'old.dwg');
INSERT INTO ds_mapping VALUES ('S-1-5-21-1004-2', 1, 2, 1);
INSERT INTO dms_dset (o_setting, o_numval, o_strval) VALUES
    (102, 1, NULL), (104, 1, NULL), (109, 1, NULL), (121, 0, NULL), (123, NULL, 'Saved Searches'), (124, NULL, 'Images'),
    (125, 10, NULL), (140, NULL, 'web.example.com'), (144, NULL, 'Templates'), (149, 1, NULL), (162, 0, NULL);
INSERT INTO dms_uset (o_userno, o_setting, o_numval, o_strval) VALUES
    (-1, 112, 1, NULL), (-1, 113, 90, NULL), (-1, 121, 1, NULL), (-1, 131, 1, NULL), (-1, 132, 0, NULL), (-1, 151, 1, NULL),
    (-1, 171, NULL, 'C:/pwworking'), (-1, 174, NULL, 'C:/pwweb'), (-1, 226, NULL, '$VERSION$'), (-1, 232, NULL, '$NAME$'),
    (-1, 234, NULL, '$FILENAME$'), (2, 151, 0, NULL), (2, 171, NULL, 'D:/jdoe/working');
INSERT INTO dms_gset (o_component, o_setting, o_numval, o_strval) VALUES
    ('d6c5fcb4-97f9-46ab-a7e5-67722164d365', 400, 1, NULL), ('d6c5fcb4-97f9-46ab-a7e5-67722164d365', 401, 60, NULL),
    ('d6c5fcb4-97f9-46ab-a7e5-67722164d365', 402, NULL, 'cAAAcAAAcAAAcAAAcAAAAAAAAAAA'), ('d6c5fcb4-97f9-46ab-a7e5-67722164d365', 403, 500, NULL),
    ('3f6bd17a-a650-4116-86a6-97b227183231', 400, 0, NULL), ('3f6bd17a-a650-4116-86a6-97b227183231', 401, 60, NULL),
    ('3f6bd17a-a650-4116-86a6-97b227183231', 402, NULL, 'AAAAAAAAAAAAAAAAAAAAAAAAAAAA'), ('3f6bd17a-a650-4116-86a6-97b227183231', 403, 500, NULL),
    ('3f6bd17a-a650-4116-86a6-97b227183231', 801, 0, NULL),
    ('579a8d00-3640-4c37-8ec9-fde482d06028', 400, 1, NULL), ('579a8d00-3640-4c37-8ec9-fde482d06028', 401, 30, NULL),
    ('579a8d00-3640-4c37-8ec9-fde482d06028', 402, NULL, 'cAAAcAAAcAAAcAAAcAAAAAAAAAAA'), ('579a8d00-3640-4c37-8ec9-fde482d06028', 403, 200, NULL);
INSERT INTO rend_opts VALUES
    ('presentation', 'e279e686-32f8-4575-8c4c-f613cab0803a', 'Default Presentation', 'Plots at the design''s own scale'),
    ('rendition', '78b9a502-b940-4674-aa51-e18149117acd', 'PDF Standard', 'One PDF for each input file'),
    ('filename', '18d6eb4c-5025-42ea-88d9-777da4cd3e6a', 'Same As Input', 'The input file''s name with the new extension'),
    ('destination', '4a929f03-b419-4858-b46c-97f2fe266362', 'Input Folder', 'Beside the input document');
