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
CREATE TABLE tsbApply (tsbYear smallint NOT NULL, tsbApplyNo int NOT NULL, tsbBgtYear smallint NOT NULL, tsbApplyWordNum nvarchar(20), IsInterest nvarchar(1), PRIMARY KEY (tsbYear, tsbApplyNo));
CREATE TABLE tsbApplyDtl (tsbYear smallint NOT NULL, tsbApplyNo int NOT NULL, tsbApplySeq int NOT NULL, PRIMARY KEY (tsbYear, tsbApplyNo, tsbApplySeq));
CREATE TABLE tsbCity (tsbCityID nvarchar(10) NOT NULL, tsbCityName nvarchar(50), PRIMARY KEY (tsbCityID));
CREATE TABLE tsbCityArea (tsbCityAreaNo nvarchar(10) NOT NULL, tsbCityAreaName nvarchar(50), PRIMARY KEY (tsbCityAreaNo));
CREATE TABLE tsbDecide (tsbYear smallint NOT NULL, tsbApplyNo int NOT NULL, tsbDecideNo int NOT NULL, PRIMARY KEY (tsbYear, tsbApplyNo, tsbDecideNo));
CREATE TABLE tsbDecideDtl (tsbYear smallint NOT NULL, tsbApplyNo int NOT NULL, tsbApplySeq int NOT NULL, tsbDecideNo int NOT NULL, tsbDecideSeq smallint NOT NULL, tsbMoney decimal(18,2), PRIMARY KEY (tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo, tsbDecideSeq));
CREATE TABLE tsbEstimate (tsbYear smallint NOT NULL, tsbApplyNo int NOT NULL, tsbApplySeq int NOT NULL, tsbDecideNo int NOT NULL, tsbDecideSeq smallint NOT NULL, tsbEstimateNo int NOT NULL, tsbEstimateType nvarchar(1), PRIMARY KEY (tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo, tsbDecideSeq, tsbEstimateNo));
CREATE TABLE tsbMemo (tsbYear smallint NOT NULL, tsbMemoNo int NOT NULL, tsbType nvarchar(1), tsbAliasNo nvarchar(10), PRIMARY KEY (tsbYear, tsbMemoNo));
CREATE TABLE tsbOpenEstimateSetting (tsbYear smallint NOT NULL, PRIMARY KEY (tsbYear));
CREATE TABLE tsbPay (tsbYear smallint NOT NULL, tsbApplyNo int NOT NULL, tsbDecideNo int NOT NULL, tsbPayYear int NOT NULL, tsbPayNo int NOT NULL, tsbPassFlag nvarchar(1), tsbPassUser nvarchar(20), tsbPassDTime datetime, PRIMARY KEY (tsbYear, tsbApplyNo, tsbDecideNo, tsbPayYear, tsbPayNo));
CREATE TABLE tsbPayDtl (tsbYear smallint NOT NULL, tsbApplyNo int NOT NULL, tsbApplySeq int NOT NULL, tsbDecideNo int NOT NULL, tsbDecideSeq smallint NOT NULL, tsbPayYear int NOT NULL, tsbPayNo int NOT NULL, tsbMoney decimal(18,2), tsbFee decimal(18,2), PRIMARY KEY (tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo, tsbDecideSeq, tsbPayYear, tsbPayNo));
CREATE TABLE tsbPayee (tsbPayeeNo nvarchar(20) NOT NULL, tsbPayeeName nvarchar(100), tsbPayeeKind nvarchar(1), StopFlag nvarchar(1), PRIMARY KEY (tsbPayeeNo));
CREATE TABLE tsbPayOffset (tsbYear smallint NOT NULL, tsbApplyNo int NOT NULL, tsbApplySeq int NOT NULL, tsbDecideNo int NOT NULL, tsbDecideSeq smallint NOT NULL, tsbEstimateNo int NOT NULL, tsbPrePayYear int NOT NULL, tsbPrePayNo int NOT NULL, tsbPayYear int NOT NULL, tsbPayNo int NOT NULL, tsbApplyNoEst int NOT NULL, tsbApplySeqEst int NOT NULL, tsbDecideNoEst int NOT NULL, tsbDecideSeqEst smallint NOT NULL, PRIMARY KEY (tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo, tsbDecideSeq, tsbEstimateNo, tsbPrePayYear, tsbPrePayNo, tsbPayYear, tsbPayNo));
CREATE TABLE tsbPayeeProperty (tsbPayeePropertyNo nvarchar(10) NOT NULL, tsbPayeePropertyName nvarchar(50), PRIMARY KEY (tsbPayeePropertyNo));
CREATE TABLE tsbPayeeRole (tsbPayeeRoleNo nvarchar(10) NOT NULL, tsbPayeeRoleName nvarchar(50), PRIMARY KEY (tsbPayeeRoleNo));
CREATE TABLE tsbPrePay (tsbYear smallint NOT NULL, tsbApplyNo int NOT NULL, tsbDecideNo int NOT NULL, tsbPrePayYear int NOT NULL, tsbPrePayNo int NOT NULL, PRIMARY KEY (tsbYear, tsbApplyNo, tsbDecideNo, tsbPrePayYear, tsbPrePayNo));
CREATE TABLE tsbPrePayDtl (tsbYear smallint NOT NULL, tsbApplyNo int NOT NULL, tsbApplySeq int NOT NULL, tsbDecideNo int NOT NULL, tsbDecideSeq smallint NOT NULL, tsbPrePayYear int NOT NULL, tsbPrePayNo int NOT NULL, PRIMARY KEY (tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo, tsbDecideSeq, tsbPrePayYear, tsbPrePayNo));
CREATE TABLE tsbReceipt (tsbYear smallint NOT NULL, tsbApplyNo int NOT NULL, tsbApplySeq int NOT NULL, tsbDecideNo int NOT NULL, tsbDecideSeq smallint NOT NULL, tsbPrePayYear smallint NOT NULL, tsbPrePayNo int NOT NULL, tsbPayYear smallint NOT NULL, tsbPayNo int NOT NULL, tsbReceiveSeq smallint NOT NULL, tsbKind nvarchar(1), tsbReceiveMoney decimal(18,2), PRIMARY KEY (tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo, tsbDecideSeq, tsbPrePayYear, tsbPrePayNo, tsbPayYear, tsbPayNo, tsbReceiveSeq));
CREATE TABLE tsbRptInputData (tsbYear smallint NOT NULL, tsbApplyNo int NOT NULL, tsbApplySeq int NOT NULL, tsbDecideNo int NOT NULL, tsbDecideSeq smallint NOT NULL, tsbOtherNumTot decimal(18,2) NOT NULL, tsbSelfNum decimal(18,2) NOT NULL, tsbPeriodStart datetime NOT NULL, tsbPeriodEnd datetime NOT NULL, tsbExpFinishDate datetime NOT NULL, tsbRealFinishDate datetime NOT NULL, tsbStartDate datetime NOT NULL, tsbEndDate datetime NOT NULL, PRIMARY KEY (tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo, tsbDecideSeq));
CREATE TABLE tsbTransfer (tsbNewYear smallint NOT NULL, tsbNewApplyNo int NOT NULL, tsbNewApplySeq int NOT NULL, tsbNewDecideNo int NOT NULL, tsbNewDecideSeq smallint NOT NULL, tsbOldYear smallint NOT NULL, tsbOldApplyNo int NOT NULL, tsbKind nvarchar(1), PRIMARY KEY (tsbNewYear, tsbNewApplyNo, tsbNewApplySeq, tsbNewDecideNo, tsbNewDecideSeq));
CREATE TABLE tsbUnfinishCause (tsbYear smallint NOT NULL, tsbUfCauseNo int NOT NULL, tsbType nvarchar(1), PRIMARY KEY (tsbYear, tsbUfCauseNo));

-- Year counters of ToolsFun.MsDbFun.GetDbTableYearInc (raw SQL, not mapped)
CREATE TABLE actMain_acmYear_acmNo_Inc (acmYear smallint NOT NULL, acmNo int NOT NULL, PRIMARY KEY (acmYear));
CREATE TABLE bgtBudget_bgtYear_bgtNo_Inc (bgtYear smallint NOT NULL, bgtNo int NOT NULL, PRIMARY KEY (bgtYear));
