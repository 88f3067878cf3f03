/*
 * Loads the data for auditing estimated expenditure vouchers and pre-fills the audit payment built
 * from them, running SQL text through ExecQuery from BaseDAO. Three private builders return SQL: a
 * year's visa lines that still have unpaid money, a header summary grouped by word number, and the
 * line detail of one voucher. The public get methods bind @acmYear and related values, run one
 * builder, narrow the rows in memory to the requested keys and map them onto the nested row and
 * view classes. The Set methods hand back the default payment header and lines, and getMaxactPayNo
 * gives the next payment number. Every key and value is read from the deepest level present:
 * actMain2/actVisa2 before actMain1/actVisa1 before actMain/actVisa, with absent sub numbers taken
 * as 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using DBModel;
using MyLibrary;
using ToolsFun;

namespace ShareTable.DAO
{
    /// <summary>
    /// Declares no fields of its own: each call builds fresh parameters and SQL text, so the public
    /// methods do not depend on one another's call order and share only the SQL builders below.
    /// </summary>
    public class actEstimateAuditDAO : BaseDAO
    {
        /// <summary>
        /// 審核作業-待審核概算明細 SQL
        /// </summary>
        /// <param name="tmpacmKidNumOption"></param>
        /// <param name="tmphaveSearchValue"></param>
        /// <returns></returns>
        private string getSQL_DGVData(string tmpacmKidNumOption, bool tmphaveSearchValue = false)
        {
            // Builds the list query of visa lines awaiting audit for one year. Each actVisa line
            // of actMain is left-joined to its level-1 row and then its level-2 row, and every
            // key, memo and money value takes the deepest level found, with absent sub numbers as
            // 0. Only headers whose final kind is '0' or null and whose pass flag (level 1 before
            // base) is '1' are listed. TotalMoneyUnPaid is the line money minus money plus
            // adjustment already on actpayVisa for the same keys: 1000 with payments of 300 and
            // 250 leaves 450, so the row stays.
            string strSQL = @"
--..\trunk\norvirex_merge\norvirex\norvirex\sharetable\sharetable\dao\actestimateauditdao.cs

 Select * From ( 
 SELECT  Distinct 
   ISNULL(ISNULL(M2.acmYear, M1.acmYear), M.acmYear) AS acmYear 
 , ISNULL(ISNULL(M2.acmNo, M1.acmNo), M.acmNo) AS acmNo 
 , ISNULL(ISNULL(M2.acmNo1, M1.acmNo1), 0) AS acmNo1 
 , ISNULL(M2.acmNo2, 0) AS acmNo2 
 , IsNull(IsNull(V2.acvNo, V1.acvNo), V.acvNo) as acvNo 
 , IsNull(IsNull(V2.acvNo1, V1.acvNo1), 0) as acvNo1 
 , IsNull(V2.acvNo2,0) As acvNo2  
 --, IsNull(IsNull(V2.acmNoPrv, V1.acmNoPrv), V.acmNo) As acmNoPrv   --調整
 , IsNull(IsNull(IsNull(V2.acmNoPrv, V1.acmNoPrv), V.acmNoPrv), V.acmNo) As acmNoPrv 
 , M.acmWordNum, D.dptName 
 , IsNull(M1.acmMarkDate, M.acmMarkDate) as acmMarkDate 
 , ISNULL(M1.acmWorkUserNo, M.acmWorkUserNo) AS acmWorkUserNo 
 , ISNULL(ISNULL(V2.acvMoney, V1.acvMoney), V.acvMoney) AS acvMoney 
 , (   SELECT IsNull(SUM(IsNull(PVD.acvMoney,0)+ IsNull(PVD.acvAdjustmoney,0) ),0) 
 FROM actpayVisa PVD 
 WHERE PVD.acmyear = ISNULL(ISNULL(V2.acmYear, V1.acmYear), V.acmYear) 
 AND PVD.acmno = ISNULL(ISNULL(V2.acmNo, V1.acmNo), V.acmNo) 
 AND PVD.acmno1 = ISNULL(ISNULL(V2.acmNo1, V1.acmNo1), 0) 
 AND PVD.acmno2 = ISNULL(V2.acmNo2, 0) 
 AND PVD.acvNo =  ISNULL(ISNULL(V2.acvNo, V1.acvNo), V.acvNo) 
 AND PVD.acvNo1 =  ISNULL(ISNULL(V2.acvNo1, V1.acvNo1), 0) 
 AND PVD.acvNo2 =  ISNULL(V2.acvNo2, 0) 
  ) AS TotalPaid 
 , ISNULL(ISNULL(IsNull(V2.acvMemo, M2.acmMemo), IsNull(V1.acvMemo, M1.acmMemo)), IsNull(V.acvMemo, M.acmMemo)) AS acmMemo 
 , ( ISNULL(ISNULL(V2.acvMoney, V1.acvMoney), V.acvMoney) - 
   ( SELECT IsNull( SUM(IsNull(PVD.acvMoney,0)+ IsNull(PVD.acvAdjustmoney,0) ),0) 
 FROM actpayVisa PVD 
 WHERE PVD.acmyear = ISNULL(ISNULL(M2.acmYear, M1.acmYear), M.acmYear) 
 AND PVD.acmno = ISNULL(ISNULL(M2.acmNo, M1.acmNo), M.acmNo) 
 AND PVD.acmno1 = ISNULL(ISNULL(M2.acmNo1, M1.acmNo1), 0) 
 AND PVD.acmno2 = ISNULL(M2.acmNo2, 0) 
 AND PVD.acvNo =  ISNULL(ISNULL(V2.acvNo, V1.acvNo), V.acvNo) 
 AND PVD.acvNo1 =  ISNULL(ISNULL(V2.acvNo1, V1.acvNo1), 0) 
 AND PVD.acvNo2 =  ISNULL(V2.acvNo2, 0) 
 ) ) as TotalMoneyUnPaid 
,  0 as DoneFlag
--佔效能，沒用到
--(    SELECT COUNT(*) FROM actMain MD 
-- LEFT OUTER JOIN actMain1 MD1 ON MD1.acmYear = MD.acmYear AND MD1.acmNo = MD.acmNo 
-- LEFT OUTER JOIN actMain2 MD2 ON MD2.acmYear = ISNULL(MD1.acmYear, MD.acmYear) 
-- AND MD2.acmNo = ISNULL(MD1.acmNo, MD.acmNo) 
-- AND MD2.acmNo1 = ISNULL(MD1.acmNo1, MD2.acmNo1) 
-- WHERE  ISNULL(ISNULL(MD2.acmYear, MD1.acmYear), MD.acmYear)= ISNULL(ISNULL(M2.acmYear, M1.acmYear), M.acmYear) + 1  
-- AND ISNULL(ISNULL(MD2.acmNo, MD1.acmNo), MD.acmNo)=ISNULL(ISNULL(M2.acmNo, M1.acmNo), M.acmNo)  
-- And ISNULL(ISNULL(MD2.acmNo1, MD1.acmNo1), 0) =ISNULL(ISNULL(M2.acmNo1, M1.acmNo1), 0)   
-- And ISNULL(MD2.acmNo2, 0) =ISNULL(M2.acmNo2, 0)   
--) AS DoneFlag  

, (Select top 1 PVD.acpPayNo From actPay PD  
 Join actPayVisa PVD On PD.acmYear=PVD.acmYear And PD.acmNo=PVD.acmNo  
 And PD.acpPayYear=PVD.acpPayYear And PD.acpPayNo=PVD.acpPayNo  
 Where PVD.acmYear =  ISNULL(ISNULL(V2.acmYear, V1.acmYear), V.acmYear)   
 AND PVD.acmNo = ISNULL(ISNULL(V2.acmNo, V1.acmNo), V.acmNo)  
 AND PVD.acmNo1 = ISNULL(ISNULL(V2.acmNo1, V1.acmNo1), 0)  
 AND PVD.acmNo2 = ISNULL(V2.acmNo2, 0)  
 AND PVD.acvNo = ISNULL(ISNULL(V2.acvNo, V1.acvNo), V.acvNo)  
 AND PVD.acvNo1 = ISNULL(ISNULL(V2.acvNo1, V1.acvNo1), 0)  
 AND PVD.acvNo2 = ISNULL(V2.acvNo2, 0)  
 And PD.acpPayKind = '2'  
 And PD.acpIsAudit ='1'  --審定的資料
 ) as acpPayNo  

 ,(Select top 1 PVD.acpPayYear From actPay PD  
 Join actPayVisa PVD On PD.acmYear=PVD.acmYear And PD.acmNo=PVD.acmNo  
 And PD.acpPayYear=PVD.acpPayYear And PD.acpPayNo=PVD.acpPayNo  
 Where PVD.acmYear =  ISNULL(ISNULL(V2.acmYear, V1.acmYear), V.acmYear)   
 AND PVD.acmNo = ISNULL(ISNULL(V2.acmNo, V1.acmNo), V.acmNo)  
 AND PVD.acmNo1 = ISNULL(ISNULL(V2.acmNo1, V1.acmNo1), 0)  
 AND PVD.acmNo2 = ISNULL(V2.acmNo2, 0)  
 AND PVD.acvNo = ISNULL(ISNULL(V2.acvNo, V1.acvNo), V.acvNo)  
 AND PVD.acvNo1 = ISNULL(ISNULL(V2.acvNo1, V1.acvNo1), 0)  
 AND PVD.acvNo2 = ISNULL(V2.acvNo2, 0)  
 And PD.acpPayKind = '2'  
 And PD.acpIsAudit ='1'  --審定的資料
 ) as acpPayYear  




 , IsNull(V1.acvPlanCode, V.acvPlanCode) as acvPlanCode, IsNull(V1.acvOutlayYear, V.acvOutlayYear) As acvOutlayYear, IsNull(V1.acvOutlayCode, V.acvOutlayCode) As acvOutlayCode 
 , IsNull(V1.acvAccKind, V.acvAccKind) As acvAccKind, IsNull(V1.acvBizCode, V.acvBizCode) As acvBizCode 
 , IsNull(V1.acvBgtSourceCode, V.acvBgtSourceCode) As acvBgtSourceCode 
 FROM  

--(actMain M Join actVisa V On  M.acmYear=V.acmYear And M.acmNo=V.acmNo )  
-- LEFT OUTER JOIN (actMain1 M1 Join actVisa1 V1 On M1.acmYear=V1.acmYear And M1.acmNo=V1.acmNoPrv And M1.acmNo1=V1.acmNo1 )   
--                   ON V1.acmYear = V.acmYear AND V1.acmNo = V.acmNo   And V1.acvNo=V.acvNo  
-- LEFT OUTER JOIN (actMain2 M2 Join actVisa2 V2 On M2.acmYear=V2.acmYear And M2.acmNo=V2.acmNoPrv And M2.acmNo1=V2.acmNo1 And M2.acmNo2=V2.acmNo2) 
  --                 ON V2.acmYear = ISNULL(V1.acmYear, V.acmYear) AND V2.acmNo = ISNULL(V1.acmNo,V.acmNo)  AND V2.acvNo = ISNULL(V1.acvNo,V.acvNo)  
    --                   AND V2.acmNo1 = ISNULL(V1.acmNo1, 0) AND V2.acvNo1 = ISNULL(V1.acvNo1, 0)   


(actMain M 
               Join actVisa V On M.acmYear=@acmYear  -----------------------------參數
                             --And IsNull(V.acmNoPrv, V.acmNo) =@acmNoPrv -----------------------------參數
                             --And  V.acmNo =@acmNo -----------------------------參數 (因為代明細所以直接用acmNo)
                            -- And  V.acmNoPrv =@acmNoPrv 
                             And M.acmYear=V.acmYear And M.acmNo = V.acmNo 
 )                            --And (IsNull(M.acmPassFlag, '0')='1' Or IsNull(M.acmReadyFlag,'0')='1' )


               Left Join 
               (actMain1 M1 Join actVisa1 V1 On M1.acmYear=V1.acmYear 
                       And M1.acmNo=IsNull(V1.acmNoPrv, V1.acmNo)
                       And M1.acmNo1=V1.acmNo1
               ) 
               On V1.acmYear = V.acmYear And V1.acmNo=V.acmNo And V1.acvNo=V.acvNo 
               Left Join 
               (actMain2 M2 Join actVisa2 V2 On M2.acmYear=V2.acmYear 
                       And M2.acmNo=IsNull(V2.acmNoPrv, V2.acmNo) 
                       And M2.acmNo1=V2.acmNo1 
                       And M2.acmNo2= V2.acmNo2 
               )
               On V2.acmYear=IsNull(V1.acmYear, V.acmYear)
                   And V2.acmNo=IsNull(V1.acmNo, V.acmNo)
                   And V2.acvNo=IsNull(V1.acvNo, V.acvNo)
                   And V2.acmNo1=IsNull(V1.acmNo1, 0)
                   And V2.acvNo1=IsNull(V1.acvNo1, 0)





LEFT OUTER JOIN codDepartName D ON ISNULL(M1.acmWorkUnitNo, M.acmWorkUnitNo) = D.dptCode 
 Where 1=1  And ISNULL(ISNULL(M2.acmYear, M1.acmYear), M.acmYear)=@acmYear    --105
 And IsNull(IsNull(M1.acmFinalKind, M.acmFinalKind),'0') = '0'  
 And IsNull(IsNull(M1.acmPassFlag,M.acmPassFlag),'')='1'   
 And ISNULL(M.acmKidNum, 'Case') {@tmpacmKidNumOption} in ('TCase','TOther')  -- 新增去除委辦補助 (user01 in 2015/09/23)   
 ) DS  Where 
TotalMoneyUnPaid >0 
 {@SearchValue}

   Order By acmWordNum, acmNo, acvNo, acmNo1, acvNo1 

";
            // The placeholder sits right before IN ('TCase','TOther'). Option "A" turns it into
            // NOT IN, listing every kid number except those two, and option "B" removes it,
            // listing only those two. A null acmKidNum is read as 'Case', so such a voucher is
            // listed under "A" and not under "B".
            if (tmpacmKidNumOption.Equals("A"))
                strSQL = strSQL.Replace("{@tmpacmKidNumOption}", "NOT");
            else if (tmpacmKidNumOption.Equals("B"))
                strSQL = strSQL.Replace("{@tmpacmKidNumOption}", "");

            // With search on, two LIKE filters join the outer WHERE and test the DS columns;
            // without it the placeholder is erased and only the year, flags and unpaid amount
            // limit the rows.
            if (tmphaveSearchValue)
            {
                // Each filter passes when its parameter is null or when the column contains the
                // text. An empty search text forms the pattern '%%', which matches every value,
                // including the '' that ISNULL puts in place of a null column, so a blank box
                // filters nothing.
                string strSearch = @"
                                  AND ( ISNULL(acmWordNum,'')  like   '%'+@acmWordNum+'%'   or   @acmWordNum IS NULL  )  --參數動支計畫
                                  AND ( ISNULL(acmMemo,'')     like    '%'+@acmMemo+'%'    or   @acmMemo IS NULL      )  --參數用途說明
                                  ";
                // The text lands after TotalMoneyUnPaid >0, so it narrows rows that already passed
                // that test and leaves the trailing ORDER BY in place.
                strSQL = strSQL.Replace("{@SearchValue}", strSearch);
            }
            else
                strSQL = strSQL.Replace("{@SearchValue}", "");

            // Rows come back ordered by acmWordNum, acmNo, acvNo, acmNo1, acvNo1. A line whose
            // money is null gets a null TotalMoneyUnPaid and fails the >0 test, so it is not
            // listed. acpPayNo and acpPayYear come from an actPay of kind '2' with acpIsAudit '1'
            // tied to the same line keys, and are null when the line has none.
            return strSQL;
        }

        /// <summary>
        /// 審核作業-待審核概算主檔 SQL
        /// </summary>
        /// <returns></returns>
        private string getSQL_MFVData()
        {
            // Builds the header query for one year. Each visa row of actMain joins X, which sums
            // actMain money per year and word number, the word number being a non-empty
            // acmTopWordNum, else a non-empty acmSourWordNum, else acmWordNum, over rows whose
            // pass or ready flag is '1'. Rows are kept when the year matches, the pass flag (an
            // empty level-1 flag falls back to the base one) or the ready flag is '1', and the
            // month is at most 12. The outer query groups by year, word number and acmNo1, takes
            // Max of each column and sums acmMoney.
            string strSQL = @" 
                 --declare  @acmYear int =105
                 Select Distinct    
                 acmYear  
               , Max(acmNo) AS AcmNo  
               , Max(acmKidNum        ) AS acmKidNum                 
               , Max(acmMonth         ) AS acmMonth                   
               , Max(acmDay           ) AS acmDay                     
               , Max(acmBgtUnitNo     ) AS acmBgtUnitNo               
               , Max(acmMarkDate      ) AS acmMarkDate            
               , Max(acmMarkUnitNo    ) AS acmMarkUnitNo              
               , Max(acmMarkUserNo    ) AS acmMarkUserNo              
               , Max(acmWorkUnitNo    ) AS acmWorkUnitNo              
               , Max(acmProdLevelKind ) AS acmProdLevelKind           
               , Max(acmProdVisaKind  ) AS acmProdVisaKind        
               , Max(acmProdKind      ) AS acmProdKind            
               , Max(DepName          ) AS DepName                
               , Max(BgtDepName       ) AS BgtDepName                 
               , Max(acmPassFlag      ) AS acmPassFlag            
               , Max(acmPassUser      ) AS acmPassUser            
               , Max(acmPassDate      ) AS acmPassDate            
               , acmWordNum                                         
               , Max(acmWordNumSubNo  ) AS acmWordNumSubNo        
               , Max(acmTopWordNum    ) AS acmTopWordNum              
               , Max(acmWorkUserNo    ) AS acmWorkUserNo              
               , SUM(acmMoney         ) AS acmMoney                   
               , Max(acmMemo          ) AS acmMemo                
               , Max(acmSubMemo       ) AS acmSubMemo                 
               , Max(acmModifyUser    ) AS acmModifyUser              
               , acmNo1                                                 
               , Max(M2Counter        ) AS M2Counter                  
               , Max(PCounter         ) AS PCounter                   
               , Max(TimesCounter     ) AS TimesCounter               
               , Max(acmBgtKind       ) AS acmBgtKind                 
               , Max(acmSubidyCode    ) AS acmSubidyCode              
               , Max(acmEmpNo         ) AS acmEmpNo                   
               , Max(acmPayName       ) AS acmPayName                 
               , Max(acmEtcPayment    ) AS acmEtcPayment              
               , Max(acmAutoPrePayFlag) AS acmAutoPrePayFlag          
               , Max(acmCateGrpFlag   ) AS acmCateGrpFlag             
               , Max(acmSelfProdFlag  ) AS acmSelfProdFlag        
           From ( 



 SELECT Distinct Top 100 percent   IsNull(M1.acmYear, M.acmYear) as acmYear , IsNull(M1.acmNo, M.acmNo) as acmNo
               , IsNull(M1.acmKidNum, M.acmKidNum) As acmKidNum 
               , IsNull(M1.acmMonth, M.acmMonth) as acmMonth, IsNull(M1.acmDay, M.acmDay) as acmDay  
               , IsNull(IsNull(M1.acmBgtUnitNo, M1.acmWorkUnitNo), IsNull(M.acmBgtUnitNo, M.acmWorkUnitNo)) as acmBgtUnitNo  
               , IsNull(M1.acmMarkDate, M.acmMarkDate) as acmMarkDate, IsNull(M1.acmMarkUnitNo, M.acmMarkUnitNo) As acmMarkUnitNo 
               , IsNull(M1.acmMarkUserNo, M.acmMarkUserNo) As acmMarkUserNo, IsNull(M1.acmWorkUnitNo, M.acmWorkUnitNo) As acmWorkUnitNo 
               , (Case When M1.acmNo1 is Null Then M.acmProdLevelKind Else M1.acmProdLevelKind End) as acmProdLevelKind
               , (Case When M1.acmNo1 is Null Then M.acmProdVisaKind Else M1.acmProdVisaKind End) As acmProdVisaKind 
               , (Case When M1.acmNo1 is Null Then M.acmProdKind Else M1.acmProdKind End) As acmProdKind 
               , WD.dptName as DepName, BD.dptName as BgtDepName  
               ,  IsNull(M1.acmPassFlag, M.acmPassFlag) As acmPassFlag 
               ,  IsNull(M1.acmPassUser, M.acmPassUser) As acmPassUser 
               ,  IsNull(M1.acmPassDate, M.acmPassDate) As acmPassDate 
              , X.acmWordNum, M.acmWordNumSubNo, M.acmTopWordNum 
              , IsNull(M1.acmWorkUserNo, M.acmWorkUserNo) As acmWorkUserNo, IsNull(M1.acmMoney,  X.acmMoney) as acmMoney 
              , IsNull(M1.acmMemo, M.acmMemo) As acmMemo, IsNull(M1.acmSubMemo, M.acmSubMemo) As acmSubMemo  
              , IsNull((Select Top 1 acpModifyUser From actPay PD Where PD.acmYear= IsNull(M1.acmYear, M.acmYear) And PD.acmNo=IsNull(M1.acmNo, M.acmNo) And IsNull(PD.acmNo1, 0)= IsNull(M1.acmNo1,0) Order By acpModifyDTime Desc ) 
              , (Case When M1.acmNo1 is Null Then M.acmModifyUser Else M1.acmModifyUser End) ) as acmModifyUser 
              , IsNull(IsNull(IsNull(MG.acmTopNo1, MG.acmSourNo1), MG.acmNo1), IsNull(M1.acmNo1, 0)) As acmNo1 
              , (Select Count(*) From actMain2 M2D Where M2D.acmYear=M.acmYear and M2D.acmNo=M.acmNo And M2D.acmNo1=M1.acmNo1 And IsNull(M2D.acmAutoBidFlag,'0')='0'  ) as M2Counter 
              , (Select Count(*) From actPay PD Where PD.acmYear=M.acmYear and PD.acmNo=M.acmNo  And IsNull(PD.acmNo1,0)=IsNull(IsNull(IsNull(MG.acmTopNo1, MG.acmSourNo1), MG.acmNo1), IsNull(M1.acmNo1, 0))  And IsNull(PD.acpAutoPrePayFlag,'0')='0'  ) as PCounter 
              , (Select Count(*) From actPay PD Where PD.acmYear=M.acmYear and PD.acmNo=M.acmNo  ) as TimesCounter 
              , IsNull( M.acmBgtKind ,'0') As acmBgtKind               , IsNull(M1.acmSubsidyCode, M.acmSubsidyCode) As acmSubidyCode 
              , IsNull(M1.acmEmpNo, M.acmEmpNo) As acmEmpNo, IsNull(M1.acmPayName, M.acmPayName) As acmPayName 
              , IsNull(M1.acmEtcPayment, M.acmEtcPayment) As acmEtcPayment 
              , IsNull(M1.acmAutoPrePayFlag, M.acmAutoPrePayFlag) As acmAutoPrePayFlag 
              , IsNull(M1.acmCateGrpFlag, M.acmCateGrpFlag) As acmCateGrpFlag 
              , IsNull(M1.acmSelfProdFlag, M.acmSelfProdFlag) As acmSelfProdFlag 
  FROM 
  (
    actMain M Join actVisa V ON M.acmYear = V.acmYear AND IsNull(V.acmNoPrv, V.acmNo) = M.acmNo
  )  
 Join (  
                 SELECT  
                                      IsNull(IsNull     (NULLIF (acmTopWordNum, ''), NULLIF (acmSourWordNum, '')) , acmWordNum) AS acmWordNum  
                                   , Z.acmYear, Sum(Z.acmMoney) as acmMoney    
                         FROM actMain Z    
                         Where  Z.acmYear = @acmYear
 And ( IsNull(acmPassFlag,'0') ='1' Or  IsNull(acmReadyFlag,'0') ='1'
  ) 
                          GROUP BY   IsNull(IsNull(NULLIF (acmTopWordNum, ''), NULLIF (acmSourWordNum, '')), acmWordNum), Z.acmYear 
          ) X On    
                      X.acmWordNum = M.acmWordNum  
            AND X.acmyear = M.acmYear       Left Join  
            (actMain1 M1 Join actVisa1 V1 On M1.acmYear=V1.acmYear And M1.acmNo=IsNull(V1.acmNoPrv,V1.acmNo ) And M1.acmNo1=V1.acmNo1 ) 
              On V1.acmYear=V.acmYear And IsNull(V1.acmNoPrv, V1.acmNo)=IsNull(V.acmNoPrv, V.acmNo) And V1.acvNo=V.acvNo Left Join actMain1Group MG On MG.acmYear=IsNull(M1.acmYear, M.acmYear) And MG.acmNo=IsNull(M1.acmNo, M.acmNo) And MG.acmNo1=M1.acmNo1 LEFT OUTER JOIN codDepartName WD ON 
 IsNull(M1.acmWorkUnitNo, M.acmWorkUnitNo) = WD.dptCode 
 LEFT OUTER JOIN codDepartName BD ON 
 IsNull(IsNull(M1.acmBgtUnitNo, M1.acmWorkUnitNo), IsNull(M.acmBgtUnitNo, M.acmWorkUnitNo))  = BD.dptCode 
   WHERE 1 = 1   And IsNull(M1.acmYear, M.acmYear)=@acmYear
 And ( 1=1 
 And ( 
 IsNull(NullIF(M1.acmPassFlag, ''), M.acmPassFlag) ='1'
 Or  IsNull(IsNull(M1.acmReadyFlag, M.acmReadyFlag),'') ='1'
  ) 
 And  IsNull(M1.acmMonth, M.acmMonth) <= 12
 --And IsNull(M1.acmWorkUnitNo, M.acmWorkUnitNo) = '14'   科市
 --And IsNull(M.acmKidNum,'') IN ('')   --不要限定

 )  Order by   IsNull(M1.acmYear, M.acmYear), X.acmWordNum Desc, IsNull(M1.acmNo, M.acmNo), IsNull(IsNull(IsNull(MG.acmTopNo1, MG.acmSourNo1), MG.acmNo1), IsNull(M1.acmNo1, 0)) Desc 
 ) DS 
 GROUP BY acmYear, DS.acmWordNum, DS.acmNo1  Order By  acmYear, acmWordNum Desc, acmNo, acmNo1 Desc ";
            // acmNo1 comes from the actMain1Group row (its top, then source, then own number)
            // before the level-1 number or 0, so grouped sub vouchers fold into one result row.
            // M2Counter counts level-2 rows that are not auto-bid, PCounter counts that acmNo1's
            // payments that are not auto pre-pay, TimesCounter counts every payment of the
            // voucher, and acmModifyUser prefers the user of the most recently modified payment
            // over the header's own.
            return strSQL;
        }

        /// <summary>
        /// 審核作業-待審核概算明細內容 SQL
        /// </summary>
        /// <returns></returns>
        private string getSQL_MGVData()
        {
            // Builds the detail query for one voucher, bound by @acmYear, @acmNoPrv, @acmNo and
            // @acpPayYear. The inner DS lists each line whose base voucher (acmNoPrv, else acmNo)
            // equals @acmNoPrv and whose header pass or ready flag is '1', taking each field from
            // the deepest of level 2, level 1 and base, with 0 for acpPayYear, acpPayNo and
            // acvSubNo. The outer query keeps rows whose resolved acmNo is @acmNo, adds names from
            // lookup tables matched on code and, where used, on acvOutlayYear as code version, and
            // casts keys to smallint or int like the properties of Modify_actEstimateAudit_GVData.
            string strSQL = @" 
       --路徑 trunk\norvirex_merge\norvirex\norvirex\sharetable\sharetable\dao\actestimateauditdao.cs
       Select 

       CONVERT(smallint, DS.acmYear) as  acmYear
       ,CONVERT(int,  DS.acmNo ) as  acmNo
       ,CONVERT(smallint,  DS.acvNo) as acvNo
       ,CONVERT(smallint,  DS.acmNo1) as acmNo1
       ,CONVERT(smallint,  DS.acvNo1) as acvNo1
       ,CONVERT(smallint,  DS.acmNo2) as acmNo2
       ,CONVERT(smallint,  DS.acvNo2)  as  acvNo2
       ,CONVERT(int,  DS.acmNoPrv) as acmNoPrv
       ,CONVERT(smallint, DS.acpPayYear) as acpPayYear
       ,CONVERT(smallint, DS.acpPayNo) as acpPayNo
       ,CONVERT(smallint, DS.acvSubNo)  as acvSubNo
       ,CONVERT(smallint,  IsNull(DS.acvBgtYear, M.acmYear)) As acvBgtYear
       ,CONVERT(smallint, IsNull(DS.acvBgtMonth , M.acmMonth)) As acvBgtMonth

       , DS.acvBgtSourceCode, DS.acvAccKind, DS.acvBizCode
       , DS.acvOutlayYear, DS.acvPlanCode, DS.acvOutlayCode
       , DS.acvMoney, DS.acvMemo
       , DS.acvBgtDepCode
       , DS.acvPrePayFlag
       , DS.inspect
       , DS.acvPlanCateCode
       , DS.TotalPaid
       , DS.VisaMoneyLeft 
       , K.AccKindName, orgName, BDV.dptName As acvBgtDepName 
       , BizName, PN.plnPlanName As PlanName 
       , O.oulOutlayName As OulName 
       , IsNull(M.acmBgtUnitNo, M.acmWorkUnitNo) As acmBgtUnitNo 
       , TotalPayThisTime 
       , DS.acvPlanCodePN, DS.acvOutlayCodePN 
       , PNN.plnPlanName As PlanNamePN, OPN.oulOutlayName As OulNamePN 
       , PNN.plnAliasNo As plnAliasNoPN 
        , DS.acvDesc, DS.acvPrePayKind 
        , AN.laName As inspectName
        , DS.acvPrePayMemo
   From ( 
 Select 
       IsNull(V1.acmYear, V.acmYear) As acmYear 
       , IsNull(IsNull(V2.acmNo, V1.acmNo), V.acmNo) As acmNo
       , IsNull(IsNull(V2.acvNo, V1.acvNo), V.acvNo) As acvNo
       , IsNull(IsNull(V2.acmNo1, V1.acmNo1), 0) As acmNo1
       , IsNull(IsNull(V2.acvNo1, V1.acvNo1), 0) As acvNo1
       , IsNull(V2.acmNo2, 0) As acmNo2
       , IsNull(V2.acvNo2, 0) As acvNo2
       , IsNull(IsNull(IsNull(V2.acmNoPrv, V1.acmNoPrv), V.acmNoPrv), V.acmNo) As acmNoPrv 
       , 0 As acpPayYear, 0 As acpPayNo, 0 As acvSubNo 
       , IsNull(V1.acvBgtYear, V.acvBgtYear) As acvBgtYear 
       , IsNull(V1.acvBgtMonth, V.acvBgtMonth) As acvBgtMonth 
       , IsNull(IsNull(V2.acvBgtSourceCode, V1.acvBgtSourceCode), V.acvBgtSourceCode) As acvBgtSourceCode 
       , IsNull(IsNull(V2.acvAccKind, V1.acvAccKind), V.acvAccKind) As acvAccKind
       , IsNull(IsNull(V2.acvBizCode, V1.acvBizCode), V.acvBizCode) As acvBizCode
       , IsNull(IsNull(V2.acvOutlayYear, V1.acvOutlayYear), V.acvOutlayYear) As acvOutlayYear
       , IsNull(IsNull(V2.acvPlanCode, V1.acvPlanCode), V.acvPlanCode) As acvPlanCode
       , IsNull(IsNull(V2.acvOutlayCode, V1.acvOutlayCode), V.acvOutlayCode) As acvOutlayCode
       , IsNull(IsNull(V2.acvMoney, V1.acvMoney), V.acvMoney) As acvMoney
       , IsNull(IsNull(V2.acvMemo, V1.acvMemo), V.acvMemo) As acvMemo
       , IsNull(IsNull(V2.acvBgtDepCode, V1.acvBgtDepCode), V.acvBgtDepCode) As acvBgtDepCode
       , IsNull(IsNull(V2.acvPrePayFlag, V1.acvPrePayFlag), V.acvPrePayFlag) As acvPrePayFlag
       , IsNull(IsNull(V2.inspect, V1.inspect), V.inspect) As inspect
       , IsNull(IsNull(V2.acvPlanCateCode, V1.acvPlanCateCode), V.acvPlanCateCode) As acvPlanCateCode
       , (Select Sum(IsNull(acvMoney,0)  --+ IsNull(acvAdjustMoney,0)  --------------審定不需要調整數
         )
               From actPayVisa PVD 
          
               join actPay  as P     -- JOIN 主檔
               on P.acmYear =PVD.acmYear 
               AND P.acmNo =PVD.acmNo
               AND p.acpPayYear =PVD.acpPayYear
               AND p.acpPayNo =PVD.acpPayNo

               Where PVD.acmYear = IsNull(IsNull(V2.acmYear, V1.acmYear), V.acmYear) 
                       And PVD.acmNo=IsNull(IsNull(V2.acmNo, V1.acmNo), V.acmNo)
                       And PVD.acvNo=IsNull(IsNull(V2.acvNo, V1.acvNo), V.acvNo) 
                       And PVD.acmNo1=IsNull(IsNull(V2.acmNo1, V1.acmNo1), 0)
                       And PVD.acvNo1=IsNull(IsNull(V2.acvNo1, V1.acvNo1), 0) 
                       And PVD.acmNo2= IsNull(V2.acmNo2, 0) 
                       And PVD.acvNo2= IsNull(V2.acvNo2,0) 
                       --And ISNULL( PVD.acvPrePayFlag,'0')='0'   --過濾只找實支的(預撥的不要顯示)  估列連預撥的都要算進去
                       AND ISNULL(P.acpIsAudit,0)=0 -- 過濾不含審計
           ) 
           As TotalPaid
       , IsNull(IsNull(IsNull(V2.acvMoney, V1.acvMoney), V.acvMoney),0)  
       - IsNull((Select Sum(IsNull(acvMoney,0) --+ IsNull(acvAdjustMoney,0) --------------審定不需要調整數
                )
               From actPayVisa PVD 
               Where PVD.acmYear = IsNull(IsNull(V2.acmYear, V1.acmYear), V.acmYear) 
                       And PVD.acmNo=IsNull(IsNull(V2.acmNo, V1.acmNo), V.acmNo)
                       And PVD.acvNo=IsNull(IsNull(V2.acvNo, V1.acvNo), V.acvNo) 
                       And PVD.acmNo1=IsNull(IsNull(V2.acmNo1, V1.acmNo1), 0)
                       And PVD.acvNo1=IsNull(IsNull(V2.acvNo1, V1.acvNo1), 0) 
                       And PVD.acmNo2= IsNull(V2.acmNo2, 0) 
                       And PVD.acvNo2= IsNull(V2.acvNo2,0) 
           ) ,0)
           As VisaMoneyLeft
      , IsNull(( Select sum(IsNull(acvMoney,0) + IsNull( acvAdjustMoney,0) ) From actPayVisa  PVD    
                Where PVD.acmYear= IsNull(V1.acmYear, V.acmYear)  And PVD.acmNo=IsNull(V1.acmNo, V.acmNo)  
                    And PVD.acvNo=IsNull(V1.acvNo, V.acvNo) And PVD.acvNo1=IsNull(V1.acvNo1,0)  
                    And PVD.acpPayYear=@acpPayYear  -----------------------------參數
                    And PVD.acpPayNoPrv=0     -----------------------------參數
                ), 0) As TotalPayThisTime 
       , IsNull(IsNull(V2.acvPlanCodePN, V1.acvPlanCodePN), V.acvPlanCodePN) As acvPlanCodePN
       , IsNull(IsNull(V2.acvOutlayCodePN, V1.acvOutlayCodePN), V.acvOutlayCodePN) As acvOutlayCodePN
       , IsNull(IsNull(V2.acvDesc, V1.acvDesc), V.acvDesc) As acvDesc
       , IsNull(IsNull(V2.acvPrePayKind, V1.acvPrePayKind), V.acvPrePayKind) As acvPrePayKind
       , (Case When IsNull(IsNull(IsNull(V2.acvPrePayFlag, V1.acvPrePayFlag), V.acvPrePayFlag), '0') ='1' Then IsNull(IsNull(M2.acmMemo, M1.acmMemo), M.acmMemo) Else '' End) As acvPrePayMemo 
       From actMain M 
               Join actVisa V On M.acmYear=@acmYear  -----------------------------參數
                             And IsNull(V.acmNoPrv, V.acmNo) =@acmNoPrv -----------------------------參數
                            -- And  V.acmNo =@acmNo -----------------------------參數 (因為代明細所以直接用acmNo)
                            -- And  V.acmNoPrv =@acmNoPrv 
                             And M.acmYear=V.acmYear And M.acmNo = V.acmNo 
                             And (IsNull(M.acmPassFlag, '0')='1' Or IsNull(M.acmReadyFlag,'0')='1' )
               Left Join 
               (actMain1 M1 Join actVisa1 V1 On M1.acmYear=V1.acmYear 
                       And M1.acmNo=IsNull(V1.acmNoPrv, V1.acmNo)
                       And M1.acmNo1=V1.acmNo1
               ) 
               On V1.acmYear = V.acmYear And V1.acmNo=V.acmNo And V1.acvNo=V.acvNo 
               Left Join 
               (actMain2 M2 Join actVisa2 V2 On M2.acmYear=V2.acmYear 
                       And M2.acmNo=IsNull(V2.acmNoPrv, V2.acmNo) 
                       And M2.acmNo1=V2.acmNo1 
                       And M2.acmNo2= V2.acmNo2 
               )
               On V2.acmYear=IsNull(V1.acmYear, V.acmYear)
                   And V2.acmNo=IsNull(V1.acmNo, V.acmNo)
                   And V2.acvNo=IsNull(V1.acvNo, V.acvNo)
                   And V2.acmNo1=IsNull(V1.acmNo1, 0)
                   And V2.acvNo1=IsNull(V1.acvNo1, 0)
       Where 1=1 And V.acmYear=@acmYear   -----------------------------參數
                 And IsNull(IsNull(V2.acmNoPrv, V2.acmNo), IsNull(V.acmNoPrv, V.acmNo))=@acmNoPrv   -----------------------------參數
                 
                 /*
                      And (IsNull(V1.acmNo1,0)=0
                        Or 
                      IsNull(V1.acmNo1,0) 
                            IN (SELECT MG.acmNo1 FROM actMain1Group MG
                                        WHERE (MG.acmYear = V.acmYear) 
                                    AND MG.acmNo=IsNull(IsNull(V2.acmNoPrv, V2.acmNo), IsNull(V.acmNoPrv, V.acmNo))
                                    AND ISNULL(IsNull(MG.acmTopNo1, MG.acmSourNo1), MG.acmNo1)=0
                                )
                    ) 
                 */
 
   ) DS 
      Left join actMain M ON M.acmYear=DS.acmYear And M.acmNo= isnull(DS.acmNoPrv, DS.acmNo) 
 Left Join codAccKindName K On DS.acvAccKind = K.accKind    
 Left Join codBgtOrigin BO On DS.acvBgtSourceCode = BO.orgCode  
 Left Join codPlanCode PN On DS.acvPlanCode = PN.plnPlanCode   And IsNull(DS.acvOutlayYear,'') = PN.codCodeVer   
 Left Join codOutlayCode O On DS.acvOutlayCode = O.oulOutlayCode   And DS.acvOutlayYear = O.codCodeVer   
 Left Join codPlanCodePN PNN On DS.acvPlanCodePN = PNN.plnPlanCode   And IsNull(DS.acvOutlayYear,'') = PNN.codCodeVer   
 Left Join codOutlayCodePN OPN On DS.acvOutlayCodePN = OPN.oulOutlayCode   And DS.acvOutlayYear = OPN.codCodeVer   
 Left Join codBizName BZ On DS.acvBizCode = BZ.BizCode  And IsNull(DS.acvOutlayYear, '') = BZ.codCodeVer    
 Left Join codDepartName BD On  BD.dptCode  = IsNull(M.acmBgtUnitNo, M.acmMarkUnitNo)   
 Left Join codDepartName BDV On  BDV.dptCode  =  IsNull(DS.acvBgtDepCode, IsNull(M.acmBgtUnitNo, M.acmMarkUnitNo))   
  Left Join codLocalAuditName AN On AN.laCode=DS.inspect
   Where 1=1 And DS.acmYear=@acmYear 
             And DS.acmNoPrv=@acmNoPrv    -----------------------------參數
             and DS.acmNo=@acmNo
 Order By DS.acmYear, DS.acmNo, DS.acvNo, DS.acmNo1, DS.acvNo1, DS.acmNo2, DS.acvNo2, DS.acpPayYear, DS.acpPayNo, DS.acvSubNo ";
            // TotalPaid sums acvMoney, without adjustment, of payment lines whose actPay has
            // acpIsAudit null or 0, and is null when there are none. VisaMoneyLeft subtracts the
            // acvMoney of all payment lines, audited or not, with nulls as 0: line money 1000 with
            // a regular payment of 400 and an audit payment of 100 gives TotalPaid 400 and
            // VisaMoneyLeft 500. TotalPayThisTime sums money plus adjustment in @acpPayYear with
            // acpPayNoPrv 0. acvPrePayMemo holds the deepest memo only when the prepay flag is
            // '1', and acvBgtYear and acvBgtMonth fall back to the header's year and month.
            return strSQL;
        }

        /// <summary>
        /// 審核作業-待審核概算明細(DefaultGVData)
        /// </summary>
        /// <param name="SearchValue"></param>
        /// <param name="acmKidNumOption"></param>
        /// <param name="pPageIndex"></param>
        /// <param name="pPageSize"></param>
        /// <param name="totalCount"></param>
        /// <returns></returns>
        public virtual IEnumerable<DefaultGVShowView> get_Default_actEstimateAudit_GVData(Dictionary<string, string> SearchValue,  string acmKidNumOption, int pPageIndex, int pPageSize, out int totalCount)
        {

            // The dictionary must hold "tsbYear", "acmWordNum" and "acmMemo", and the year must
            // parse as a 16-bit integer; otherwise the lookup or conversion throws before any
            // query runs.
            Int16 tmpAcmYear = Convert.ToInt16(SearchValue["tsbYear"]);
            // A null value in either search entry makes ToString throw; an empty one searches with
            // '%%' and so matches all rows.
            String tmpacmWordNum = SearchValue["acmWordNum"].ToString();
            String tmpacmMemo = SearchValue["acmMemo"].ToString();
            // Passed on unchanged: "A" lists every kid number except 'TCase' and 'TOther', "B"
            // only those two.
            string iSQLParm = acmKidNumOption;


            // These three values fill the @acmYear, @acmWordNum and @acmMemo placeholders of the
            // search version of the list query.
            SqlParameter[] SqlParm = new SqlParameter[]{
                new SqlParameter(){ParameterName="acmYear",Value=tmpAcmYear},
                new SqlParameter(){ParameterName="acmWordNum",Value=tmpacmWordNum},
                new SqlParameter(){ParameterName="acmMemo",Value=tmpacmMemo}
            };


            // true adds the LIKE filters on word number and memo to the list query.
            string iSQL = getSQL_DGVData(iSQLParm,true);

            // The whole year's matching list is materialized once, so it can be counted and then
            // paged from memory without running the query again.
            List<Default_actEstimateAuditDAO_GVData> temp_lisyData = ExecQuery<Default_actEstimateAuditDAO_GVData>(iSQL, SqlParm).ToList();
            // The projection is deferred: it runs only when the caller enumerates the returned
            // page, over the list already in memory. Only keys, memo, money, word number and the
            // audit payment year and number reach the grid row.
            IEnumerable<DefaultGVShowView> lisyData = temp_lisyData.Select(x => new DefaultGVShowView()
            {
                acmYear = DBConver.ToShort(x.acmYear),
                acmNo = x.acmNo,
                acmNo1 = x.acmNo1,
                acmNo2 = x.acmNo2,
                acvNo = x.acvNo,
                acvNo1 = x.acvNo1,
                acvNo2 = x.acvNo2,
                acmNoPrv = DBConver.ToShort(x.acmNoPrv),
                acpPayNo = DBConver.ToShort(x.acpPayNo),
                acpPayYear = DBConver.ToShort(x.acpPayYear),
                acmMemo = x.acmMemo,
                acvMoney = x.acvMoney,
                acmWordNum = x.acmWordNum
            });

            // totalCount is the number of matching rows before paging, and it is set even when the
            // method goes on to return null.
            totalCount = temp_lisyData.Count();

            // Page index 2 with size 10 skips 20 rows and takes up to 10; index 0 with size 0
            // gives an empty page, and a negative index or size returns null instead of a page.
            if ((-1 < pPageIndex) && (-1 < pPageSize))
                return lisyData.Skip(pPageIndex * pPageSize).Take(pPageSize);
            else
                return null;
        }


        /// <summary>
        /// 審核作業-待審核概算明細(ModifyFVData)
        /// </summary>
        /// <param name="tmpacmYear"></param>
        /// <param name="tmpacmNo"></param>
        /// <param name="tmpacmNoPrv"></param>
        /// <param name="tmpacpPayYear"></param>
        /// <param name="tmpacpPayNo"></param>
        /// <param name="tmpacmNo1"></param>
        /// <param name="tmpacmNo2"></param>
        /// <param name="tmpacvNo"></param>
        /// <param name="tmpacvNo1"></param>
        /// <param name="tmpacvNo2"></param>
        /// <param name="acmKidNumOption"></param>
        /// <returns></returns>
        public virtual ModifyFVShowView get_Modify_actEstimateAudit_FVData(Int16 tmpacmYear, int tmpacmNo, int tmpacmNoPrv, Int16 tmpacpPayYear, Int16 tmpacpPayNo, int tmpacmNo1, int tmpacmNo2, Int16 tmpacvNo, Int16 tmpacvNo1, Int16 tmpacvNo2, string acmKidNumOption)
        {


            // The list query runs for the whole year; the rows are narrowed to this voucher in
            // memory below.
            SqlParameter[] SqParmDao1 = new SqlParameter[]{                
                new SqlParameter(){ParameterName="acmYear",Value=tmpacmYear},
                new SqlParameter(){ParameterName="acmNo",Value=tmpacmNo}                
            };




            // false leaves the search filters out, so every pending line of the year is fetched,
            // still limited by the kid number option.
            string iSQLDao1 = getSQL_DGVData(acmKidNumOption, false);

            // Still deferred here; the ToList on the next statement runs the query once.
            IEnumerable<Default_actEstimateAuditDAO_GVData> tmpDataDao1 = ExecQuery<Default_actEstimateAuditDAO_GVData>(iSQLDao1, SqParmDao1);
            // Keeps the lines of the requested voucher and year; several lines may remain, one per
            // visa and sub level.
            List<Default_actEstimateAuditDAO_GVData> tmpDataDao2 = tmpDataDao1.Where(s => s.acmNo == tmpacmNo && s.acmYear == tmpacmYear).ToList();


            // Picks the first line matching all six sub keys and turns it into the form header.
            // acmSubMemo starts as the line memo and the payment mark date as now; both may be
            // replaced by the audit payment below.
            ModifyFVShowView defData = tmpDataDao2.Where(x => x.acmNo == tmpacmNo && x.acmNo1 == tmpacmNo1 && x.acmNo2 == tmpacmNo2
                && x.acvNo == tmpacvNo && x.acvNo1 == tmpacvNo1 && x.acvNo2 == tmpacvNo2
                ).Select(x => new ModifyFVShowView()
            {
                acmYear=DBConver.ToShort(x.acmYear) ,
                acmNo=DBConver.ToShort(x.acmNo),
                acmNoPrv = x.acmNoPrv,
                acmWordNum=x.acmWordNum,
                acmMemo=x.acmMemo,
                acmSubMemo=x.acmMemo,
                acmMarkDate=x.acmMarkDate,
                AcpMarkDate=DateTime.Now,        
                acvMoney = x.acvMoney
            }).FirstOrDefault();
            // No list row for this voucher line: there is nothing to show.
            if (defData == null) return null;


            // A positive payment number means an audit payment already exists, so its header
            // values replace the line defaults; 0 or less keeps the line values.
            if (tmpacpPayNo > 0)
            {
                // The payment header is keyed by the base voucher number, so acmNo is bound to
                // tmpacmNoPrv here rather than to tmpacmNo; TOP 1 returns at most one row.
                string iSQLDao = @"
                    select top 1 * from actPay
where  1=1
and acmYear =@acmYear
and acmNo=@acmNoPrv
and acpPayYear=@acpPayYear
and acpPayNo=@acpPayNo  ";
                SqlParameter[] SqParmDao = new SqlParameter[]{
                new SqlParameter(){ParameterName="acmYear",Value=tmpacmYear},
                new SqlParameter(){ParameterName="acmNoPrv",Value=tmpacmNoPrv},                
                new SqlParameter(){ParameterName="acpPayYear",Value=tmpacpPayYear},
                new SqlParameter(){ParameterName="acpPayNo",Value=tmpacpPayNo}                
            };


                // Materialized so that Count, the repeated FirstOrDefault calls and Sum all read
                // the same single result.
                List<actPay> actPayData = ExecQuery<actPay>(iSQLDao, SqParmDao).ToList();

                // Each field is read from the first returned row; with no row the voucher
                // defaults stay.
                if (actPayData.Count > 0)
                {
                    // Memo, sub memo, pay year and number, payee name, mark date and mark user all
                    // switch from the line values to the payment's own.
                    defData.acmMemo = actPayData.FirstOrDefault().acpMemo;
                    defData.acmSubMemo = actPayData.FirstOrDefault().acpSubMemo;
                    defData.acpPayYear = actPayData.FirstOrDefault().acpPayYear;
                    defData.acpPayNo = actPayData.FirstOrDefault().acpPayNo;
                    defData.PayName = actPayData.FirstOrDefault().acpPayName;
                    defData.AcpMarkDate = actPayData.FirstOrDefault().acpMarkDate;
                    defData.AcpMarkUserNo = actPayData.FirstOrDefault().acpMarkUserNo;
                }
                // Sums acpMoney over the returned rows, of which there is at most one; with no row
                // Enumerable.Sum gives 0.
                defData.AcpMoneyALL = actPayData.Sum(x => x.acpMoney);
            }

            // Without an audit payment the total is 0.
            defData.AcpMoneyALL = defData.AcpMoneyALL ?? 0;
            // The header is null only when no list line matched the requested keys.
            return defData;
        }

        /// <summary>
        /// 審核作業-待審核概算明細(ModifyGVData)
        /// </summary>
        /// <param name="tmpacmYear"></param>
        /// <param name="tmpacmNo"></param>
        /// <param name="tmpacmNo1"></param>
        /// <param name="tmpacmNo2"></param>
        /// <param name="tmpacvNo"></param>
        /// <param name="tmpacvNo1"></param>
        /// <param name="tmpacvNo2"></param>
        /// <param name="tmpacmNoPrv"></param>
        /// <param name="tmpacpPayYear"></param>
        /// <param name="tmpacpPayNo"></param>
        /// <returns></returns>
        public virtual List<ModifyGVShowView> get_Modify_actEstimateAudit_GVData(Int16 tmpacmYear, int tmpacmNo, int tmpacmNo1, int tmpacmNo2, Int16 tmpacvNo, Int16 tmpacvNo1, Int16 tmpacvNo2, int tmpacmNoPrv, Int16 tmpacpPayYear, Int16 tmpacpPayNo)
        {

            // @acmNoPrv selects the base voucher, @acmNo the voucher within it, and @acpPayYear
            // feeds only TotalPayThisTime in the detail query.
            SqlParameter[] SqlParm = new SqlParameter[]{
                new SqlParameter(){ParameterName="acmYear",Value=tmpacmYear},
                new SqlParameter(){ParameterName="acmNoPrv",Value=tmpacmNoPrv},   
                new SqlParameter(){ParameterName="acpPayYear",Value=tmpacpPayYear}   ,
                new SqlParameter(){ParameterName="acmNo",Value=tmpacmNo} 
            };

            string iSQL = getSQL_MGVData();

            // Runs the detail query once for every line of the voucher.
            List<Modify_actEstimateAudit_GVData> tmpDBData = ExecQuery<Modify_actEstimateAudit_GVData>(iSQL, SqlParm).ToList();

            // Keeps only the lines whose six sub keys equal the request; if the query returned
            // duplicates of that line, all of them would be kept.
            List<ModifyGVShowView> lisyData = tmpDBData.Where(x => x.acmNo == tmpacmNo && x.acmNo1 == tmpacmNo1 && x.acmNo2 == tmpacmNo2 && x.acvNo == tmpacvNo
                && x.acvNo1 == tmpacvNo1 && x.acvNo2 == tmpacvNo2
                ).Select(x =>
                    {
                        // Builds one grid row; acmNo goes through DBConver.ToShort because the
                        // view stores it as short while the row holds an int.
                        ModifyGVShowView acvHasPaidData = new ModifyGVShowView();
                        acvHasPaidData.acmYear = x.acmYear;
                        acvHasPaidData.acmNo = DBConver.ToShort(x.acmNo);
                        acvHasPaidData.acmNoPrv = x.acmNoPrv;
                        acvHasPaidData.acpPayYear = x.acpPayYear;
                        acvHasPaidData.acpPayNo = x.acpPayNo;
                        acvHasPaidData.acvNo = x.acvNo;
                        acvHasPaidData.acmNo1 = x.acmNo1;
                        acvHasPaidData.acvNo1 = x.acvNo1;
                        acvHasPaidData.acmNo2 = x.acmNo2;
                        acvHasPaidData.acvNo2 = x.acvNo2;
                        acvHasPaidData.acvSubNo = x.acvSubNo;
                        acvHasPaidData.KeyArray = x.acmYear.ToString() + ":" + x.acmNo.ToString() + ":" + x.acvNo.ToString() + ":" + x.acmNo1.ToString() + ":" + x.acvNo1.ToString() + ":" + x.acmNo2.ToString() + ":" + x.acvNo2.ToString() + ":" + x.acmNoPrv.ToString() + ":" + x.acpPayYear.ToString() + ":" + x.acpPayNo + ":" + x.acvSubNo.ToString();
                        acvHasPaidData.acvBgtYear = DBConver.ToShort(x.acvBgtYear);
                        acvHasPaidData.acvBgtMonth = x.acvBgtMonth;
                        acvHasPaidData.AccKindName = x.AccKindName;
                        acvHasPaidData.orgName = x.orgName;
                        acvHasPaidData.acvBgtDepName = x.acvBgtDepName;
                        acvHasPaidData.PlanName = x.PlanName;
                        acvHasPaidData.OulName = x.OulName;
                        acvHasPaidData.acvMoney = x.acvMoney;
                        acvHasPaidData.TotalPaid = x.TotalPaid;
                        acvHasPaidData.VisaMoneyLeft = x.VisaMoneyLeft;
                        // Starts at 0; only a matching line of an existing audit payment replaces
                        // it below.
                        acvHasPaidData.ReceiptAuditMoney = 0;
                        acvHasPaidData.acvPrePayFlag = x.acvPrePayFlag;
                        // A prepay flag of "1" gets the label 轉正; any other value, null included,
                        // gives an empty label.
                        acvHasPaidData.acvPrePayFlagName = (x.acvPrePayFlag ?? "").Equals("1") ? "轉正" : "";

                        return acvHasPaidData;

                    }).ToList();

            //審計文號
            if (tmpacpPayNo > 0)
            {
                // Loads the lines of the audit payment: kind '2' with acpIsAudit 1, each line
                // joined to its header through its acmNoPrv, or its acmNo when acmNoPrv is null.
                string iSQLDao = @"
select * from actPayVisa pv
   join actPay  p  
      on    p.acmYear =pv.acmYear  
     and   ISNULL (pv.acmNoPrv,pv.acmno)=p.acmNo 
     and   p.acpPayYear=pv.acpPayYear  
     and   p.acpPayNo=pv.acpPayNo

where  1=1
and pv.acmYear =@acmYear
and pv.acmNo=@acmNo
and pv.acpPayYear=@acpPayYear
and pv.acpPayNo=@acpPayNo  
and P.acpPayKind = '2'  
and p.acpIsAudit=1 ";

            // Here acmNo is bound to the voucher number itself, while the header lookup in
            // get_Modify_actEstimateAudit_FVData binds the base number.
            SqlParameter[] SqParmDao = new SqlParameter[]{
                new SqlParameter(){ParameterName="acmYear",Value=tmpacmYear},
                new SqlParameter(){ParameterName="acmNo",Value=tmpacmNo},                
                new SqlParameter(){ParameterName="acpPayYear",Value=tmpacpPayYear},
                new SqlParameter(){ParameterName="acpPayNo",Value=tmpacpPayNo}                
            };


                List<actPayVisa> actPayVisaData = ExecQuery<actPayVisa>(iSQLDao, SqParmDao).ToList();
                // Each payment line updates at most one grid row; a line with no matching row is
                // skipped.
                foreach (actPayVisa tmpinfo in actPayVisaData)
                {
                    // Matches on all eight voucher and visa keys, acmNoPrv included; the payment
                    // line's acmNo goes through DBConver.ToShort to compare with the grid's short
                    // acmNo.
                    ModifyGVShowView chosenRow
                        = lisyData.Where(x => x.acmYear == tmpinfo.acmYear &&
                    x.acmNo == DBConver.ToShort(tmpinfo.acmNo)
                    && x.acvNo == tmpinfo.acvNo && x.acmNo1 == tmpinfo.acmNo1
                    && x.acvNo1 == tmpinfo.acvNo1 &&
                    x.acmNo2 == tmpinfo.acmNo2 && x.acvNo2 == tmpinfo.acvNo2
                    && x.acmNoPrv == tmpinfo.acmNoPrv).FirstOrDefault();

                    // Setting fields on chosenRow changes the returned list because lisyData was
                    // materialized with ToList; a deferred projection would build fresh rows on
                    // each enumeration and lose these values.
                    if (chosenRow != null)
                    {
                        // The audited amount shown is the payment line's adjustment money, not its
                        // money.
                        chosenRow.ReceiptAuditMoney = tmpinfo.acvAdjustMoney;
                        // KeyArrayEdit uses the KeyArray order but with the payment line's real
                        // pay year, pay number and sub number, so it names the stored payment
                        // line; rows the audit payment did not cover keep it null.
                        chosenRow.KeyArrayEdit = tmpinfo.acmYear.ToString() + ":" + tmpinfo.acmNo.ToString() + ":" + tmpinfo.acvNo.ToString() + ":" + tmpinfo.acmNo1.ToString() + ":" + tmpinfo.acvNo1.ToString() + ":" + tmpinfo.acmNo2.ToString() + ":" + tmpinfo.acvNo2.ToString() + ":" + tmpinfo.acmNoPrv.ToString() + ":" + tmpinfo.acpPayYear.ToString() + ":" + tmpinfo.acpPayNo + ":" + tmpinfo.acvSubNo.ToString();
                    }
                }
            }


            // One row per matching line; ReceiptAuditMoney is 0 and KeyArrayEdit null unless an
            // audit payment line covered that row.
            return lisyData;
        }

        //取得付款單預設的值
        public virtual actPay get_actPayDefaultData(Int16 tmpacmYear, int tmpacmNo, string acmKidNumOption)
        {
            // Only @acmYear appears in the header query; the voucher is picked in memory after the
            // whole year is read.
            SqlParameter[] SqParmDao = new SqlParameter[]{                
                new SqlParameter(){ParameterName="acmYear",Value=tmpacmYear},
                new SqlParameter(){ParameterName="acmNo",Value=tmpacmNo}                
            };

            // The header query, whose columns are those of Modify_actEstimateAudit_FVData.
            string iSQLDao = getSQL_MFVData();

            var tmpDataDao1 = ExecQuery<Modify_actEstimateAudit_FVData>(iSQLDao, SqParmDao).AsQueryable();
            // The first row for the voucher is used. The level keys are not narrowed, so acmNo1
            // comes from whichever row is first in the query order. With no row there is no
            // default header.
            var tmpDataDao2 = tmpDataDao1.Where(s => s.AcmNo == tmpacmNo && s.acmYear == tmpacmYear).FirstOrDefault();
            if (tmpDataDao2 == null) return null;



            // Fills a new audit payment header from the header row: the payment year is the
            // voucher year, the payment number is 0 (getMaxactPayNo gives the next free one),
            // month and day are today's, and the mark and voucher dates are today with no time
            // part. acpIsAudit is "1", while acpUnitPassFlag, acpReadyFlag and acmAutoPrePayFlag
            // start at "0".
            actPay defData = new actPay
            {
                acmYear = tmpDataDao2.acmYear,
                acmNo = (int)tmpDataDao2.AcmNo,
                acpPayYear = tmpDataDao2.acmYear,
                acpPayNo = 0,
                acpPayMonth = DBConver.ToShort(DateTime.Now.Month),
                acpPayDay = DBConver.ToShort(DateTime.Now.Day),
                acpPayKind = null,
                acpBgtUnitNo = null,
                acpMarkDate = Convert.ToDateTime(DateTime.Now.ToShortDateString()),
                acpTeaCode = null,
                acpMarkUnitNo = null,
                acpMarkUnitSubNo = null,
                acpMarkUserNo = tmpDataDao2.acmMarkUserNo,
                acpMoney = 0,
                acpMemo = tmpDataDao2.acmMemo,
                acpDtlMoney = null,
                acpPayCnt = null,
                acpProdVisaKind = tmpDataDao2.acmProdVisaKind,
                acpGroupNo = null,
                acpCreateDTime = DateTime.Now,
                acpCreateUser = tmpDataDao2.acmMarkUserNo,
                acpModifyDTime = DateTime.Now,
                acpModifyUser = tmpDataDao2.acmModifyUser,
                acpPassFlag = tmpDataDao2.acmPassFlag,
                acpPassDate = tmpDataDao2.acmPassDate,
                acpPassMoney = null,
                acpPassBat = null,
                acpPassMemo = null,
                acpPassDTime = DateTime.Now,
                acpPassUser = null,
                acpBasePrice = null,
                acmNo1 = tmpDataDao2.AcmNo1,
                acpPayName = tmpDataDao2.acmPayName,
                acmDate = Convert.ToDateTime(DateTime.Now.ToShortDateString()),
                acpUnitPassFlag = "0",
                acpUnitPassDate = null,
                acpUnitPassDTime = null,
                acpUnitPassUser = null,
                acpUnitPassMoney = null,
                acpUnitPassMemo = null,
                FK_VisaNo = null,
                acpAutoPrePayFlag = null,
                acpEtcPayment = tmpDataDao2.acmEtcPayment,
                acpSubMemo = tmpDataDao2.acmSubMemo,
                acpReadyFlag = "0",
                acpUserModifyDTime = null,
                acpPayHour = null,
                acpReturnDate = null,
                acpPrePayDate = null,
                acpEtcPayWordNum = null,
                acpPayNo_Old = null,
                acpBatchMemo = null,
                acpPayNoPrv = null,
                acpProcessType = null,
                acmAutoPrePayFlag = "0",
                acpDirectPay = null,
                acpPrePayName = null,
                acpAutoShouldPayFlag = null,
                acpIsAudit ="1"
            };

      


            // Creator and mark user both come from acmMarkUserNo and the modifier from
            // acmModifyUser; memo, sub memo, payee name, other payment, visa kind, pass flag and
            // date and acmNo1 are copied from the header; create, modify and pass timestamps are
            // now and acpMoney is 0; every other field is null. Nothing is saved here.
            return defData;
        }


        //取得付款單內容預設的值
        public virtual List<actPayVisa> get_actPayVisaDefaultData(Int16 tmpacmYear, int tmpacmNo, int tmpacmNoPrv, Int16 tmpacpPayYear)
        {

            // The same four values as the detail grid method, so both read the same set of lines
            // from the detail query.
            SqlParameter[] SqlParm = new SqlParameter[]{ 
                new SqlParameter(){ParameterName="acmYear",Value=tmpacmYear},
                new SqlParameter(){ParameterName="acmNoPrv",Value=tmpacmNoPrv},   
                new SqlParameter(){ParameterName="acpPayYear",Value=tmpacpPayYear}   ,
                new SqlParameter(){ParameterName="acmNo",Value=tmpacmNo} 
            };

            string iSQL = getSQL_MGVData();



            // Unlike the grid method, the rows are not narrowed to one line: every line of the
            // voucher becomes a payment line.
            List<Modify_actEstimateAudit_GVData> tmpDBData = ExecQuery<Modify_actEstimateAudit_GVData>(iSQL, SqlParm).ToList();

            // Each line becomes an actPayVisa template. Pay year, number and sub number arrive as
            // the query's 0; acvMoney is the full line money; acvVisaMoney and acvAdjustMoney
            // start at 0; acvFinalKind is "1"; both exchange numbers are "000000"; the final,
            // exchange-made and exchange-pass dates are today with no time part. Keys,
            // classification codes, prepay flag, memo, inspect, budget department and plan
            // category are copied; every other field is null.
            IEnumerable<actPayVisa> newData = tmpDBData.Select(x => new actPayVisa()
            {
                acmYear = x.acmYear,
                acmNo = x.acmNo,
                acpPayYear = x.acpPayYear,
                acpPayNo = x.acpPayNo,
                acvNo = x.acvNo,
                acmNo1 = x.acmNo1,
                acvNo1 = x.acvNo1,
                acmNo2 = x.acmNo2,
                acvNo2 = x.acvNo2,
                acvSubNo = x.acvSubNo,
                acmNoPrv = x.acmNoPrv,
                acvPlanCode = x.acvPlanCode,
                acvOutlayYear = x.acvOutlayYear,
                acvOutlayCode = x.acvOutlayCode,
                acvBgtSourceCode = x.acvBgtSourceCode,
                acvAccKind = x.acvAccKind,
                acvBizCode = x.acvBizCode,
                acvPrePayFlag=x.acvPrePayFlag,
                acvVisaMoney = 0,
                acvMoney = x.acvMoney,
                acvDateMemo = null,
                acvMemo = x.acvMemo,
                acvFinalKind = "1",
                acvFinalDate = Convert.ToDateTime(DateTime.Now.ToShortDateString()),
                acvAdjustMoney = 0,
                acvTranID = null,
                acvTranBNo = null,
                acvTranDTime = null,
                acvTranUser = null,
                acvExchNo = "000000",
                acvPassMoney = null,
                acvPassAdjustMoney = null,
                inspect = x.inspect,
                FK_VisaNo = null,
                FK_DetailNo = null,
                acvBgtDepCode = x.acvBgtDepCode,
                acvAccPayFlag = null,
                acvAccPayDate = null,
                acvPlanCateCode = x.acvPlanCateCode,
                acvCostKind = null,
                acvWTranID = null,
                acvWTranBNo = null,
                acvWTranDTime = null,
                acvWTranUser = null,
                acvWExchNo = null,
                acvBgtKindSet = null,
                acvDesc = null,
                acvPlanCodePN = null,
                acvOutlayCodePN = null,
                acpPayNoPrv = null,
                acvNextYearFlag = null,
                acvPrePayKind = null,
                acvMixPayGrpNo = null,
                acpPayYear1 = null,
                acvAutoTRFlag = null,
                acmNo1Prv = null,
                acvExchMakeDate = Convert.ToDateTime(DateTime.Now.ToShortDateString()),
                acvExchPassDate = Convert.ToDateTime(DateTime.Now.ToShortDateString()),
                acvShareRate = null,
                acvExchPassNo = "000000",
                acvShouldPayFlag = null,
                acvBgtKindMoney =null
            });


            // ToList runs the projection now, so each row's dates are taken at this call rather
            // than at a later enumeration.
            return newData.ToList();

        }

        //付款單表頭預設值
        public actPay SetActPayData(Int16 tmpacmYear, int tmpacmNo, string acmKidNumOption)
        {


            actPay tmpactPayData = new actPay();
            // Returns whatever get_actPayDefaultData gives, including null when no header row has
            // this voucher number.
            tmpactPayData = get_actPayDefaultData(tmpacmYear,tmpacmNo, acmKidNumOption);




            return tmpactPayData;
        }


        //付款單內容預設值
        public List<actPayVisa> SetActPayVisaData(Int16 tmpacmYear, int tmpacmNo, int tmpacmNoPrv, Int16 tmpacpPayYear)
        {


            List<actPayVisa> tmplisyactPayVisaData = new List<actPayVisa>();
            // Returns the list from get_actPayVisaDefaultData, empty when the voucher has no line
            // passing the detail query's filters.
            tmplisyactPayVisaData = get_actPayVisaDefaultData(tmpacmYear, tmpacmNo, tmpacmNoPrv, tmpacpPayYear);



            return tmplisyactPayVisaData;
        }
        /// <summary>
        /// Returns the next payment number for a voucher and payment year: the highest existing
        /// acpPayNo plus 1, or 1 when the voucher has no payment in that year.
        /// </summary>
        public int getMaxactPayNo(int acmYear, int acmNo, int acpPayYear)
        {
            // A payment year of 0 becomes NULL through NULLIF and then the voucher year through
            // ISNULL: acmYear 105, acpPayYear 0 and existing numbers 1 to 3 give 4.
            string sqlstr = @"
SELECT  ISNULL(MAX(acpPayNo) , 0) + 1    as  acpPayNo  FROM  actPay
WHERE acmYear =@acmYear
AND   acmNo=@acmNo
AND   acpPayYear=iSNULL(NULLIF(@acpPayYear,0),@acmYear)   ;";
            SqlParameter[] sqlPara = new SqlParameter[]{
                new SqlParameter("@acmYear",acmYear ),
               new SqlParameter("@acmNo",acmNo),
               new SqlParameter("@acpPayYear",acpPayYear)
           };

            // Runs through DataBaseExt rather than ExecQuery and reads the single value from the
            // first cell.
            DataTable dt = DataBaseExt.SelectQueryData( sqlstr, sqlPara);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0][0].ToString().atoi();
            }
            // MAX without GROUP BY yields one row even when no payment exists, so 0 comes back
            // only if the call returns no rows at all.
            return 0;
        }

        /// <summary>
        /// Row shape of the list query; its key columns are non-nullable because the query turns
        /// absent sub numbers into 0.
        /// </summary>
        [Serializable]
        public class Default_actEstimateAuditDAO_GVData
        {
            public short acmYear { get; set; }
            public int acmNo { get; set; }
            public short acmNo1 { get; set; }
            public short acmNo2 { get; set; }
            public short acvNo { get; set; }
            public short acvNo1 { get; set; }
            public short acvNo2 { get; set; }
            /// <summary>
            /// Base voucher number: the deepest acmNoPrv found, else the base line's acmNo.
            /// </summary>
            public int acmNoPrv { get; set; }
            public string acmWordNum { get; set; }
            public string dptName { get; set; }
            public DateTime? acmMarkDate { get; set; }
            public string acmWorkUserNo { get; set; }
            public decimal? acvMoney { get; set; }
            public decimal? TotalPaid { get; set; }
            public string acmMemo { get; set; }
            /// <summary>
            /// Line money less money plus adjustment already paid; the list query returns only rows
            /// where this is above 0.
            /// </summary>
            public decimal? TotalMoneyUnPaid { get; set; }
            /// <summary>
            /// The list query sets this to 0 on every row.
            /// </summary>
            public int? DoneFlag { get; set; }
            /// <summary>
            /// Number of the audit payment (kind '2', acpIsAudit '1') on this line, or null when
            /// there is none; acpPayYear below follows the same rule.
            /// </summary>
            public short? acpPayNo { get; set; }
            public short? acpPayYear { get; set; }
            public string acvPlanCode { get; set; }
            public short? acvOutlayYear { get; set; }
            public string acvOutlayCode { get; set; }
            public string acvAccKind { get; set; }
            public string acvBizCode { get; set; }
            public string acvBgtSourceCode { get; set; }
        }

        /// <summary>
        /// Grid row of the pending list, cut down from the list row to keys, memo, money, word
        /// number and the audit payment year and number.
        /// </summary>
        [Serializable]
        public class DefaultGVShowView
        {
            public short acmYear { get; set; }
            public int acmNo { get; set; }
            public short acmNo1 { get; set; }
            public short acmNo2 { get; set; }
            public short acvNo { get; set; }
            public short acvNo1 { get; set; }
            public short acvNo2 { get; set; }
            public int acmNoPrv { get; set; }
            public string acmMemo { get; set; }
            public decimal? acvMoney { get; set; }
            public string acmWordNum { get; set; }
            public short? acpPayNo { get; set; }
            public short? acpPayYear { get; set; }
        }

        /// <summary>
        /// Groups ten keys of a line and its payment: voucher and visa numbers at three levels, the
        /// year, the base number, and pay year and number.
        /// </summary>
        [Serializable]
        public class actEstimateAudit
        {
            public short acmYear { get; set; }
            public int acmNo { get; set; }
            public short acmNo1 { get; set; }
            public short acmNo2 { get; set; }
            public short acvNo { get; set; }
            public short acvNo1 { get; set; }
            public short acvNo2 { get; set; }
            public int acmNoPrv { get; set; }
            public short acpPayYear { get; set; }
            public short acpPayNo { get; set; }
        }

        /// <summary>
        /// Row shape of the header query as used for the default payment; the counter columns of
        /// that query have no property here.
        /// </summary>
        [Serializable]
        public class Modify_actEstimateAudit_FVData
        {
            public short acmYear { get; set; }
            /// <summary>
            /// Highest voucher number in its word number and acmNo1 group, so a lookup by voucher
            /// number finds a row only for the voucher holding that maximum.
            /// </summary>
            public int AcmNo { get; set; }
            /// <summary>
            /// Group-level sub number: the group's top, source or own acmNo1, else the level-1
            /// number, else 0.
            /// </summary>
            public short AcmNo1 { get; set; }
            public string acmWordNum { get; set; }
            public string acmKidNum { get; set; }
            public short acmMonth { get; set; }
            public short acmDay { get; set; }
            public string acmBgtUnitNo { get; set; }
            public DateTime? acmMarkDate { get; set; }
            public string acmMarkUnitNo { get; set; }
            public string acmMarkUserNo { get; set; }
            public string acmWorkUnitNo { get; set; }
            public string acmProdLevelKind { get; set; }
            public string acmProdVisaKind { get; set; }
            public string acmProdKind { get; set; }
            public string DepName { get; set; }
            public string BgtDepName { get; set; }
            public string acmPassFlag { get; set; }
            public string acmPassUser { get; set; }
            public DateTime? acmPassDate { get; set; }
            public short acmWordNumSubNo { get; set; }
            public string acmTopWordNum { get; set; }
            public string acmWorkUserNo { get; set; }
            /// <summary>
            /// Sum of acmMoney over the rows of the group.
            /// </summary>
            public decimal? acmMoney { get; set; }
            public string acmMemo { get; set; }
            public string acmSubMemo { get; set; }
            public string acmModifyUser { get; set; }
            public string acmBgtKind { get; set; }
            public string acmEmpNo { get; set; }
            public string acmPayName { get; set; }
            public string acmEtcPayment { get; set; }
            public string acmAutoPrePayFlag { get; set; }
            public string acmCateGrpFlag { get; set; }
            public string acmSelfProdFlag { get; set; }
        }

        /// <summary>
        /// Row shape of the detail query; key widths follow the CONVERT casts in that query.
        /// </summary>
        [Serializable]
        public class Modify_actEstimateAudit_GVData
        {
            public short acmYear { get; set; }
            public int acmNo { get; set; }
            public short acvNo { get; set; }
            public short acmNo1 { get; set; }
            public short acvNo1 { get; set; }
            public short acmNo2 { get; set; }
            public short acvNo2 { get; set; }
            public int acmNoPrv { get; set; }
            /// <summary>
            /// The detail query sets this to 0, as it does acpPayNo and acvSubNo.
            /// </summary>
            public short acpPayYear { get; set; }
            public short acpPayNo { get; set; }
            public short acvSubNo { get; set; }
            public short acvBgtYear { get; set; }
            public short acvBgtMonth { get; set; }
            public string acvBgtSourceCode { get; set; }
            public string acvAccKind { get; set; }
            public string acvBizCode { get; set; }
            public short acvOutlayYear { get; set; }
            public string acvPlanCode { get; set; }
            public string acvOutlayCode { get; set; }
            public decimal? acvMoney { get; set; }
            public string acvMemo { get; set; }
            public string acvBgtDepCode { get; set; }
            public string acvPrePayFlag { get; set; }
            public string inspect { get; set; }
            public string acvPlanCateCode { get; set; }
            /// <summary>
            /// Money paid by non-audit payments, without adjustment; null when nothing was paid
            /// that way.
            /// </summary>
            public decimal? TotalPaid { get; set; }
            /// <summary>
            /// Line money less the money of every payment line, audited or not.
            /// </summary>
            public decimal? VisaMoneyLeft { get; set; }
            public string AccKindName { get; set; }
            public string orgName { get; set; }
            public string acvBgtDepName { get; set; }
            public string BizName { get; set; }
            public string PlanName { get; set; }
            public string OulName { get; set; }
            public string acmBgtUnitNo { get; set; }
            /// <summary>
            /// Money plus adjustment paid in the bound payment year with no previous payment
            /// number; 0 when none.
            /// </summary>
            public decimal? TotalPayThisTime { get; set; }
            public string acvPlanCodePN { get; set; }
            public string acvOutlayCodePN { get; set; }
            public string PlanNamePN { get; set; }
            public string OulNamePN { get; set; }
            public string plnAliasNoPN { get; set; }
            public string acvDesc { get; set; }
            public string acvPrePayKind { get; set; }
            public string inspectName { get; set; }
            public string acvPrePayMemo { get; set; }
        }

        /// <summary>
        /// Form header for one line under audit: filled from the list row and, when an audit
        /// payment exists, overwritten with that payment's memo, sub memo, keys, payee name, mark
        /// date and user.
        /// </summary>
        [Serializable]
        public class ModifyFVShowView
        {
            public short acmYear { get; set; }
            /// <summary>
            /// Short, while the source number is int; filled through DBConver.ToShort.
            /// </summary>
            public short acmNo { get; set; }
            public short acpPayYear { get; set; }
            public short acpPayNo { get; set; }
            public short acvNo { get; set; }
            public short acmNo1 { get; set; }
            public short acvNo1 { get; set; }
            public short acmNo2 { get; set; }
            public short acvNo2 { get; set; }
            public short acvSubNo { get; set; }
            public int acmNoPrv { get; set; }
            public string acmWordNum { get; set; }
            public string acmTopWordNum { get; set; }
            public string PayName { get; set; }
            public decimal? acvMoney { get; set; }
            public string acmMemo { get; set; }
            public string acmSubMemo { get; set; }
            public DateTime? acmMarkDate { get; set; }
            public DateTime? AcpMarkDate { get; set; }
            public decimal? AcmMoney { get; set; }
            /// <summary>
            /// acpMoney of the audit payment; 0 when there is none.
            /// </summary>
            public decimal? AcpMoneyALL { get; set; }
            public string AcpMarkUserNo { get; set; }
        }

        /// <summary>
        /// Grid row of the audit detail, one per visa line of the voucher.
        /// </summary>
        [Serializable]
        public class ModifyGVShowView
        {
            public short acmYear { get; set; }
            public short acmNo { get; set; }
            public short acvNo { get; set; }
            public short acmNo1 { get; set; }
            public short acvNo1 { get; set; }
            public short acmNo2 { get; set; }
            public short acvNo2 { get; set; }
            public int acmNoPrv { get; set; }
            public short acpPayYear { get; set; }
            public short acpPayNo { get; set; }
            public short acvSubNo { get; set; }
            /// <summary>
            /// Colon-joined key of the line whose pay year, pay number and sub number parts are 0.
            /// </summary>
            public string KeyArray { get; set; }
            /// <summary>
            /// Same key with the audit payment line's own pay year, number and sub number; null
            /// when no audit payment line matched.
            /// </summary>
            public string KeyArrayEdit { get; set; }
            public short acvBgtYear { get; set; }
            public short? acvBgtMonth { get; set; }
            public string AccKindName { get; set; }
            public string orgName { get; set; }
            public string acvBgtDepName { get; set; }
            public string PlanName { get; set; }
            public string OulName { get; set; }
            public string acvPrePayFlag { get; set; }
            /// <summary>
            /// Display label set from acvPrePayFlag: 轉正 for "1", otherwise empty.
            /// </summary>
            public string acvPrePayFlagName { get; set; }
            public decimal? acvMoney { get; set; }
            public decimal? TotalPaid { get; set; }
            public decimal? VisaMoneyLeft { get; set; }
            /// <summary>
            /// Adjustment money of the matching audit payment line, else 0.
            /// </summary>
            public decimal? ReceiptAuditMoney { get; set; }
        }

    }
}
