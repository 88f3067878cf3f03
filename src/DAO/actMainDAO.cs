/*
 * Reads, queues for insert and queues for deletion actMain rows through the inherited _model
 * context.
 */
using System.Linq;
using System.ComponentModel;
using System.Web;
using DBModel;
using ToolsFun;
namespace ShareTable.DAO
{
	[DataObject]
	public class actMainDAO : BaseDAO
	{
        public actMain getData(int acmYear, int acmNo)
        {
            // Returns null when no row has this year and number.
            actMain search = _model.actMain.Where(d => ((d.acmYear == acmYear) && (d.acmNo == acmNo))).FirstOrDefault();
            return search;
        }
		
		public void Add(actMain data) {
			_model.actMain.AddObject(data);
		}

		/// <summary>
		/// A null argument is ignored, so the result of getData can be passed straight in.
		/// </summary>
		public void Del(actMain data) {
			if (data != null)
				_model.actMain.DeleteObject(data);
		}
	}
}
