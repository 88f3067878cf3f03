-- Tables of the entity model (DBModel.NORVIREXEntities). Plain SQL that SQL Server and SQLite both accept.

CREATE TABLE actMain (acmYear smallint NOT NULL, acmNo int NOT NULL, PRIMARY KEY (acmYear, acmNo));
CREATE TABLE actPlanApproval (acmYear smallint NOT NULL, plnTrlAppCode int NOT NULL, codCodeVer smallint, plnTrlPlanCode nvarchar(20), PRIMARY KEY (acmYear, plnTrlAppCode));
CREATE TABLE codActKidOutlayCode (acmKidNum nvarchar(10) NOT NULL, acvOutlayCode nvarchar(20) NOT NULL, acvOutlayYear smallint NOT NULL, SubKid nvarchar(10) NOT NULL, PRIMARY KEY (acmKidNum, acvOutlayCode, acvOutlayYear, SubKid));
CREATE TABLE codActPayeeKind (pekCode nvarchar(10) NOT NULL, pekLevel smallint NOT NULL, PRIMARY KEY (pekCode));
CREATE TABLE codDepartName (dptCode nvarchar(10) NOT NULL, dptName nvarchar(50), dptStopFlag nvarchar(1), PRIMARY KEY (dptCode));
CREATE TABLE codDepBiz (codCodeVer smallint NOT NULL, dpzBizCode nvarchar(10) NOT NULL, dpzDepCode nvarchar(10) NOT NULL, PRIMARY KEY (codCodeVer, dpzBizCode, dpzDepCode));
CREATE TABLE codOutlayCode (codCodeVer smallint NOT NULL, oulOutlayCode nvarchar(20) NOT NULL, oulOutlayName nvarchar(100), oulStopFlag nvarchar(1), oulLevel smallint, oulLevelEnd smallint, PRIMARY KEY (codCodeVer, oulOutlayCode));
CREATE TABLE codPlanCode (codCodeVer smallint NOT NULL, plnPlanCode nvarchar(20) NOT NULL, plnPlanName nvarchar(100), plnStopFlag nvarchar(1), plnLevel smallint, plnLevelEnd smallint, PRIMARY KEY (codCodeVer, plnPlanCode));
CREATE TABLE codRankName (rnkCode nvarchar(10) NOT NULL, PRIMARY KEY (rnkCode));
CREATE TABLE codSubsidyCatName (codCodeVer smallint NOT NULL, SubCatCode nvarchar(10) NOT NULL, SubCatName nvarchar(100), PRIMARY KEY (codCodeVer, SubCatCode));
CREATE TABLE codSubsidyOutlay (codCodeVer smallint NOT NULL, SubCatCode nvarchar(10) NOT NULL, OutlayCode nvarchar(20) NOT NULL, PRIMARY KEY (codCodeVer, SubCatCode, OutlayCode));
CREATE TABLE codTrlKind (codTrlKindCode nvarchar(10) NOT NULL, PRIMARY KEY (codTrlKindCode));
CREATE TABLE codTrlMember (acmYear smallint NOT NULL, plnTrlAppCode int NOT NULL, ctmNo int NOT NULL, ctmDelegateFlag nvarchar(1), ctmPayUnitNo nvarchar(10), ctmPayUnitName nvarchar(50), ctmPayUserNo nvarchar(10), ctmPayUserName nvarchar(50), ctmUnitName nvarchar(50), ctmUserName nvarchar(50), ctmUserTitle nvarchar(50), PRIMARY KEY (acmYear, plnTrlAppCode, ctmNo));
CREATE TABLE codTrlPlanCode (codCodeVer smallint NOT NULL, plnTrlPlanCode nvarchar(20) NOT NULL, plnTrlKind nvarchar(10), PRIMARY KEY (codCodeVer, plnTrlPlanCode));
CREATE TABLE fileDetail (fimPK nvarchar(50) NOT NULL, fidDNo int NOT NULL, PRIMARY KEY (fimPK, fidDNo));
CREATE TABLE sysBaseUser (PK_usrNo int NOT NULL, usrAlias nvarchar(50), PRIMARY KEY (PK_usrNo));
CREATE TABLE sysGroupData (PK_grpNo smallint NOT NULL, PK_mnuNo nvarchar(20) NOT NULL, PRIMARY KEY (PK_grpNo, PK_mnuNo));
CREATE TABLE sysMenuBase (PK_MnuNo nvarchar(20) NOT NULL, mnuMode nvarchar(200), PRIMARY KEY (PK_MnuNo));
CREATE TABLE sysUserPower (PK_usrNo smallint NOT NULL, PK_grpNo smallint NOT NULL, PRIMARY KEY (PK_usrNo, PK_grpNo));
CREATE TABLE tsbCity (tsbCityID nvarchar(10) NOT NULL, tsbCityName nvarchar(50), PRIMARY KEY (tsbCityID));
CREATE TABLE tsbCityArea (tsbCityAreaNo nvarchar(10) NOT NULL, tsbCityAreaName nvarchar(50), PRIMARY KEY (tsbCityAreaNo));
CREATE TABLE tsbOpenEstimateSetting (tsbYear smallint NOT NULL, PRIMARY KEY (tsbYear));
CREATE TABLE tsbPayeeProperty (tsbPayeePropertyNo nvarchar(10) NOT NULL, tsbPayeePropertyName nvarchar(50), PRIMARY KEY (tsbPayeePropertyNo));
CREATE TABLE tsbPayeeRole (tsbPayeeRoleNo nvarchar(10) NOT NULL, tsbPayeeRoleName nvarchar(50), PRIMARY KEY (tsbPayeeRoleNo));
CREATE TABLE tsbPrePay (tsbYear smallint NOT NULL, tsbApplyNo int NOT NULL, tsbDecideNo int NOT NULL, tsbPrePayYear int NOT NULL, tsbPrePayNo int NOT NULL, PRIMARY KEY (tsbYear, tsbApplyNo, tsbDecideNo, tsbPrePayYear, tsbPrePayNo));
