/*
 * Reads menu entries from sysMenuBase through the shared _model context and pulls one value out of
 * each entry's mnuMode text. checkMenu only looks at entries linked to the user's groups;
 * getMenuMode reads any entry. Both split mnuMode into '&'-separated name=value parts and return
 * the value of the first matching part, or an empty string. Add and Del only mark entities on
 * _model.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Web;

using DBModel;

namespace ShareTable.DAO
{
    [System.ComponentModel.DataObject]
    public class sysMenuBaseDAO : BaseDAO
    {
        /// <summary>
        /// 用於判斷如果具有可檢視的權限回傳 query string mod=view
        /// </summary>
        /// <param name="strMenuID">傳入的功能代碼</param>
        /// <param name="strUserNo">使用者代碼</param>
        /// <returns></returns>
        public string checkMenu(string strMenuID, Int16 strUserNo)
        {
            var iQU = from d in _model.sysUserPower
                      where d.PK_usrNo == strUserNo
                      select d.PK_grpNo;
            //預設public
            var iiQU = iQU.ToList();
            // A user with no sysUserPower rows is treated as a member of group 1 only, so the join
            // below still has a group to match.
            if (iiQU.Count < 1)
                iiQU = new List<short>() { 1 };

            // The menu is kept only if one of the user's groups is linked to it in sysGroupData;
            // with no link the mode is null and "" is returned.
            var iQ = (from d in _model.sysMenuBase
                      join d2 in _model.sysGroupData on d.PK_MnuNo equals d2.PK_mnuNo
                      where d.PK_MnuNo == strMenuID
                        && iiQU.Contains(d2.PK_grpNo)
                      select d.mnuMode).FirstOrDefault();

            String strMode = "";
            if (!String.IsNullOrWhiteSpace(iQ))
            {
                var aryMode = iQ.Split('&');
                // Any part that contains "mod" anywhere matches, and the value is the text between
                // the first and second '='; for "a=1&mod=view" the result is "view".
                var retView = aryMode.Where(x => x.Contains("mod")).FirstOrDefault();
                if (!String.IsNullOrWhiteSpace(retView))
                    strMode = retView.Split('=')[1];
            }
            return strMode;
        }

        /// <summary>
        /// 抓取目錄過濾出所需要的字串
        /// </summary>
        /// <param name="ParaName">過濾條件</param>
        public string getMenuMode(String strMenuID, String ParaName)
        {
            String strMode = "";
            var iQ = (from d in _model.sysMenuBase
                      where d.PK_MnuNo == strMenuID
                      select d).FirstOrDefault();
            if (iQ != null)
            {
                var aryMode = iQ.mnuMode.Split('&');
                // Same parsing as checkMenu but matched on ParaName with no group check; ParaName
                // "kind" on "mod=view&kind=2" gives "2".
                var retView = aryMode.Where(x => x.Contains(ParaName)).FirstOrDefault();
                if (!String.IsNullOrWhiteSpace(retView))
                    strMode = retView.Split('=')[1];
            }
            return strMode;
        }

        /// <summary>
        /// 傳入控制Node的代碼，得到該Node的基本資料
        /// </summary>
        /// <param name="strMenuID">Menu代碼</param>        
        public DBModel.sysMenuBase getData(string strMenuID)
        {
            var iQ = (from d in _model.sysMenuBase
                      where d.PK_MnuNo == strMenuID
                      select d).FirstOrDefault();
            return iQ;
        }

        public void Add(DBModel.sysMenuBase data)
        {
            _model.sysMenuBase.AddObject(data);
        }

        public void Del(DBModel.sysMenuBase data)
        {
            if (data != null)
                _model.sysMenuBase.DeleteObject(data);
        }
    }
}
