/*
 * Carries a user's number and name as a plain pair.
 */
namespace ShareTable.Models
{
    public class sysBaseUser_SelModel
    {
        public int PK_usrNo { get; set; }
        public string usrName { get; set; }
    }
}
