/*
 * Static page methods called from client script back a consolidated-bill screen, and each returns
 * a string dictionary. GetDetailedBill wraps GetBillDetails, which turns a bill's lines into an
 * HTML table string. GetLabOucode looks up a lab outlet and counter. For one patient, doctor list
 * and visit day, it then counts pending lab, pharmacy, surgery and reference records. GetPhOucode
 * returns pharmacy outlet settings. The methods share no state, since each one creates its own
 * business-layer objects.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Linq;
using System.Reflection;
using Cylaza.Mediware.CAS.Domain;
using System.Globalization;

#endregion

public partial class OP_ConsolidateBill : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region "Variable"

    
    OPBillBLL OPBillBLL;
    #endregion

    #region "WebServices"

    /// <summary>
    /// Reads the keys billslno, type and Vatenabled through the indexer, so a missing key throws
    /// KeyNotFoundException. The result holds one entry, "billdetl", whose value is the rendered
    /// HTML table.
    /// </summary>
    [System.Web.Services.WebMethod]
    public static Dictionary<string, string> GetDetailedBill(Dictionary<string, string> paramData)
    {

        Dictionary<string, string> objDesc = new Dictionary<string, string>();
        objDesc.Add("billdetl", GetBillDetails(paramData["billslno"], paramData["type"], paramData["Vatenabled"]));
        return objDesc;
        



    }
    [System.Web.Services.WebMethod]
    public static Dictionary<string, string> GetLabOucode(Dictionary<string, string> paramData)
    {
        // Expects the keys hocode, vstDate, ptNo and docode. If no outlet row matches hocode, it
        // returns an empty dictionary with no counts at all.
        OPBillBLL objOPBillBLL = new OPBillBLL();
        Dictionary<string, string> outletcode = new Dictionary<string, string>();
        GenFunction GenFun = new GenFunction();
        try
        {
            System.Data.DataTable dt = objOPBillBLL.GetLabOutlet(paramData["hocode"]);
            if (dt.Rows.Count > 0)
            {
                outletcode.Add("outletcode", dt.Rows[0]["opc_billoutlet"].ToString());
                outletcode.Add("countercode", dt.Rows[0]["OPC_BILLCOUNTER"].ToString());
                DateTime Date = default(DateTime);
                // ConvertToDate writes into Date by ref using a day/month/four-digit-year pattern.
                // All four queries below use whatever Date holds after this call, starting from
                // default(DateTime).
                bool isValid = GenFun.ConvertToDate(paramData["vstDate"], ref Date, "dd/MM/yyyy");


                // The lab counter comes from the outlet row just read, so the pending-lab count is
                // limited to that counter. The last two arguments are passed as empty strings.
                DataTable dbOrderDetails =
                    objOPBillBLL.GetPendingRequestDetails(paramData["ptNo"], Date, dt.Rows[0]["OPC_BILLCOUNTER"].ToString(),
                                                          paramData["docode"],"","");
                // Each count is the number of rows returned, and a null or empty table is reported
                // as "0".
                if (dbOrderDetails != null && dbOrderDetails.Rows.Count > 0)
                {
                    outletcode.Add("pendingOrderCount", Convert.ToString(dbOrderDetails.Rows.Count));
                }
                else
                {
                    outletcode.Add("pendingOrderCount", "0");
                }

                string sqlWhere = "";

                Cylaza.Mediware.CAS.Domain.PharmacyBLL objPharmacyBLL = new Cylaza.Mediware.CAS.Domain.PharmacyBLL();

                string deptStatus = "OP";

                // The rows are cleared before the variable is reused for the next query. The
                // null-conditional call skips this when the previous query returned null.
                dbOrderDetails?.Clear();

                // This builds an Oracle WHERE fragment. Doctor codes go through QuoteInList, and
                // the patient number has its single quotes doubled. The date is formatted with the
                // invariant culture so the slashes stay literal and match the TO_DATE mask. The
                // range runs from 00:00:00 to 23:59:59 of the visit day, so the whole day is
                // covered.
                sqlWhere = " PATDRGREQMST.DO_CODE in (" + QuoteInList(paramData["docode"]) + ") and PATDRGREQMST.PT_NO='" + (paramData["ptNo"] ?? "").Replace("'", "''") + "' and  PATDRGREQMST.DRD_DATE BETWEEN TO_DATE ('" + Date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + " 00:00:00',  'dd/MM/yyyy hh24:mi:ss')  And TO_DATE ('" + Date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + " 23:59:59',  'dd/MM/yyyy hh24:mi:ss')  ";

                dbOrderDetails = objPharmacyBLL.GetPendingRequest(sqlWhere, deptStatus);
                if (dbOrderDetails != null && dbOrderDetails.Rows.Count > 0)
                {
                    outletcode.Add("pendingPhOrderCount", Convert.ToString(dbOrderDetails.Rows.Count));
                }
                else
                {
                    outletcode.Add("pendingPhOrderCount", "0");
                }
                
                                dbOrderDetails?.Clear();
                // Pending surgery requests are counted for the same patient, visit date and doctor
                // codes.
                dbOrderDetails = objOPBillBLL.GetPendingSurgeryRequestDetails(paramData["ptNo"], Date , paramData["docode"]);
                if (dbOrderDetails != null && dbOrderDetails.Rows.Count > 0)
                {
                    outletcode.Add("pendingSurgeryOrderCount", Convert.ToString(dbOrderDetails.Rows.Count));
                }
                else
                {
                    outletcode.Add("pendingSurgeryOrderCount", "0");
                }

                dbOrderDetails?.Clear();
                Cylaza.Mediware.CAS.Domain.ReferenceBLL objOPReferenceBLL = new Cylaza.Mediware.CAS.Domain.ReferenceBLL();
                // The same Date is passed as both the start and the end, so only references for
                // that single day are checked.
                dbOrderDetails = objOPReferenceBLL.CheckReference(paramData["ptNo"], Date , Date);
                if (dbOrderDetails != null && dbOrderDetails.Rows.Count > 0)
                {
                    outletcode.Add("pendingVisitCount", Convert.ToString(dbOrderDetails.Rows.Count));
                }
                else
                {
                    outletcode.Add("pendingVisitCount", "0");
                }

            }
            
            return outletcode;
        }
        catch (Exception ex)
        {
            // Assigning through the indexer overwrites any counts already added instead of
            // throwing a duplicate-key exception. Outletcode and countercode are kept if they were
            // set before the failure.
            outletcode["pendingOrderCount"] = "0";
            outletcode["pendingPhOrderCount"] = "0";
            outletcode["pendingSurgeryOrderCount"] = "0";
            outletcode["pendingVisitCount"] = "0";
            // The log entry records the method name, the exception message and the raw request
            // URL.
            GenFun.AddToLogFile("Method : " + MethodBase.GetCurrentMethod().Name + " , Exception: " + ex.Message + " Exception Path : " + HttpContext.Current.Request.RawUrl, ex, "", "");
            return outletcode;
        }
        
    }


    /// <summary>
    /// There is no exception handling here, so a lookup failure reaches the caller. With no
    /// matching row for cncode, the dictionary comes back empty. Otherwise it holds phadd,
    /// outletcode, countercode and Medcode.
    /// </summary>
    [System.Web.Services.WebMethod]
    public static Dictionary<string, string> GetPhOucode(Dictionary<string, string> paramData)
    {
        Cylaza.Mediware.CAS.Domain.OPBillBLL objOPBillBLL = new Cylaza.Mediware.CAS.Domain.OPBillBLL();
        Dictionary<string, string> outletcode = new Dictionary<string, string>();
        System.Data.DataTable dt = objOPBillBLL.GetPharmacyOutlet(paramData["cncode"]);
        if (dt.Rows.Count > 0)
        {
            outletcode.Add("phadd", dt.Rows[0]["OPC_PHBILLADD"].ToString());
            outletcode.Add("outletcode", dt.Rows[0]["OPC_PHOUTLET"].ToString());
            outletcode.Add("countercode", dt.Rows[0]["OPC_PHCOUNTER"].ToString());
            outletcode.Add("Medcode", dt.Rows[0]["Opc_Medccode"].ToString());
        }
        return outletcode;
        

    }

    private static string GetBillDetails(string billslno, string type, string vatenabled)
    {
        Cylaza.Mediware.CAS.Domain.OPBillBLL objOPBillBLL = new Cylaza.Mediware.CAS.Domain.OPBillBLL();
        System.Text.StringBuilder Bill_Result = new System.Text.StringBuilder();
        // The comparison is exact and case-sensitive, so only "Y" adds the VAT column and the VAT
        // total cell.
        bool _Vat = vatenabled == "Y";
        decimal _VatTotal = 0;
        decimal _Total = 0;
        int _Slno = 0;
        DataTable dtLines = objOPBillBLL.GetBillLines(billslno, type);
        Bill_Result.AppendLine("<table id='tblBillDetails'  class='CommonTable TableDataHover' cellspacing='0' cellpadding='5' style='width:100%'>");
        Bill_Result.AppendLine("<thead>");
        Bill_Result.AppendLine(" <tr>");
        Bill_Result.AppendLine("  <th style='width:5%;text-align:left;' class='tblBillDetailsHead'>Sl#</th>");
        Bill_Result.AppendLine("  <th style='text-align:left;' class='tblBillDetailsHead'>Item</th>");
        Bill_Result.AppendLine("  <th style='width:10%;text-align:right;' class='tblBillDetailsHead'>Qty</th>");
        Bill_Result.AppendLine("  <th style='width:15%;text-align:right;' class='tblBillDetailsHead'>Rate</th>");
        if (_Vat)
        {
            Bill_Result.AppendLine("  <th style='width:15%;text-align:right;' class='tblBillDetailsHead'>VAT</th>");
        }
        Bill_Result.AppendLine("  <th style='width:15%;text-align:right;' class='tblBillDetailsHead'>Amount</th>");
        Bill_Result.AppendLine(" </tr>");
        Bill_Result.AppendLine("</thead>");
        Bill_Result.AppendLine("<tbody>");
        // Serial numbers start at 1 and follow the row order of the returned table.
        foreach (DataRow _dtItem in dtLines.Rows)
        {
            _Slno = _Slno + 1;
            Bill_Result.AppendLine(" <tr>");
            Bill_Result.AppendLine("  <td>" + _Slno + "</td>");
            Bill_Result.AppendLine("  <td>" + _dtItem["BD_ITEM"] + "</td>");
            Bill_Result.AppendLine("  <td style='text-align:right;'>" + _dtItem["BD_QTY"] + "</td>");
            // BD_RATE, BD_VAT and BD_AMOUNT must convert to decimal. A DBNull value makes
            // Convert.ToDecimal throw. The "0.00" format shows 12.5 as 12.50.
            Bill_Result.AppendLine("  <td style='text-align:right;'>" + Convert.ToDecimal(_dtItem["BD_RATE"]).ToString("0.00") + "</td>");
            if (_Vat)
            {
                _VatTotal = _VatTotal + Convert.ToDecimal(_dtItem["BD_VAT"]);
                Bill_Result.AppendLine("  <td style='text-align:right;'>" + Convert.ToDecimal(_dtItem["BD_VAT"]).ToString("0.00") + "</td>");
            }
            // Totals add the unrounded values, so two lines of 10.004 each display as 10.00 but
            // total 20.008, which shows as 20.01.
            _Total = _Total + Convert.ToDecimal(_dtItem["BD_AMOUNT"]);
            Bill_Result.AppendLine("  <td style='text-align:right;'>" + Convert.ToDecimal(_dtItem["BD_AMOUNT"]).ToString("0.00") + "</td>");
            Bill_Result.AppendLine(" </tr>");
        }
        Bill_Result.AppendLine(" <tr>");
        // The colspan of 4 covers Sl#, Item, Qty and Rate, so the totals line up under the VAT and
        // Amount columns.
        Bill_Result.AppendLine("  <td colspan='4' style='text-align:right;'><b>Total</b></td>");
        if (_Vat)
        {
            Bill_Result.AppendLine("  <td style='text-align:right;'><b>" + _VatTotal.ToString("0.00") + "</b></td>");
        }
        Bill_Result.AppendLine("  <td style='text-align:right;'><b>" + _Total.ToString("0.00") + "</b></td>");
        Bill_Result.AppendLine(" </tr>");
        Bill_Result.AppendLine("</tbody>");
        Bill_Result.AppendLine(" </table>");
        return Bill_Result.ToString();
    }

    /// <summary>
    /// Splits on commas and trims spaces and surrounding single quotes from each part. It doubles
    /// any inner quotes and wraps each part in quotes. For example, "A, 'B',O'K" becomes
    /// 'A','B','O''K', and null becomes a single empty literal ''.
    /// </summary>
    private static string QuoteInList(string values)
    {
        return string.Join(",", (values ?? "").Split(',')
            .Select(v => "'" + v.Trim().Trim('\'').Replace("'", "''") + "'")
            .ToArray());
    }

    #endregion
}
