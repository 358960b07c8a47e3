-- Schema of the data dictionary (009 NorsaRen, SQLite), in the plainest form the code implies.
-- 部门代码: the departments the dialog (AddOrModityDepartCodeViewModel) saves and checks for repeats, 035's manual match
-- (ManuallyConfigureTheFormViewModel DpcodeCollection) and 010's export-detail dialog read: the columns of the entity
-- dpcode_info (002).
create table if not exists dpcode_info (dpcode_ID text, dpcode text, dpname text, flag text, AddUserID text, AddTime text, UpdateUserID text, UpdateTime text);
