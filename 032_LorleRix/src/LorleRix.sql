-- The table the exchange-rate program reads (SQLite) that no other schema defines, in the plainest form its SQL implies:
-- v_acmcode, the currency codes and names the add/edit dialog looks a typed currency's name up in (CompileEntity.BiCode).
-- It ships empty: the dialog refuses a currency code it does not find there.
create table if not exists v_acmcode (bicode text, biname text);
-- The currency code table of the day-rate import (RateViewModel.ImportDayFuntion: the first column of the currency's
-- row becomes the rate's HLBZ, the currency code as the add dialog saves it) and of 006's declaration read-in (007
-- CustomerDeclarationQuery.GetTableStructure("bicode"), read whole), whose new rate 010's 收汇 and 不能收汇 dialogs
-- store (018 DataBizLogic.Set_bicode_new_hl).
create table if not exists bicode (bicode text, biname text, new_hl numeric);
