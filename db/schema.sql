-- The tables that PharmacyStoreBLL reads, on PostgreSQL, which stands in for the original database
-- server. Safe to load again: nothing is dropped.

-- HON_: hospital settings; every store print reads the first row.
CREATE TABLE IF NOT EXISTS hospital (
    hon_decimal          integer NOT NULL,
    hon_inventorydecimal integer NOT NULL
);
INSERT INTO hospital (hon_decimal, hon_inventorydecimal)
SELECT 2, 2 WHERE NOT EXISTS (SELECT 1 FROM hospital);

-- PSC_/PSN_: a store, keyed by its store counter. psc_siamt 'M' prices issues at MRP.
CREATE TABLE IF NOT EXISTS store (
    psc_counter       varchar(20) PRIMARY KEY,
    psn_grnqtydecimal integer NOT NULL DEFAULT 2,
    psc_siamt         varchar(1)
);

-- MFC_: manufacturer.
CREATE TABLE IF NOT EXISTS manufacturer (
    mfc_code varchar(20) PRIMARY KEY,
    mfc_desc varchar(100)
);

-- RKC_: rack.
CREATE TABLE IF NOT EXISTS rack (
    rkc_code varchar(20) PRIMARY KEY,
    rkc_desc varchar(100)
);

-- ITC_/ITN_: item.
CREATE TABLE IF NOT EXISTS item (
    itc_code        varchar(20) PRIMARY KEY,
    itc_alias       varchar(20),
    itc_desc        varchar(100) NOT NULL,
    itc_medcat      varchar(50),
    itc_batchrqd    varchar(1),
    itc_mfccode     varchar(20) REFERENCES manufacturer,
    itc_rkccode     varchar(20) REFERENCES rack,
    itn_mrp         numeric,
    itn_prate       numeric,
    itn_originalmrp numeric
);

-- SIC_/SIN_: one row per item line of an issue. sic_type is 'S' (store issue), 'SS'
-- (store-to-store issue) or 'D' (direct issue); sic_store is the store counter that made it.
-- sin_amount is stored for store issues; the other two price their lines by the store's setting.
CREATE TABLE IF NOT EXISTS store_issue (
    sic_type      varchar(2)  NOT NULL,
    sic_slno      varchar(20) NOT NULL,
    sin_lineno    integer     NOT NULL,
    sic_store     varchar(20),
    sic_itemcode  varchar(20) NOT NULL REFERENCES item,
    sic_batchno   varchar(30),
    sic_expdate   date,
    sic_uomtype   varchar(1),
    sin_uomqty    numeric,
    sin_issuedqty numeric,
    sin_reqqty    numeric,
    sin_amount    numeric,
    sic_indentno  varchar(20),
    sic_reqdate   timestamp,
    PRIMARY KEY (sic_type, sic_slno, sin_lineno)
);

-- NRC_/NRD_/NRN_: medicine request; nrn_status 0 awaits approval.
CREATE TABLE IF NOT EXISTS medicine_request (
    nrn_slno             serial PRIMARY KEY,
    nrd_date             date NOT NULL,
    nrc_doctor           varchar(100),
    nrc_desc             varchar(100) NOT NULL,
    nrc_substitute       varchar(20) REFERENCES item,
    nrn_qty              numeric,
    nrc_manufacturer     varchar(100),
    nrc_pharmacologydetl varchar(200),
    nrc_supplier         varchar(100),
    nrc_generic_desc     varchar(100),
    nrc_remarks          varchar(200),
    nrn_status           integer NOT NULL DEFAULT 0
);

-- POC_: purchase order master; poc_amfromslno is the order that this one amends.
CREATE TABLE IF NOT EXISTS purchase_order (
    poc_slno       varchar(20) PRIMARY KEY,
    po_no          varchar(30) NOT NULL,
    poc_amfromslno varchar(20)
);
