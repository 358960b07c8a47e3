-- The table the exchange-rate program reads (SQLite) that no other schema defines, in the plainest form its SQL implies:
-- v_acmcode, the currency codes and names the add/edit dialog looks a typed currency's name up in (CompileEntity.BiCode).
-- It ships empty: the dialog refuses a currency code it does not find there.
create table if not exists v_acmcode (bicode text, biname text);
