/*
 * Reads bgtBudget rows and issues the next budget number for a year, working through the inherited
 * _model for rows and through raw SQL for the counter table.
 */
using System.Linq;
using System.ComponentModel;
using System.Web;
using DBModel;
using ToolsFun;
namespace ShareTable.DAO
{
	[DataObject]
	public class bgtBudgetDAO : BaseDAO
	{
		public bgtBudget getData(int bgtYear, int bgtNo) {
			bgtBudget search = _model.bgtBudget.Where(d => ((d.bgtYear == bgtYear) && (d.bgtNo == bgtNo))).FirstOrDefault();
			return search;
		}
		
		protected void DeleteCount(int bgtYear) {
			var sql = @"
DELETE FROM [dbo].[bgtBudget_bgtYear_bgtNo_Inc] 
WHERE bgtYear = @tsbYear
";
			System.Data.SqlClient.SqlParameter[] sqlParameter = new System.Data.SqlClient.SqlParameter[] {
				new System.Data.SqlClient.SqlParameter("@tsbYear", bgtYear)
			};
			MyLibrary.DataBaseExt.SelectQueryData(sql, sqlParameter);
		}
		
		/// <summary>
		/// Clears the year's counter rows first, then returns the highest bgtNo for that year plus
		/// one (7 gives 8), or 1 when the year has no budgets.
		/// </summary>
		public int getNewNo(int bgtYear) {
			DeleteCount(bgtYear);
			bgtBudget search=_model.bgtBudget
									.Where(d=>d.bgtYear==bgtYear)
									.OrderByDescending(d=>d.bgtNo)
									.FirstOrDefault();
			if (search == null)
				return 1;
			else
				return search.bgtNo+1;
		}
		
		public void Add(bgtBudget data) {
			_model.bgtBudget.AddObject(data);
		}

		public void Del(bgtBudget data) {
			if (data != null)
				_model.bgtBudget.DeleteObject(data);
		}
	}
}
