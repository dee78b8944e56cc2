-- Users, roles, permissions, system settings.
CREATE TABLE UserInfo (ID integer PRIMARY KEY, Name text, Password text, RoleID integer, IsEffective boolean);
CREATE TABLE Role (ID integer PRIMARY KEY, Name text);
CREATE TABLE Permission (Code text PRIMARY KEY, Name text, PreCode text);
CREATE TABLE RolePermission (RoleID integer, Code text);
CREATE TABLE SysDisposition (KeyCode text PRIMARY KEY, Value text);

-- Password = SecurityDES.ConvertSecString('111111').
INSERT INTO UserInfo VALUES (0, 'Admin', 'yZBqIlNTyBA=', 0, true);
INSERT INTO Role VALUES (0, '超级管理员');

-- Root entries have PreCode ''; a sub-item's PreCode is its root's Code.
INSERT INTO Permission VALUES
('01', '基础数据', ''), ('0101', '基础信息', '01'), ('0102', '西药字典', '01'), ('0103', '中药字典', '01'), ('0104', '供应商', '01'),
('02', '入库管理', ''), ('0201', '西药入库', '02'), ('0202', '中药入库', '02'), ('0203', '采购计划', '02'),
('03', '库存管理', ''), ('0301', '库存查询', '03'), ('0302', '批次管理', '03'), ('0303', '价格管理', '03'), ('0304', '报损', '03'),
('04', '销售管理', ''), ('0401', '西药销售', '04'), ('0402', '中药销售', '04'), ('0403', '退药', '04'), ('0404', '处方登记', '04'),
('05', '会员管理', ''), ('0501', '会员卡', '05'), ('0502', '积分返现', '05'),
('06', '出库管理', ''), ('0601', '西药出库', '06'), ('0602', '中药出库', '06'),
('07', '盘点养护', ''), ('0701', '西药盘点', '07'), ('0702', '中药盘点', '07'), ('0703', '养护记录', '07'),
('08', '系统管理', ''), ('0801', '用户管理', '08'), ('0802', '角色权限', '08'), ('0803', '系统设置', '08'), ('0804', '数据维护', '08');

INSERT INTO SysDisposition VALUES
('ArriveEffectiveDay', '0'), ('ReturnCashBase', '0'), ('Medicine', 'True'), ('MedicineChinese', 'True'),
('Sound', 'True'), ('ReturnOption', 'False'), ('AutoReturnDate', '1月1号'), ('IsSysDB', 'False'),
('IsFillCash', 'False'), ('DBVersion', '1.0'), ('DBType', 'Person'), ('MdcChsDoctor', '1.00'),
('MdcUnSelledDays', '60'), ('IsBackUpPath', 'False'), ('BackUpPath', ''), ('IsBackUpTime', 'False'),
('BackUpPerDay', '2'), ('BackUpTime', '11:50'), ('BackUpFileMax', '4'), ('BackUpLastTime', '2000-01-01'),
('ReportPrinter', '默认打印机'), ('BillReportPrinter', '默认打印机'), ('TicketPrinter', '默认打印机'),
('OutStorageSellReport', 'False'), ('InCountTogether', 'False'), ('IsPayDiscount', 'False'), ('MinDiscount', '90');

-- Base entries, dictionaries, supply factories, supplier quoted items.
-- BaseInfo.MdsType: X western, Z herbal, C common. NodeType: LB drug types, DW units, JX drug forms,
-- RK in-storage types, GY suppliers, WL contact shops, CK outlets, JS payment ways, JG price codes.
CREATE TABLE BaseInfo (MdsType varchar(1) NOT NULL, NodeType varchar(4) NOT NULL, Code text NOT NULL, Name text NOT NULL, ChsCode text, PRIMARY KEY (MdsType, NodeType, Code));
CREATE TABLE DictionaryMdc (ID integer PRIMARY KEY, BarCode text, Name text, ChsCode text, Standards text, UnitCode text, DrugFormCode text, TypeCode text, ProductionFactoryCode text, LicenseTitle text, UpdateDate timestamp);
CREATE TABLE DictionaryMdcChs (ID integer PRIMARY KEY, Name text, ChsCode text, Standards text, UnitCode text, TypeCode text, ProductionAreaCode text, UpdateDate timestamp);
CREATE TABLE SupplyFactoryMdc (SupplyFactoryCode text PRIMARY KEY, Name text, LinkMan text, Phone text, Address text);
CREATE TABLE SupplyFactoryMdcChs (SupplyFactoryCode text PRIMARY KEY, Name text, LinkMan text, Phone text, Address text);
CREATE TABLE SupplyMdc (ID integer PRIMARY KEY, SupplyFactoryCode text, BarCode text, Name text, ChsCode text, Standards text, UnitCode text, ProductionFactoryCode text, Price real);
CREATE TABLE SupplyMdcChs (ID integer PRIMARY KEY, SupplyFactoryCode text, ChsMdcID text, Name text, ChsCode text, Standards text, UnitCode text, ProductionAreaCode text, Price real);
INSERT INTO BaseInfo (MdsType, NodeType, Code, Name, ChsCode) VALUES
('X', 'LB', '000001', '西药', 'XY'),
('X', 'LB', '000002', '中成药', 'ZCY'),
('Z', 'LB', '000001', '中草药', 'ZCY'),
('X', 'DW', '000001', '盒', 'H'),
('X', 'DW', '000002', '瓶', 'P'),
('Z', 'DW', '000001', '克', 'K'),
('X', 'JX', '000001', '片剂', 'PJ'),
('X', 'JX', '000002', '胶囊', 'JN'),
('C', 'RK', '000001', '采购入库', 'CGRK'),
('C', 'CK', '000001', '门市', 'MS'),
('C', 'JS', '000001', '现金', 'XJ'),
('C', 'JS', '000002', '会员卡', 'HYK'),
('C', 'JG', '000001', '零售价', 'LSJ'),
('C', 'JG', '000002', '会员价', 'HYJ');

-- In-vouchers, draft lines, receiving history, purchase plans.
CREATE TABLE MdcInVouchers (ID text PRIMARY KEY, VoucherNo text, VoucherDate timestamp, InStorageType text, SupplyFactory text, InWorker text, IsIn boolean NOT NULL DEFAULT false, Memo text);
CREATE TABLE MdcChsInVouchers (ID text PRIMARY KEY, VoucherNo text, VoucherDate timestamp, InStorageType text, SupplyFactory text, InWorker text, IsIn boolean NOT NULL DEFAULT false, Memo text);
CREATE TABLE InStorage (InStorageID text, BarCode text, ChsCode text, Name text, Count integer, Price real, Standards text, LicenseTitle text, SupplyFactoryCode text, TypeCode text, UnitCode text, DrugFormCode text, ProductionFactoryCode text, ProductionDate timestamp, EffectiveDate timestamp, InDate timestamp, BatchNumber text, Worker text);
CREATE TABLE InChsStorage (InStorageID text, ChsMdcID text, ChsCode text, Name text, Count integer, Price real, Standards text, SupplyFactoryCode text, TypeCode text, UnitCode text, ProductionAreaCode text, InDate timestamp, Worker text);
-- citext: the receiving-history code search (given SQL, ChsCode like '...%') ignores case, as on the program's first server.
CREATE EXTENSION IF NOT EXISTS citext;
CREATE TABLE InStorageHistory (InStorageID text, BarCode text, ChsCode citext, Name text, Count integer, Price real, Standards text, LicenseTitle text, SupplyFactoryCode text, TypeCode text, UnitCode text, DrugFormCode text, ProductionFactoryCode text, ProductionDate timestamp, EffectiveDate timestamp, InDate timestamp, BatchNumber text, Worker text, InStorageDate timestamp);
CREATE TABLE InChsStorageHistory (InStorageID text, ChsMdcID text, ChsCode text, Name text, Count integer, Price real, Standards text, SupplyFactoryCode text, TypeCode text, UnitCode text, ProductionAreaCode text, InDate timestamp, Worker text, InStorageDate timestamp);
CREATE TABLE InterPlan (BarCode text, ChsCode text, Name text, Count integer, Price real, Standards text, LicenseTitle text, SupplyFactoryCode text, TypeCode text, UnitCode text, DrugFormCode text, ProductionFactoryCode text, InDate timestamp, Worker text);
CREATE TABLE InterChsPlan (ChsMdcID text, ChsCode text, Name text, Count integer, Price real, Standards text, SupplyFactoryCode text, TypeCode text, UnitCode text, ProductionAreaCode text, InDate timestamp, Worker text);

CREATE TABLE MdcRoom (BarCode text, ChsCode text, Name text, Standards text, UnitCode text, TypeCode text, DrugFormCode text, ProductionFactoryCode text, LicenseTitle text, MinStorage integer, MaxStorage integer, Discount real, IsDiscount boolean, FractionBase real, IsFraction boolean, IsUnSell boolean);
CREATE TABLE MdcChsRoom (ID text, ChsCode text, Name text, Standards text, UnitCode text, TypeCode text, ProductionAreaCode text, MinStorage integer, MaxStorage integer, Discount real, IsDiscount boolean, FractionBase real, IsFraction boolean, IsUnSell boolean);
CREATE TABLE MdcBatch (BarCode text, InStorageDate timestamp, BatchNumber text, ProductionDate timestamp, EffectiveDate timestamp, SupplyFactoryCode text, InCount integer, Count integer, InPrice real, OutPrice real, PriceCode text, PriceDate timestamp);
CREATE TABLE MdcChsBatch (ID text, InStorageDate timestamp, SupplyFactoryCode text, InCount integer, Count integer, InPrice real, OutPrice real, PriceCode text, PriceDate timestamp);
CREATE TABLE MdcPrice (BarCode text, PriceCode text, Price real);
CREATE TABLE MdcChsPrice (ChsMdcID text, PriceCode text, Price real);
CREATE TABLE MdcPriceTag (BarCode text, Name text, Standards text, UnitCode text, ProductionFactoryCode text, OutPrice real, Count integer);
CREATE TABLE MdcChsPriceTag (ID text, Name text, Standards text, UnitCode text, ProductionAreaCode text, OutPrice real, Count integer);

CREATE TABLE Consumption (ID text PRIMARY KEY, ConsumptionDate timestamp, Sum real DEFAULT 0, Cost real DEFAULT 0, Fraction real DEFAULT 0, Worker text);
CREATE TABLE GuideRecord (ConsumptionID text, Guider integer);
CREATE TABLE ConsumptionPay (ConsumptionID text, Pay real DEFAULT 0, PayWay text);
CREATE TABLE Retail (BarCode text, ConsumptionID text, Count integer DEFAULT 0, Discount real DEFAULT 100, InPrice real DEFAULT 0, OutPrice real DEFAULT 0, RetailDate timestamp, UnitCode text, InStorageDate timestamp, PriceCode text);
CREATE TABLE RetailChs (ChsMdcID text, ConsumptionID text, Count integer DEFAULT 0, Discount real DEFAULT 100, InPrice real DEFAULT 0, OutPrice real DEFAULT 0, RetailDate timestamp, UnitCode text, InStorageDate timestamp, PriceCode text);
CREATE TABLE ReturnedMedicine (BarCode text, ConsumptionID text, Count integer DEFAULT 0, Discount real DEFAULT 100, InPrice real DEFAULT 0, OutPrice real DEFAULT 0, PayWay text, RetailDate timestamp, RetailWorker text, ReturnDate timestamp, ReturnWorker text, UnitCode text, Reason text);
CREATE TABLE MemberCard (ID text PRIMARY KEY, IdentityCard text, Name text, Phone text, Address text, Cash real DEFAULT 0, Fraction real DEFAULT 0, IsEffective boolean DEFAULT true, CardState text, StateChangeDate timestamp, Worker text, CreateDate timestamp);
CREATE TABLE MemberCardState (Code text PRIMARY KEY, Name text);
INSERT INTO MemberCardState (Code, Name) VALUES ('0', '正常'), ('1', '挂失'), ('2', '冻结'), ('3', '注销');
CREATE TABLE MemberFillCash (CardID text, IdentityCard text, Cash real DEFAULT 0, Date timestamp, Surplus real DEFAULT 0, Worker text);
CREATE TABLE MemberConsumption (CardID text, IdentityCard text, ConsumptionID text, Consumption real DEFAULT 0, Fraction real DEFAULT 0, Date timestamp);
CREATE TABLE OutContactShop (ConsumptionID text, ContactShopCode text);
CREATE TABLE OutMdcStorage (BarCode text PRIMARY KEY, OutPrice real DEFAULT 0, SellCount integer DEFAULT 0);
CREATE TABLE OutMdcChsStorage (ID text PRIMARY KEY, OutPrice real DEFAULT 0, SellCount integer DEFAULT 0);
CREATE TABLE RegisterPrescribe (ConsumptionID text PRIMARY KEY, Name text, Sex boolean DEFAULT true, Age integer DEFAULT 0, Address text, Telephone text, Illness text, Doctor text, RegAddress text, RegDate timestamp, RegPartType text, Taker text, Checker text, Memo text);

CREATE TABLE MdcMaintenance (
    ID text PRIMARY KEY,
    BarCode text,
    MaintenanceDate timestamp,
    Content text,
    Result text,
    Worker text,
    Memo text
);
CREATE TABLE MdcChsMaintenance (
    ID text PRIMARY KEY,
    ChsMdcID text,
    MaintenanceDate timestamp,
    Content text,
    Result text,
    Worker text,
    Memo text
);

