-- Tables, with the columns the program reads or writes. Loaded anew by setup.sh.
DROP SCHEMA IF EXISTS public CASCADE;
CREATE SCHEMA public;

CREATE DOMAIN ud_ma AS varchar(32);

CREATE TABLE dmdvcs (ma_dvcs ud_ma PRIMARY KEY, ten_dvcs varchar(128));
CREATE TABLE dmkh (ma_kh ud_ma PRIMARY KEY, ten_kh varchar(128));
CREATE TABLE dmdvt (dvt ud_ma PRIMARY KEY, ten_dvt varchar(64));
CREATE TABLE dmbp (ma_bp ud_ma PRIMARY KEY, ten_bp varchar(128));
CREATE TABLE dmvt (ma_vt ud_ma PRIMARY KEY, ten_vt varchar(128), dvt ud_ma, gia_ton smallint DEFAULT 0,
    sua_tk_vt smallint DEFAULT 0, weight numeric DEFAULT 0, volume numeric DEFAULT 0, lo_yn smallint DEFAULT 0, model varchar(64));
CREATE TABLE dmbom (ma_cau_truc ud_ma, ma_vt ud_ma, sl_sp numeric, PRIMARY KEY (ma_cau_truc, ma_vt));
CREATE TABLE dmmagd (ma_ct varchar(3), ma_gd ud_ma, ten_gd varchar(128), ten_gd2 varchar(128), status varchar(1) DEFAULT '1',
    PRIMARY KEY (ma_ct, ma_gd));
CREATE TABLE dmttct (ma_ct varchar(3), status varchar(1), statusname varchar(64), statusname2 varchar(64), PRIMARY KEY (ma_ct, status));
CREATE TABLE userinfo (user_id serial PRIMARY KEY, user_name varchar(32) UNIQUE, password varchar(32), ma_dvcs ud_ma);

-- Production orders (PD1): headers and product lines.
CREATE TABLE ph87 (stt_rec varchar(32) PRIMARY KEY, ma_ct varchar(3) DEFAULT 'PD1', ma_dvcs ud_ma, ma_gd ud_ma, so_ct varchar(20),
    ngay_ct date, ma_kh ud_ma, ma_vt ud_ma, dvt ud_ma, ma_bp ud_ma, so_luong numeric DEFAULT 0, dien_giai varchar(256),
    status varchar(1) DEFAULT '2', app_yn smallint DEFAULT 0, lenh_sx_ecn_yn smallint DEFAULT 0, app_ecn_yn smallint DEFAULT 0,
    nguoi_duyet varchar(32), ngay_duyet date, gio_duyet varchar(16));
CREATE TABLE ct87sp (stt_rec varchar(32) REFERENCES ph87 ON DELETE CASCADE, ln int, ma_vt ud_ma, dvt ud_ma,
    so_luong numeric DEFAULT 0, sl_duyet numeric DEFAULT 0, PRIMARY KEY (stt_rec, ln));
-- Approved product lines, written by postpd.
CREATE TABLE ctpd1 (stt_rec varchar(32), ln int, ma_vt ud_ma, so_luong numeric, PRIMARY KEY (stt_rec, ln));
CREATE TABLE nchistory (id serial PRIMARY KEY, stt_rec varchar(32), read_y_n smallint DEFAULT 0);

-- Documents made from an order: stock issues (84), production reports (tksx), receipts (74).
CREATE TABLE ph84 (stt_rec varchar(32) PRIMARY KEY, status varchar(1));
CREATE TABLE ct84 (stt_rec varchar(32), stt_rec_pd1 varchar(32));
CREATE TABLE phtksx (stt_rec varchar(32) PRIMARY KEY, status varchar(1));
CREATE TABLE cttksx (stt_rec varchar(32), stt_rec_pd1 varchar(32));
CREATE TABLE ph74 (stt_rec varchar(32) PRIMARY KEY, status varchar(1));
CREATE TABLE ct74 (stt_rec varchar(32), stt_rec_pd1 varchar(32));

-- The framework's texts, options and grid columns, per program.
CREATE TABLE sysmessage (sysid varchar(32), id varchar(8), msg varchar(256), msg2 varchar(256), PRIMARY KEY (sysid, id));
CREATE TABLE sysoptions (name varchar(32) PRIMARY KEY, val varchar(256), val2 varchar(256));
CREATE TABLE sysgrid (sysid varchar(32), field varchar(32), caption varchar(64), caption2 varchar(64), width int,
    PRIMARY KEY (sysid, field));

-- Rewrites the order's rows in ctpd1: its product lines while the header's status is 3, none
-- otherwise. Returns the number of rows written.
CREATE FUNCTION postpd(p_stt_rec varchar) RETURNS int AS $$
    DELETE FROM ctpd1 WHERE stt_rec = p_stt_rec;
    INSERT INTO ctpd1 (stt_rec, ln, ma_vt, so_luong)
        SELECT c.stt_rec, c.ln, c.ma_vt, c.sl_duyet FROM ct87sp c JOIN ph87 h ON h.stt_rec = c.stt_rec
        WHERE c.stt_rec = p_stt_rec AND h.status = '3';
    SELECT count(*)::int FROM ctpd1 WHERE stt_rec = p_stt_rec;
$$ LANGUAGE sql;
