/*
 * Lists a patient's pending visit and admission requests over a date range. It also cancels one
 * request by serial, setting it to C only while it is still P.
 */
using System;
using System.Data;

namespace Cylaza.Mediware.CAS.Domain
{
    /// <summary>Visit and admission requests (VISITREQMST).</summary>
    public class ReferenceBLL
    {
        public DataTable CheckReference(string ptNo, DateTime fromDate, DateTime toDate)
        {
            // BETWEEN includes both end dates. Unlike the lab query, this one does not filter by
            // doctor, and VRQ_TYPE A is shown as Admission.
            return DBHelper.GetTable("SELECT B.DOC_NAME AS ByDr, T.DOC_NAME AS ToDr, CASE VRQ_TYPE WHEN 'A' THEN 'Admission' ELSE 'Visit' END AS ReqType, VRQ_SLNO FROM VISITREQMST " +
                "LEFT JOIN DOCTORMST B ON B.DO_CODE = BY_DO_CODE LEFT JOIN DOCTORMST T ON T.DO_CODE = TO_DO_CODE WHERE PT_NO = @p0 AND VRQ_DATE BETWEEN @p1 AND @p2 AND VRQ_STATUS = 'P' ORDER BY VRQ_SLNO",
                ptNo, fromDate, toDate);
        }

        public bool CancelVisit(string slno)
        {
            return DBHelper.Execute("UPDATE VISITREQMST SET VRQ_STATUS = 'C' WHERE VRQ_SLNO = @p0 AND VRQ_STATUS = 'P'", Convert.ToInt32(slno)) == 1;
        }
    }
}
