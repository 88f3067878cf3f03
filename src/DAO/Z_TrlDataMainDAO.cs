using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Web;
using DBModel;
using System.ComponentModel;
using MyLibrary;


namespace ShareTable.DAO
{
    /// <summary>
    /// Serves travel records from the NORVIREX entity model for a DataObject-bound screen.
    /// </summary>
    [DataObject(true)]
    public class Z_TrlDataMainDAO : BaseDAO
    {
        private NORVIREXEntities trlModel = new NORVIREXEntities(EntityConn);
        /// <summary>
        /// Static initializers run before instance field initializers, so EntityConn is set before
        /// trlModel is built.
        /// </summary>
        static string EntityConn = ConfigExt.GetConnectionString("TrlEntities");


        /// <summary>
        /// Kind "1" returns both kinds 1 and 3. Any other value returns kind 2 only.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public List<Z_TrlDataMain> getList(short acpTrlYear, string acpTrlKind, string acpTrlSDate, string acpTrlEDate, 
            string acpTrlEmpCode, string acpTrlEmpName, string acpTrlDepName, string FinalFlag)
        {
            var query = trlModel.Z_TrlDataMain.Where(d => d.acpTrlYear == acpTrlYear);
            if (acpTrlKind == "1") query = query.Where(x => x.acpTrlKind == "1" || x.acpTrlKind == "3"); //預估或轉正
            else query = query.Where(x => x.acpTrlKind == "2");

            // The date filter applies only when both dates are given and read as dates. One date
            // on its own is ignored.
            if (DBConver.ToDate(acpTrlSDate) != null && DBConver.ToDate(acpTrlEDate) != null)
            {//補出差日期 因為sqlserver 做between 不包含當月底那一天，故加一天。
                DateTime? sdate = DBConver.ToDate(acpTrlSDate);
                DateTime? edate = DBConver.ToDate(acpTrlEDate);
                // After one day is added, "<" keeps the whole end date. For example, an end date
                // of 3/31 becomes "< 4/1".
                edate = edate.Value.AddDays(1);
                // A record matches when its start date or its end date falls inside the range.
                query = query.Where(x => (sdate <= x.acpTrlSDate && x.acpTrlSDate < edate)
                    || (sdate <= x.acpTrlEDate && x.acpTrlEDate < edate)
                    );

            }
            if (!String.IsNullOrWhiteSpace(acpTrlEmpCode)) query = query.Where(x => x.acpTrlEmpCode.Contains(acpTrlEmpCode));
            if (!String.IsNullOrWhiteSpace(acpTrlEmpName)) query = query.Where(x => x.acpTrlEmpName.Contains(acpTrlEmpName));
            if (!String.IsNullOrWhiteSpace(acpTrlDepName)) query = query.Where(x => x.acpTrlDepName.Contains(acpTrlDepName));

            // Every Absence_No from RelActTrlData is loaded into memory and sent back as an IN
            // list. A record counts as closed when its absence number is in that list.
            List<string> tmpData = _model.RelActTrlData.Select(a => a.Absence_No).ToList(); 
            // FinalFlag "1" selects closed records. Any other value, including null, selects open
            // ones.
            if (FinalFlag == "1") query = query.Where(x => tmpData.Contains(x.acpTrlAbsenceNo));//結案
            else query = query.Where(x => !tmpData.Contains(x.acpTrlAbsenceNo));//未結案

            List<DBModel.Z_TrlDataMain> data = query.ToList();
            return data;
        }

        public DBModel.Z_TrlDataMain getData(string acpTrlAbsenceNo)
        {
            // Returns null when no record has this absence number.
            DBModel.Z_TrlDataMain data = trlModel.Z_TrlDataMain.Where(d => d.acpTrlAbsenceNo == acpTrlAbsenceNo).FirstOrDefault();
            return data;
        }

        /// <summary>
        /// Only marks the entity for insert on trlModel. Nothing is written until Save.
        /// </summary>
        public void Add(DBModel.Z_TrlDataMain data)
        {
            trlModel.Z_TrlDataMain.AddObject(data);
        }
        /// <summary>
        /// A null record is ignored. Otherwise the entity is only marked for delete, and nothing is
        /// written until Save.
        /// </summary>
        public void Del(DBModel.Z_TrlDataMain data)
        {
            if (data != null)
                trlModel.Z_TrlDataMain.DeleteObject(data);
        }

        /// <summary>
        /// Saves the shared model and trlModel, where Add and Del stage the travel records.
        /// </summary>
        public override void Save()
        {
            base.Save();
            trlModel.SaveChanges();
        }
    }
}
