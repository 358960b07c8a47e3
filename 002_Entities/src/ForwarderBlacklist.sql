-- The forwarding companies' black list (SQLite): the columns of the entity hdgs_hmd (002), which its dialog (034
-- ModifyOrAddForwarderCompanyBlacklistVM) saves, and dzph, which that dialog's duplicate check reads.
create table if not exists hdgs_hmd (hmd_id text, hdxy_id text, nsrdj_no text, sGUID text, sq_date datetime, hd_mc text, scjydz text, lxr text, lxdh text, khh text, acc_no text, dzph text);
