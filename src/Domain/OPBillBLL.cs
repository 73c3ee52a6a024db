/*
 * Reads outpatient settings from OPSETTING, by hospital code or by CN code, along with a patient's
 * pending requests and a bill's lines. Each one is a single parameterised query through
 * DBHelper.GetTable. Doctor lists arrive as the page's comma text and go into the query as one
 * array through DBHelper.CodeList.
 */
using System;
using System.Data;

namespace Cylaza.Mediware.CAS.Domain
{
    /// <summary>The outpatient bill's settings, pending requests and bill lines.</summary>
    public class OPBillBLL
    {
        public DataTable GetLabOutlet(string hocode)
        {
            return DBHelper.GetTable("SELECT OPC_BILLOUTLET, OPC_BILLCOUNTER FROM OPSETTING WHERE HO_CODE = @p0", hocode);
        }

        public DataTable GetPharmacyOutlet(string cncode)
        {
            return DBHelper.GetTable("SELECT OPC_PHBILLADD, OPC_PHOUTLET, OPC_PHCOUNTER, OPC_MEDCCODE FROM OPSETTING WHERE CN_CODE = @p0", cncode);
        }

        public DataTable GetOpRoundingDetails(string hocode)
        {
            return DBHelper.GetTable("SELECT OPC_RNDTYPE, OPN_ROUND FROM OPSETTING WHERE HO_CODE = @p0", hocode);
        }

        /// <summary>The patient's pending outpatient lab and radiology requests of that date from those doctors.</summary>
        public DataTable GetPendingRequestDetails(string ptNo, DateTime date, string counterCode, string doCodes, string itemCode, string itemType)
        {
            // Only requests of department OP with status P on exactly that date count, and DO_CODE
            // must be one of the listed codes. So "'A1', 'X'" matches A1's requests.
            return DBHelper.GetTable("SELECT PR_SLNO FROM patprocdreqmst WHERE PT_NO = @p0 AND PRD_DATE = @p1 AND DO_CODE = ANY(@p2) AND DEPT_STATUS = 'OP' AND PR_STATUS = 'P'",
                ptNo, date, DBHelper.CodeList(doCodes));
        }

        public DataTable GetPendingSurgeryRequestDetails(string ptNo, DateTime date, string doCodes)
        {
            // The LEFT JOIN keeps a request whose doctor has no DOCTORMST row, with DOC_NAME null.
            // Rows come back in serial order.
            return DBHelper.GetTable("SELECT RQ_DATE, DOC_NAME, SR_SLNO, PT_NO, SR_CODE, TH_CODE FROM SURGERYREQMST LEFT JOIN DOCTORMST USING (DO_CODE) WHERE PT_NO = @p0 AND RQ_DATE = @p1 AND DO_CODE = ANY(@p2) AND SR_STATUS = 'P' ORDER BY SR_SLNO",
                ptNo, date, DBHelper.CodeList(doCodes));
        }

        public DataTable GetBillLines(string billSlno, string billType)
        {
            // Convert.ToInt32 throws on a serial that is not a whole number before any query runs.
            // Both the serial and the bill type must match, so a PH line on the same serial is
            // left out.
            return DBHelper.GetTable("SELECT BD_ITEM, BD_QTY, BD_RATE, BD_VAT, BD_AMOUNT FROM OPBILLDTL WHERE BL_SLNO = @p0 AND BL_TYPE = @p1 ORDER BY BD_SLNO",
                Convert.ToInt32(billSlno), billType);
        }
    }
}
