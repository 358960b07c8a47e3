-- Tables MiroMex's statements read and write (SQLite), in the plainest form its SQL implies: Exchange_Rate (the
-- agent-proof confirmation's rates, one row a currency and month) and B_DR_MAIN (the declaration-exists check's
-- marks, XXJC_FLAG and the declaration-state flags its resets clear, by BGD_NO).
create table if not exists Exchange_Rate (CON_SEQNO text, BI_CODE text, BI_NAME text, SB_YM text, FRATE numeric, HL_FLAG text, ISRENEW integer);
create table if not exists B_DR_MAIN (BGD_NO text, XXJC_FLAG integer, SBZT_FLAG integer, XX_ZT_FLAG integer, SBZT_CP_FLAG text, XXBG_CD_FLAG integer, XXPS_FLAG integer, SBZT_REMARK text, REV_SEND_YSH_TIME text);
-- CustomsDeclarationDownload SelectMaxLjDateTime / SelectMaxImportLjDateTime (the export, import and DLZM download
-- windows' start date, 006 CustomsDeclarationDLVM.OptionsAndStart, ImportDownloadVM, DlzmDownloadVM): the latest LJ_DATE stored.
create table if not exists CUSTOMS_BGD_INFO_T (LJ_DATE datetime);
create table if not exists CUSTOMS_IMPORT_BGD_INFO_T (LJ_DATE datetime);
-- CustomerDeclarationQuery GetBgdDataByBgdnoListPrint (006 PrintingOptionsVM.Reprint, 打印 by declaration number): the
-- declarations' order nodes, of which the print takes each number's last.
create table if not exists t_declareorder_info (BGD_NO text, BGD_NODE integer);
