/*
 * Bundles a report status string with one codTrlPlanCode, one actPlanApproval and one codTrlMember
 * entity.
 */
namespace ShareTable.Models
{
    public class actPlanAppRPTItemModel
    {
        public string trlAppRPTStatus { get; set; }

        public DBModel.codTrlPlanCode codTrlPlanCodeModel_A { get; set; }
        public DBModel.actPlanApproval actPlanApprovalModel_B { get; set; }
        public DBModel.codTrlMember codTrlMemberModel_C { get; set; }
    }
}
