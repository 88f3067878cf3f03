-- Tables of the entity model (DBModel.NORVIREXEntities). Plain SQL that SQL Server and SQLite both accept.

CREATE TABLE actMain (acmYear smallint NOT NULL, acmNo int NOT NULL, PRIMARY KEY (acmYear, acmNo));
CREATE TABLE fileDetail (fimPK nvarchar(50) NOT NULL, fidDNo int NOT NULL, PRIMARY KEY (fimPK, fidDNo));
CREATE TABLE sysBaseUser (PK_usrNo int NOT NULL, usrAlias nvarchar(50), PRIMARY KEY (PK_usrNo));
CREATE TABLE tsbCity (tsbCityID nvarchar(10) NOT NULL, tsbCityName nvarchar(50), PRIMARY KEY (tsbCityID));
CREATE TABLE tsbCityArea (tsbCityAreaNo nvarchar(10) NOT NULL, tsbCityAreaName nvarchar(50), PRIMARY KEY (tsbCityAreaNo));
CREATE TABLE tsbOpenEstimateSetting (tsbYear smallint NOT NULL, PRIMARY KEY (tsbYear));
CREATE TABLE tsbPayeeProperty (tsbPayeePropertyNo nvarchar(10) NOT NULL, tsbPayeePropertyName nvarchar(50), PRIMARY KEY (tsbPayeePropertyNo));
CREATE TABLE tsbPayeeRole (tsbPayeeRoleNo nvarchar(10) NOT NULL, tsbPayeeRoleName nvarchar(50), PRIMARY KEY (tsbPayeeRoleNo));
CREATE TABLE tsbPrePay (tsbYear smallint NOT NULL, tsbApplyNo int NOT NULL, tsbDecideNo int NOT NULL, tsbPrePayYear int NOT NULL, tsbPrePayNo int NOT NULL, PRIMARY KEY (tsbYear, tsbApplyNo, tsbDecideNo, tsbPrePayYear, tsbPrePayNo));
