-- The tables that the consolidated bill page reads and writes.
-- A request's status: P pending, B billed, C cancelled; only pending requests are listed and cancelled.

CREATE TABLE OPSETTING (
    HO_CODE         varchar(10) PRIMARY KEY,
    CN_CODE         varchar(10),
    OPC_BILLOUTLET  varchar(10),
    OPC_BILLCOUNTER varchar(10),
    OPC_PHBILLADD   varchar(10),
    OPC_PHOUTLET    varchar(10),
    OPC_PHCOUNTER   varchar(10),
    OPC_MEDCCODE    varchar(10),
    OPC_RNDTYPE     char(1),
    OPN_ROUND       numeric(10,2)
);

CREATE TABLE DOCTORMST (
    DO_CODE  varchar(10) PRIMARY KEY,
    DOC_NAME varchar(100)
);

CREATE TABLE patprocdreqmst (
    PR_SLNO          serial PRIMARY KEY,
    PT_NO            varchar(20),
    DO_CODE          varchar(10),
    DEPT_STATUS      varchar(2) DEFAULT 'OP',
    PRD_DATE         date,
    PRD_ORDERED_DATE timestamp DEFAULT now(),
    PR_STATUS        char(1) DEFAULT 'P',
    PR_REMARKS       varchar(200)
);

CREATE TABLE PATDRGREQMST (
    DR_SLNO     serial PRIMARY KEY,
    PT_NO       varchar(20),
    DO_CODE     varchar(10),
    DEPT_STATUS varchar(2) DEFAULT 'OP',
    DRD_DATE    date,
    DR_STATUS   char(1) DEFAULT 'P'
);

CREATE TABLE SURGERYREQMST (
    SR_SLNO   serial PRIMARY KEY,
    PT_NO     varchar(20),
    DO_CODE   varchar(10),
    SR_CODE   varchar(10),
    TH_CODE   varchar(10),
    RQ_DATE   date,
    SR_STATUS char(1) DEFAULT 'P'
);

-- VRQ_TYPE: V visit, A admission
CREATE TABLE VISITREQMST (
    VRQ_SLNO   serial PRIMARY KEY,
    PT_NO      varchar(20),
    BY_DO_CODE varchar(10),
    TO_DO_CODE varchar(10),
    VRQ_TYPE   char(1),
    VRQ_DATE   date,
    VRQ_STATUS char(1) DEFAULT 'P'
);

CREATE TABLE CANCELREMARKS (
    CR_SLNO    serial PRIMARY KEY,
    PR_SLNO    integer,
    US_CODE    varchar(10),
    CR_REMARKS varchar(200),
    PT_NO      varchar(20),
    CR_DATE    timestamp DEFAULT now()
);

CREATE TABLE OPBILLDTL (
    BD_SLNO   serial PRIMARY KEY,
    BL_SLNO   integer,
    BL_TYPE   varchar(10),
    BD_ITEM   varchar(100),
    BD_QTY    numeric(10,2),
    BD_RATE   numeric(12,2),
    BD_VAT    numeric(12,2) DEFAULT 0,
    BD_AMOUNT numeric(12,2)
);
