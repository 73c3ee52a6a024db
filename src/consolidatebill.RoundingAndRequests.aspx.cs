/*
 * Server-side page methods for a consolidated outpatient bill, each taking and returning a string
 * dictionary. GetRound rounds the patient's payable amount using the rounding rule stored for the
 * hospital code held in session. GetPendingRequisition looks up the billing outlet and counter,
 * then builds HTML tables of pending lab/radiology, pharmacy, surgery and visit/admission requests
 * for one patient, a doctor-code list and one visit date. QuoteCodeList turns that doctor-code
 * list into a quoted SQL IN list. The three Cancel methods take a request serial number from those
 * tables' buttons and report success as "1" or "0", logging any exception and returning the
 * failure value instead of throwing.
 */
using System.Data;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
public partial class OP_ConsolidateBill : System.Web.UI.Page
{
    /// <summary>
    /// Normalises a comma-separated code list into quoted SQL literals. Each part is trimmed, one
    /// pair of surrounding single quotes is removed, inner quotes are doubled, and the result is
    /// re-wrapped. For example, "D1, 'D2',O'K" becomes "'D1','D2','O''K'". A null or empty input
    /// yields "''" because splitting an empty string gives one empty part; empty parts between
    /// commas also become ''.
    /// </summary>
    private static string QuoteCodeList(string codes)
    {
        List<string> items = new List<string>();
        foreach (string part in (codes ?? "").Split(','))
        {
            string item = part.Trim();
            // The length check stops a lone "'" from matching both tests and then calling
            // Substring with a negative length, which would throw.
            if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
            {
                item = item.Substring(1, item.Length - 2);
            }
            // Doubling quotes keeps a code that contains an apostrophe inside its literal rather
            // than ending it early.
            items.Add("'" + item.Replace("'", "''") + "'");
        }
        return string.Join(",", items.ToArray());
    }
    /// <summary>
    /// Rounds the amount in paramData["ChPtpay"] when it is positive and returns Round=Y with the
    /// amount. A zero or negative amount returns only Round=N. A missing key, non-numeric text or a
    /// missing session value throws, and the catch turns that into Round=N.
    /// </summary>
    [System.Web.Services.WebMethod]
    public static Dictionary<string, string> GetRound(Dictionary<string, string> paramData)
    {
        GenFunction objGen = new GenFunction();
        Dictionary<string, string> ClaimList = new Dictionary<string, string>();
        try
        {
            string _Pay = "0.00";
            Cylaza.Mediware.CAS.Domain.OPBillBLL objOPBll = new Cylaza.Mediware.CAS.Domain.OPBillBLL();
            System.Data.DataTable RoundingDt;
            if (Convert.ToDouble(paramData["ChPtpay"]) > 0)
            {
                _Pay = paramData["ChPtpay"];
                // The rounding rule comes from the session's Hocode, not from paramData, so the
                // call fails into the catch when that session value is absent.
                RoundingDt = objOPBll.GetOpRoundingDetails(HttpContext.Current.Session["Hocode"].ToString());
                // When no rounding row exists, the amount passes through unchanged but Round is
                // still reported as Y.
                if (RoundingDt.Rows.Count > 0)
                {
                    string _type = RoundingDt.Rows[0]["OPC_RNDTYPE"].ToString();
                    // OPN_ROUND is read as hundredths of a currency unit (it is scaled by 0.01
                    // below). A stored 0 is replaced by 100, so the step becomes 1.00.
                    decimal _round = Convert.ToDecimal(RoundingDt.Rows[0]["OPN_ROUND"].ToString());
                    if (_round == 0)
                    {
                        _round = 100;
                    }
                    decimal _remainder = 0;
                    _Pay = Math.Ceiling(Convert.ToDecimal(Convert.ToDouble(_Pay)) * 100) / 100 + "";
                    // For example, OPN_ROUND 50 gives a step of 0.50, and OPN_ROUND 100 gives
                    // 1.00.
                    _round = _round * 0.01m;
                    // Guards the modulo below against a zero step and returns the ceiled amount as
                    // is.
                    if (Convert.ToDouble(_Pay) == 0 || _round == 0)
                    {
                        ClaimList.Add("Round", "Y");
                        ClaimList.Add("ChPtPay", _Pay);
                        return ClaimList;
                    }

                    // The remainder is computed in double and rounded to two places to absorb
                    // binary fractions. For example, 123.46 % 0.50 gives 0.46.
                    _remainder = Math.Round(Convert.ToDecimal(Convert.ToDouble(_Pay) % Convert.ToDouble(_round)), 2);
                    switch (_type)
                    {
                        // N rounds to the nearest step, and a remainder of exactly half a step
                        // rounds up. With 123.46 and step 0.50, 0.46 is at least 0.25, so 0.04 is
                        // added to give 123.50. With 123.10, 0.10 is below 0.25, so the result is
                        // 123.00.
                        case "N":

                            if (_remainder < _round / 2)
                            {
                                _Pay = (Convert.ToDouble(_Pay) - Convert.ToDouble(_remainder)) + "";
                            }
                            else
                            {
                                _Pay = (Convert.ToDouble(_Pay) + Convert.ToDouble(_round - _remainder)) + "";
                            }
                            break;
                        // F always rounds up to the next step unless the amount is already a
                        // multiple: 123.46 with step 0.50 becomes 123.50.
                        case "F":

                            if (_remainder != 0)
                            {
                                _Pay = (Convert.ToDouble(_Pay) + Convert.ToDouble(_round - _remainder)) + "";
                            }
                            break;
                        // B rounds down by dropping the remainder: 123.46 with step 0.50 becomes
                        // 123.00. If the rounded remainder equals the whole step, the amount is
                        // left unchanged. Any other type code leaves the ceiled amount from above.
                        case "B":

                            if (_remainder != _round)
                            {
                                _Pay = (Convert.ToDouble(_Pay) - Convert.ToDouble(_remainder)) + "";
                            }
                            break;
                    }
                }
                ClaimList.Add("Round", "Y");
                ClaimList.Add("ChPtpay", _Pay);
            }
            else
            {
                ClaimList.Add("Round", "N");
            }
            return ClaimList;
        }
        catch (Exception Ex)
        {
            ClaimList.Add("Round", "N");
            objGen.AddToLogFile("Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " , Exception: " + Ex.Message + " Exception Path : " + HttpContext.Current.Request.RawUrl, Ex, "", "");
            return ClaimList;
        }
    }
    /// <summary>
    /// Reads hocode, ptNo, docode and vstDate from paramData. If the hospital has no lab outlet
    /// row, it returns an empty dictionary with neither outlet keys nor pendingdata. Otherwise
    /// pendingdata holds the concatenated HTML of every non-empty section, or "" when nothing is
    /// pending.
    /// </summary>
    [System.Web.Services.WebMethod]
    public static Dictionary<string, string> GetPendingRequisition(Dictionary<string, string> paramData)
    {
        Cylaza.Mediware.CAS.Domain.OPBillBLL objOPBLL = new Cylaza.Mediware.CAS.Domain.OPBillBLL();
        Dictionary<string, string> dtPanels = new Dictionary<string, string>();
        GenFunction objGen = new GenFunction();
        System.Text.StringBuilder Panel_Result = new System.Text.StringBuilder();
        Cylaza.Mediware.CAS.Domain.BillingBLL objBillBLL = new Cylaza.Mediware.CAS.Domain.BillingBLL();
        Cylaza.Mediware.CAS.Domain.PharmacyBLL objPharBLL = new Cylaza.Mediware.CAS.Domain.PharmacyBLL();
        string _StrCondition = "";
        string _TableType = "";
        DateTime _VisitDate = default(DateTime);
        int _Slno = 0;
        System.Data.DataTable dtDetails;
        bool _Date; 
        try
        {
            dtDetails = objOPBLL.GetLabOutlet(paramData["hocode"]);
            if (dtDetails.Rows.Count > 0)
            {
                dtPanels.Add("outletcode", dtDetails.Rows[0]["opc_billoutlet"].ToString());//outletcode
                dtPanels.Add("countercode", dtDetails.Rows[0]["OPC_BILLCOUNTER"].ToString());//countercode
                // _VisitDate starts as default(DateTime) and is filled by reference. The returned
                // flag is stored but does not stop the queries that follow.
                _Date = objGen.ConvertToDate(paramData["vstDate"], ref _VisitDate, "dd/MM/yyyy");
                // The patient number is placed inside a quoted SQL literal, so its single quotes
                // are doubled here.
                string _PtNo = (paramData["ptNo"] ?? "").Replace("'", "''");
                string _DoCodes = QuoteCodeList(paramData["docode"]);
                // The lab/radiology condition begins with " and " and limits PRD_DATE to the whole
                // visit day, from 00:00:00 to 23:59:59. The date is formatted with the invariant
                // culture so it matches the dd/MM/yyyy mask given to TO_DATE.
                _StrCondition = _StrCondition + " and patprocdreqmst.DO_CODE in (" + _DoCodes + ") and patprocdreqmst.PT_NO='" + _PtNo + "' and  PRD_DATE BETWEEN TO_DATE ('" + _VisitDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 00:00:00',  'dd/MM/yyyy hh24:mi:ss')  And TO_DATE ('" + _VisitDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 23:59:59',  'dd/MM/yyyy hh24:mi:ss')  "; 
                // The same table type "OP" is also passed to the pharmacy lookup further down.
                _TableType = "OP";
                dtDetails = objBillBLL.RetrieveAsDt(_StrCondition, _TableType);
                if (dtDetails != null)
                {
                    if (dtDetails.Rows.Count > 0)
                    {
                        // A section heading and table are written only when the query returned
                        // rows, so an empty category leaves no markup. The data-code and data-ptno
                        // attributes carry the request serial and patient number that client-side
                        // buttons read for cancel and bill actions.
                        Panel_Result.AppendLine("<div class='SubText'>Lab and Radiology</div>");
                        Panel_Result.AppendLine("<table id='tblPendRequest'  class='CommonTable TableDataHover' cellspacing='0' cellpadding='5' style='width:100%'>");
                        Panel_Result.AppendLine("<thead>");
                        Panel_Result.AppendLine(" <tr>");
                        Panel_Result.AppendLine("  <th style='width:5%;text-align:left;' class='tblPendRequestHead'>Sl#</th>");
                        Panel_Result.AppendLine("  <th style='width:20%;text-align:left;' class='tblPendRequestHead'>Ordered Date</th>");
                        Panel_Result.AppendLine("  <th style='width:65%;text-align:left;' class='tblPendRequestHead'>Doctor</th>");
                        Panel_Result.AppendLine("  <th style='width:5%;text-align:left;' class='tblPendRequestHead'></th>");
                        Panel_Result.AppendLine("  <th style='width:5%;text-align:left;' class='tblPendRequestHead'></th>");
                        Panel_Result.AppendLine(" </tr>");
                        Panel_Result.AppendLine("</thead>");
                        Panel_Result.AppendLine("<tbody>");
                        foreach (DataRow _dtItem in dtDetails.Rows)
                        {
                            // The first section relies on _Slno's initial 0. Later sections reset
                            // it so that each table numbers its rows from 1.
                            _Slno = _Slno + 1;
                            Panel_Result.AppendLine(" <tr>");
                            Panel_Result.AppendLine("  <td>" + _Slno + "</td>");
                            // Row values are concatenated into the HTML as they are, without
                            // encoding.
                            Panel_Result.AppendLine("  <td>" + _dtItem["PRD_ORDERED_DATE"] + "</td>");
                            Panel_Result.AppendLine("  <td>" + _dtItem["DOC_NAME"] + "</td>");
                            Panel_Result.AppendLine("  <td><img src='../img/clear.png' class='btnDeleteLabBill NewButton' data-code='" + _dtItem["PR_SLNO"] + "' data-ptno='" + _dtItem["PT_NO"] + "' title='Cancel request'  /> </td>");
                            Panel_Result.AppendLine("  <td><img src='../img/AddMaster.png' title='Bill Request' class='btnLabBill NewButton' data-code='" + _dtItem["PR_SLNO"] + "'   /></td>");
                            Panel_Result.AppendLine(" </tr>");
                        }
                        Panel_Result.AppendLine("</tbody>");
                        Panel_Result.AppendLine(" </table>");
                    }
                }
                // The previous table's rows are cleared before the variable is pointed at the next
                // result. The null-conditional skips this when a lookup returned null.
                dtDetails?.Clear();
                // Unlike the lab condition, this pharmacy condition has no leading "and", and it
                // filters on DRD_DATE over the same whole-day window.
                _StrCondition = " PATDRGREQMST.DO_CODE in (" + _DoCodes + ") and PATDRGREQMST.PT_NO='" + _PtNo + "' and  PATDRGREQMST.DRD_DATE BETWEEN TO_DATE ('" + _VisitDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 00:00:00',  'dd/MM/yyyy hh24:mi:ss')  And TO_DATE ('" + _VisitDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 23:59:59',  'dd/MM/yyyy hh24:mi:ss')  ";
                dtDetails = objPharBLL.GetPendingRequest(_StrCondition, _TableType);
                if (dtDetails != null)
                {
                    if (dtDetails.Rows.Count > 0)
                    {
                        Panel_Result.AppendLine("<div class='SubText'>Pharmacy</div>");
                        Panel_Result.AppendLine("<table id='tblPendRequest'  class='CommonTable TableDataHover' cellspacing='0' cellpadding='5' style='width:100%'>");
                        Panel_Result.AppendLine("<thead>");
                        Panel_Result.AppendLine(" <tr>");
                        Panel_Result.AppendLine("  <th style='width:5%;text-align:left;' class='tblPendRequestHead'>Sl#</th>");
                        Panel_Result.AppendLine("  <th style='width:20%;text-align:left;' class='tblPendRequestHead'>Ordered Date</th>");
                        Panel_Result.AppendLine("  <th style='width:65%;text-align:left;' class='tblPendRequestHead'>Doctor</th>");
                        Panel_Result.AppendLine("  <th style='width:5%;text-align:left;' class='tblPendRequestHead'></th>");
                        Panel_Result.AppendLine("  <th style='width:5%;text-align:left;' class='tblPendRequestHead'></th>");
                        Panel_Result.AppendLine(" </tr>");
                        Panel_Result.AppendLine("</thead>");
                        Panel_Result.AppendLine("<tbody>");
                        _Slno = 0;
                        foreach (DataRow _dtItem in dtDetails.Rows)
                        {
                            _Slno = _Slno + 1;
                            Panel_Result.AppendLine(" <tr>");
                            Panel_Result.AppendLine("  <td>" + _Slno + "</td>");
                            Panel_Result.AppendLine("  <td>" + _dtItem["DRD_DATE"] + "</td>");
                            Panel_Result.AppendLine("  <td>" + _dtItem["DOC_NAME"] + "</td>");
                            Panel_Result.AppendLine("  <td><img src='../img/clear.png' class='btnDeletePharmacy NewButton' data-code='" + _dtItem["DR_SLNO"] + "' data-ptno='" + _dtItem["PT_NO"] + "' title='Cancel request' /> </td>");
                            Panel_Result.AppendLine("  <td><img src='../img/AddMaster.png' title='Bill Request' class='btnPharmacyBill NewButton' data-code='" + _dtItem["DR_SLNO"] + "'   /></td>");
                            Panel_Result.AppendLine(" </tr>");
                        }
                        Panel_Result.AppendLine("</tbody>");
                        Panel_Result.AppendLine(" </table>");
                    }
                }
                dtDetails?.Clear();
                // The surgery lookup receives the raw ptNo and docode strings plus the parsed
                // date, not the escaped values built above.
                dtDetails = objOPBLL.GetPendingSurgeryRequestDetails(paramData["ptNo"], _VisitDate, paramData["docode"]);
                if (dtDetails != null)
                {
                    if (dtDetails.Rows.Count > 0)
                    {
                        Panel_Result.AppendLine("<div class='SubText'>Surgery</div>");
                        Panel_Result.AppendLine("<table id='tblPendSurRequest'  class='CommonTable TableDataHover' cellspacing='0' cellpadding='5' style='width:100%'>");
                        Panel_Result.AppendLine("<thead>");
                        Panel_Result.AppendLine(" <tr>");
                        Panel_Result.AppendLine("  <th style='width:5%;text-align:left;' class='tblPendSurRequestHead'>Sl#</th>");
                        Panel_Result.AppendLine("  <th style='width:20%;text-align:left;' class='tblPendSurRequestHead'>Ordered Date</th>");
                        Panel_Result.AppendLine("  <th style='width:65%;text-align:left;' class='tblPendSurRequestHead'>Doctor</th>");
                        Panel_Result.AppendLine("  <th style='width:5%;text-align:left;' class='tblPendSurRequestHead'></th>");
                        Panel_Result.AppendLine("  <th style='width:5%;text-align:left;' class='tblPendSurRequestHead'></th>");
                        Panel_Result.AppendLine(" </tr>");
                        Panel_Result.AppendLine("</thead>");
                        Panel_Result.AppendLine("<tbody>");
                        _Slno = 0;
                        foreach (DataRow _dtItem in dtDetails.Rows)
                        {
                            _Slno = _Slno + 1;
                            Panel_Result.AppendLine(" <tr>");
                            Panel_Result.AppendLine("  <td>" + _Slno + "</td>");
                            Panel_Result.AppendLine("  <td>" + _dtItem["RQ_DATE"] + "</td>");
                            Panel_Result.AppendLine("  <td>" + _dtItem["DOC_NAME"] + "</td>");
                            // The cancel button for a surgery row also carries SR_CODE and
                            // TH_CODE, split across several appended lines that together form one
                            // img tag.
                            Panel_Result.AppendLine("  <td><img src='../img/clear.png' class='btnDeleteSurgery NewButton' data-code='" + _dtItem["SR_SLNO"] + "' data-ptno='" + _dtItem["PT_NO"] + "' ");
                            Panel_Result.AppendLine("  data-srcode='" + _dtItem["SR_CODE"] + "' data-thcode='" + _dtItem["TH_CODE"] + "' ");
                            Panel_Result.AppendLine("  title='Cancel request' /> </td>");
                            // The surgery entry button is rendered hidden with display:none, so
                            // only the cancel action is visible for these rows.
                            Panel_Result.AppendLine("  <td><img src='../img/AddMaster.png'  style='display:none;' title='Surgery Entry' class='btnSurgeryBill NewButton' data-code='" + _dtItem["SR_SLNO"] + "' data-srcode='" + _dtItem["SR_CODE"] + "' data-thcode='" + _dtItem["TH_CODE"] + "'  /></td>");
                            Panel_Result.AppendLine(" </tr>");
                        }
                        Panel_Result.AppendLine("</tbody>");
                        Panel_Result.AppendLine(" </table>");
                    }
                }
                dtDetails?.Clear();
                Cylaza.Mediware.CAS.Domain.ReferenceBLL objRefBll = new Cylaza.Mediware.CAS.Domain.ReferenceBLL();
                // The same date is passed as both bounds, so only references for the visit day are
                // checked.
                dtDetails = objRefBll.CheckReference(paramData["ptNo"], _VisitDate, _VisitDate);
                if (dtDetails != null)
                {
                    if (dtDetails.Rows.Count > 0)
                    {
                        Panel_Result.AppendLine("<div class='SubText'>Visit/Admission Request</div>");
                        Panel_Result.AppendLine("<table id='tblPendVisitRequest'  class='CommonTable TableDataHover' cellspacing='0' cellpadding='5' style='width:100%'>");
                        Panel_Result.AppendLine("<thead>");
                        Panel_Result.AppendLine(" <tr>");
                        Panel_Result.AppendLine("  <th style='width:5%;text-align:left;' class='tblPendSurRequestHead'>Sl#</th>");
                        Panel_Result.AppendLine("  <th style='width:20%;text-align:left;' class='tblPendSurRequestHead'>Requested By</th>");
                        Panel_Result.AppendLine("  <th style='width:30%;text-align:left;' class='tblPendSurRequestHead'>Requested To</th>");
                        Panel_Result.AppendLine("  <th style='width:25%;text-align:left;' class='tblPendSurRequestHead'>Requested Type</th>");
                        Panel_Result.AppendLine("  <th style='width:5%;text-align:left;' class='tblPendSurRequestHead'></th>");
                        Panel_Result.AppendLine("  <th style='width:5%;text-align:left;' class='tblPendSurRequestHead'></th>");
                        Panel_Result.AppendLine(" </tr>");
                        Panel_Result.AppendLine("</thead>");
                        Panel_Result.AppendLine("<tbody>");
                        _Slno = 0;
                        foreach (DataRow _dtItem in dtDetails.Rows)
                        {
                            _Slno = _Slno + 1;
                            Panel_Result.AppendLine(" <tr>");
                            Panel_Result.AppendLine("  <td>" + _Slno + "</td>");
                            Panel_Result.AppendLine("  <td>" + _dtItem["ByDr"] + "</td>");
                            Panel_Result.AppendLine("  <td>" + _dtItem["ToDr"] + "</td>");
                            Panel_Result.AppendLine("  <td>" + _dtItem["ReqType"] + "</td>");
                            // Visit rows take data-ptno from the request parameters rather than
                            // from a result column, unlike the other sections.
                            Panel_Result.AppendLine("  <td><img src='../img/clear.png' class='btnDeleteVisitReq NewButton' data-code='" + _dtItem["VRQ_SLNO"] + "' data-ptno='" + paramData["ptNo"] + "' ");
                            Panel_Result.AppendLine("  title='Cancel request' /> </td>");
                            Panel_Result.AppendLine("  <td><img src='../img/AddMaster.png'  style='display:none;' title='Surgery Entry' class='btnVisitReq NewButton' data-code='" + _dtItem["VRQ_SLNO"] + "' data-ptno='" + paramData["ptNo"] + "'   /></td>");
                            Panel_Result.AppendLine(" </tr>");
                        }
                        Panel_Result.AppendLine("</tbody>");
                        Panel_Result.AppendLine(" </table>");
                    }
                }

                // This key is added only on the path where the outlet row exists.
                dtPanels.Add("pendingdata", Panel_Result.ToString());
            }
            return dtPanels;
        }
        catch (Exception Ex)
        {
            // On an exception, outletcode and countercode may already be in the dictionary,
            // because they are added before the date and queries run.
            dtPanels.Add("pendingdata", "");
            objGen.AddToLogFile("Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " , Exception: " + Ex.Message + " Exception Path : " + HttpContext.Current.Request.RawUrl, Ex, "", "");
            return dtPanels;
        }
    }
    /// <summary>
    /// Cancels a pending requisition by paramData["slno"] and then records the remarks. The remarks
    /// insert runs only when the cancel call returns a value that parses to 1. success is "1" only
    /// when that second call also returns 1. For example, a cancel result of "0" skips the insert
    /// and reports "0".
    /// </summary>
    [System.Web.Services.WebMethod]
    public static Dictionary<string, string> CancelProcedure(Dictionary<string, string> paramData)
    {
        GenFunction objGen = new GenFunction();
        Dictionary<string, string> ClaimList = new Dictionary<string, string>();
        try
        {
            Cylaza.Mediware.CAS.Domain.BillingBLL objBillBLL = new Cylaza.Mediware.CAS.Domain.BillingBLL();
            // Single quotes are removed from the remarks, not doubled, before they are passed on.
            // A missing remarks key throws here and ends in the catch with success "0".
            string intCount = objBillBLL.BL_PendRequisitionCancel(paramData["slno"], "", paramData["remarks"].Replace("'", ""));
            if (Convert.ToDouble(intCount) == 1)
            {
                intCount = objBillBLL.BL_InsertRemarks(paramData["slno"], paramData["uscode"], paramData["remarks"].Replace("'", ""), paramData["ptno"]);
            }
            if (Convert.ToDouble(intCount) == 1)
            {
                ClaimList.Add("success", "1");
            }
            else
            {
                ClaimList.Add("success", "0");
            }
            return ClaimList;
        }
        catch (Exception Ex)
        {
            ClaimList.Add("success", "0");
            objGen.AddToLogFile("Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " , Exception: " + Ex.Message + " Exception Path : " + HttpContext.Current.Request.RawUrl, Ex, "", "");
            return ClaimList;
        }
    }
    /// <summary>
    /// Deletes a surgery request using only the serial number. The srcode and thcode attributes
    /// rendered on the cancel button are not read here. A false result and an exception both
    /// produce success "0".
    /// </summary>
    [System.Web.Services.WebMethod]
    public static Dictionary<string, string> CancelSurgeryRequest(Dictionary<string, string> paramData)
    {
        GenFunction objGen = new GenFunction();
        Dictionary<string, string> ClaimList = new Dictionary<string, string>();
        try
        {
            Cylaza.Mediware.CAS.Domain.TheaterBLL objTheaterBll = new Cylaza.Mediware.CAS.Domain.TheaterBLL();
            bool _Result = objTheaterBll.DeleteSurgeryRequest(paramData["slno"]);
            if (_Result == true)
            {
                ClaimList.Add("success", "1");
            }
            else
            {
                ClaimList.Add("success", "0");
            }
            return ClaimList;
        }
        catch (Exception Ex)
        {
            ClaimList.Add("success", "0");
            objGen.AddToLogFile("Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " , Exception: " + Ex.Message + " Exception Path : " + HttpContext.Current.Request.RawUrl, Ex, "", "");
            return ClaimList;
        }
    }
    /// <summary>
    /// Cancels a visit/admission request by its VRQ serial through the reference business layer,
    /// mapping true to success "1" and false or any exception to "0".
    /// </summary>
    [System.Web.Services.WebMethod]
    public static Dictionary<string, string> CancelVisitRequest(Dictionary<string, string> paramData)
    {
        GenFunction objGen = new GenFunction();
        Dictionary<string, string> ClaimList = new Dictionary<string, string>();
        try
        {
            Cylaza.Mediware.CAS.Domain.ReferenceBLL objRefBll = new Cylaza.Mediware.CAS.Domain.ReferenceBLL();
            bool _Result = objRefBll.CancelVisit(paramData["slno"]);
            if (_Result == true)
            {
                ClaimList.Add("success", "1");
            }
            else
            {
                ClaimList.Add("success", "0");
            }
            return ClaimList;
        }
        catch (Exception Ex)
        {
            ClaimList.Add("success", "0");
            objGen.AddToLogFile("Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " , Exception: " + Ex.Message + " Exception Path : " + HttpContext.Current.Request.RawUrl, Ex, "", "");
            return ClaimList;
        }
    }
}
