using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DBModel
{
    // 資料表對應的實體類別: only the columns that the DAO classes use, plus each table's key
    // ([Key] with its Column order). Tables and columns are those of schema.sql.

    #region 會計
    public class actMain
    {
        [Key, Column(Order = 0)] public short acmYear { get; set; }
        [Key, Column(Order = 1)] public int acmNo { get; set; }
    }
    #endregion

    #region 系統
    public class fileDetail
    {
        [Key, Column(Order = 0)] public string fimPK { get; set; }
        [Key, Column(Order = 1)] public int fidDNo { get; set; }
    }

    public class sysBaseUser
    {
        [Key] public int PK_usrNo { get; set; }
        public string usrAlias { get; set; }
    }
    #endregion

    #region 補(捐)助
    public class tsbCity
    {
        [Key] public string tsbCityID { get; set; }
        public string tsbCityName { get; set; }
    }

    public class tsbCityArea
    {
        [Key] public string tsbCityAreaNo { get; set; }
        public string tsbCityAreaName { get; set; }
    }

    public class tsbOpenEstimateSetting
    {
        [Key] public short tsbYear { get; set; }
    }

    public class tsbPayeeProperty
    {
        [Key] public string tsbPayeePropertyNo { get; set; }
        public string tsbPayeePropertyName { get; set; }
    }

    public class tsbPayeeRole
    {
        [Key] public string tsbPayeeRoleNo { get; set; }
        public string tsbPayeeRoleName { get; set; }
    }

    public class tsbPrePay
    {
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 3)] public int tsbPrePayYear { get; set; }
        [Key, Column(Order = 4)] public int tsbPrePayNo { get; set; }
    }
    #endregion
}
