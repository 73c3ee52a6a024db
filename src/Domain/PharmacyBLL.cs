using System.Data;

namespace Cylaza.Mediware.CAS.Domain
{
    /// <summary>Drug requests (PATDRGREQMST).</summary>
    public class PharmacyBLL
    {
        /// <summary>Pending requests of that department; sqlWhere is appended as it is.</summary>
        public DataTable GetPendingRequest(string sqlWhere, string deptStatus)
        {
            return DBHelper.GetTable("SELECT DRD_DATE, DOC_NAME, DR_SLNO, PT_NO FROM PATDRGREQMST LEFT JOIN DOCTORMST USING (DO_CODE) WHERE DEPT_STATUS = @p0 AND DR_STATUS = 'P' AND " + sqlWhere + " ORDER BY DR_SLNO", deptStatus);
        }
    }
}
