-- Tables of the users and departments (SQLite) that no other schema defines, in the plainest form the code implies:
-- user_info: the users the server management's user dialog and list, the platform's login, user list and import and
-- ElraDor's user manager read and write (entity user_info; CreateTime, which the user dialog's save writes, and dec_emp and
-- ymw_usr, which 011's declaration SQL reads).
-- depart_info: the departments the server management's department dialog saves (entity depart_info; DP_manager and
-- DP_contactInfo1, which its save names, and dp_index, by which the department list sorts).
-- The platform's build copies this file beside it (its project file links it), so its registration creates them.
create table if not exists user_info (User_ID text, User_Code text, User_LogName text, User_Name text, gender text, User_Pwd text, Role_ID text, Role_Name text, birthday datetime, dpcode_ID text, dpname text, depart_ID text, rs_date datetime, headship text, rz_date datetime, title text, tel_work text, tel_home text, tel_mobile text, email text, details text, AddUserID text, AddTime text, UpdateUserID text, UpdateTime text, XTTS_SD_ID text, cpygxid text, swbs text, CreateTime text, dec_emp text, ymw_usr text);
create table if not exists depart_info (depart_ID text, dp_no text, dpname text, dp_func text, dp_funcKey text, dp_Chinese text, DP_manager text, DP_contactInfo1 text, dp_index integer, AddUserID text, AddTime text, UpdateUserID text, UpdateTime text);
-- The user table the server management's password reset updates when no company is logged in (ServerManagerViewModel
-- ResetUserPasswords, first-commit SQL "update ETR_U_INFO set USER_PWD=..."), with the one column that SQL names.
create table if not exists ETR_U_INFO (USER_PWD text);
