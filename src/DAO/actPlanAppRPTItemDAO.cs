/*
 * Reads and updates the report fields of actPlanApproval rows through the shared _model context.
 * getData finds one row by acmYear and plnTrlAppCode. Add and Del only queue an insert or a delete
 * on the context. Modify reloads the stored row through getData and copies the changed report
 * fields onto it. None of these methods saves anything, so their changes are written only when the
 * context behind _model is saved.
 */
using DBModel;
using System;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Data.SqlClient;
using ToolsFun;

namespace ShareTable.DAO
{
    /// <summary>
    /// 國外出差報告 actPlanAppRPTItem
    /// </summary>
    [System.ComponentModel.DataObject]
    public class actPlanAppRPTItemDAO : BaseDAO
    {
        public actPlanAppRPTItemDAO()
            : base()
        {
        }

        public actPlanAppRPTItemDAO(BaseDAO baseDao)
            : base(baseDao)
        {
        }

        public virtual actPlanApproval getData(
            short acmYear
            , int plnTrlAppCode
            )
        {
            var getData = from RPTItemModel in _model.actPlanApproval
                          where RPTItemModel.acmYear == acmYear
                                && RPTItemModel.plnTrlAppCode == plnTrlAppCode
                          select RPTItemModel;
            // FirstOrDefault returns null when no row has both keys, and Modify turns that null
            // into an exception.
            return getData.FirstOrDefault();
        }

        public virtual void Add(actPlanApproval model)
        {
            // Only attaches the entity for insertion; the row is written when the context is
            // saved.
            _model.actPlanApproval.AddObject(model);
        }

        public virtual void Del(actPlanApproval model)
        {
            // The entity must be tracked by _model, for example one returned by getData, to be
            // marked for deletion.
            _model.actPlanApproval.DeleteObject(model);
        }

        public bool Modify(actPlanApproval model)
        {
            bool bModify = false;
            // Taken before the lookup, but stamped on the row only if some field differs.
            DateTime codModifyDTime = DateTime.Now;

            actPlanApproval actPlanApp_Model = this.getData(
                model.acmYear
                , model.plnTrlAppCode
                );
            // A missing stored row is an error rather than an insert, and the message carries both
            // key values.
            if (actPlanApp_Model == null)
            {
                throw new Exception(string.Format(@"找不到主檔!
acmYear={0}, plnTrlAppCode={1}"
                , model.acmYear
                , model.plnTrlAppCode
                ));
            }

            // Each field is compared and copied on its own, and a null in model is copied too, so
            // a null here clears the stored value. Example: if only ptdTrlMemo differs, only it
            // changes and bModify becomes true.
            if (actPlanApp_Model.appTrlContent != model.appTrlContent)
            { bModify = true; actPlanApp_Model.appTrlContent = model.appTrlContent; }
            if (actPlanApp_Model.ptdTrlCause != model.ptdTrlCause)
            { bModify = true; actPlanApp_Model.ptdTrlCause = model.ptdTrlCause; }
            if (actPlanApp_Model.ptdTrlRPTDate != model.ptdTrlRPTDate)
            { bModify = true; actPlanApp_Model.ptdTrlRPTDate = model.ptdTrlRPTDate; }
            if (actPlanApp_Model.ptdTrlRecomItem != model.ptdTrlRecomItem)
            { bModify = true; actPlanApp_Model.ptdTrlRecomItem = model.ptdTrlRecomItem; }
            if (actPlanApp_Model.ptdTrlAdoptionItem != model.ptdTrlAdoptionItem)
            { bModify = true; actPlanApp_Model.ptdTrlAdoptionItem = model.ptdTrlAdoptionItem; }
            if (actPlanApp_Model.ptdTrlNoAdoptionItem != model.ptdTrlNoAdoptionItem)
            { bModify = true; actPlanApp_Model.ptdTrlNoAdoptionItem = model.ptdTrlNoAdoptionItem; }
            if (actPlanApp_Model.ptdTrlDiscussItem != model.ptdTrlDiscussItem)
            { bModify = true; actPlanApp_Model.ptdTrlDiscussItem = model.ptdTrlDiscussItem; }
            if (actPlanApp_Model.ptdTrlMemo != model.ptdTrlMemo)
            { bModify = true; actPlanApp_Model.ptdTrlMemo = model.ptdTrlMemo; }
            if (actPlanApp_Model.ptdOverdueCause != model.ptdOverdueCause)
            { bModify = true; actPlanApp_Model.ptdOverdueCause = model.ptdOverdueCause; }

            // The modify time and user are written only when at least one field changed, so an
            // unchanged call keeps the old audit values.
            if (bModify)
            {
                actPlanApp_Model.codModifyDTime = codModifyDTime;
                actPlanApp_Model.codModifyUser = model.codModifyUser;
            }

            // True tells the caller that the tracked entity now has pending changes to save.
            return bModify;
        }

        private string getSQL()
        {
            // Left-joins actPlanApproval B to codTrlPlanCode A on both codCodeVer and
            // plnTrlPlanCode, so plans without a matching code row still appear, with a null
            // A_plnTrlKind. The B_ and A_ prefixes keep the two tables' columns apart. The text
            // needs an @acmYear parameter, and Where 1=1 lets further And conditions be appended
            // without special handling for the first one.
            string strSQL = @"
--declare @acmYear as smallint 
--set @acmYear=105

Select	 B.acmYear as B_acmYear 
		,B.plnTrlAppCode as B_plnTrlAppCode
        ,B.plnTrlAppName as B_plnTrlAppName
        ,B.appTrlCountry as B_appTrlCountry
        ,B.appTrlCity as B_appTrlCity
		, A.plnTrlKind as A_plnTrlKind
	From actPlanApproval B
    Left join codTrlPlanCode A  
    On B.codCodeVer=A .codCodeVer
    And B.plnTrlPlanCode=A.plnTrlPlanCode

Where 1=1
And B.acmYear=@acmYear

";
            return strSQL;
        }
    }
}
