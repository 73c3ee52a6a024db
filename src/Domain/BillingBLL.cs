using System;
using System.Data;

namespace Cylaza.Mediware.CAS.Domain
{
    /// <summary>Lab and radiology requests (patprocdreqmst) and their cancelling.</summary>
    public class BillingBLL
    {
        /// <summary>Pending requests of that department; the condition, which starts with " and ", is appended as it is.</summary>
        public DataTable RetrieveAsDt(string condition, string tableType)
        {
            return DBHelper.GetTable("SELECT PRD_ORDERED_DATE, DOC_NAME, PR_SLNO, PT_NO FROM patprocdreqmst LEFT JOIN DOCTORMST USING (DO_CODE) WHERE DEPT_STATUS = @p0 AND PR_STATUS = 'P'" + condition + " ORDER BY PR_SLNO", tableType);
        }

        public string BL_PendRequisitionCancel(string slno, string uscode, string remarks)
        {
            return DBHelper.Execute("UPDATE patprocdreqmst SET PR_STATUS = 'C', PR_REMARKS = @p1 WHERE PR_SLNO = @p0 AND PR_STATUS = 'P'", Convert.ToInt32(slno), remarks).ToString();
        }

        public string BL_InsertRemarks(string slno, string uscode, string remarks, string ptno)
        {
            return DBHelper.Execute("INSERT INTO CANCELREMARKS (PR_SLNO, US_CODE, CR_REMARKS, PT_NO) VALUES (@p0, @p1, @p2, @p3)", Convert.ToInt32(slno), uscode, remarks, ptno).ToString();
        }
    }
}
