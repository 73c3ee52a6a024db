/*
 * Calls the page methods over HTTP as JSON posts to consolidatebill.aspx/<method> and reads the
 * "d" value of each answer as a string dictionary. It seeds and checks rows directly in
 * PostgreSQL, using the same positional @p binding as DBHelper. Each instance has a random
 * eight-hex Id, so the settings, doctors and patient it inserts do not mix with other tests' rows
 * in the shared database. Methods that read the session need SignIn first, which works because
 * each instance keeps its own cookies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using Npgsql;
using Xunit;

// The page methods, called as the page's script calls them, on the site that scripts/start.sh serves.
// Each test has a hospital of its own (HO_CODE and CN_CODE Id, doctors A<Id> and B<Id>, patient P<Id>).
public class ConsolidateBillTests
{
    /// <summary>
    /// The visit date in ISO form for the inserts. Visit sends it to the page as 13/12/2026, day
    /// first.
    /// </summary>
    const string Day = "2026-12-13";
    /// <summary>
    /// xUnit creates a new instance for every test, so every test gets its own Id.
    /// </summary>
    readonly string Id = Guid.NewGuid().ToString("N").Substring(0, 8);
    readonly HttpClient Client = NewClient();

    public ConsolidateBillTests()
    {
        // Columns go in table order: HO_CODE and CN_CODE are both Id, then LO and LC, PA, PO, PC
        // and MC, then rounding type N and round 100. These are the values the outlet, pharmacy
        // and rounding tests expect. The || operator makes the doctor codes A<Id> and B<Id>.
        Db("INSERT INTO OPSETTING VALUES (@p0, @p0, 'LO', 'LC', 'PA', 'PO', 'PC', 'MC', 'N', 100);" +
           "INSERT INTO DOCTORMST VALUES ('A' || @p0, 'Dr A'), ('B' || @p0, 'Dr B')", Id);
    }

    static HttpClient NewClient()
    {
        // The cookie container keeps the session cookie, so the hospital stored by SignIn stays in
        // effect for later calls on the same client.
        return new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri("http://127.0.0.1:8080/") };
    }

    static object Db(string sql, params object[] values)
    {
        using var con = new NpgsqlConnection("Host=127.0.0.1;Database=consolidatebill;Username=consolidatebill;Password=consolidatebill");
        con.Open();
        using var cmd = new NpgsqlCommand(sql, con);
        for (int i = 0; i < values.Length; i++)
        {
            cmd.Parameters.AddWithValue("p" + i, values[i]);
        }
        // Returns the first column of the first row, which the SELECTs use. Inserts and updates
        // leave the result unused.
        return cmd.ExecuteScalar();
    }

    Dictionary<string, string> Call(string method, object paramData, HttpClient client = null)
    {
        // The argument is wrapped as paramData, the name the page method reads. .Result blocks
        // until the answer arrives.
        HttpResponseMessage response = (client ?? Client).PostAsync("consolidatebill.aspx/" + method,
            new StringContent(JsonSerializer.Serialize(new { paramData }), Encoding.UTF8, "application/json")).Result;
        // A server error fails the test here rather than at parsing.
        response.EnsureSuccessStatusCode();
        // Every value is read as a string, so counts are compared as text such as "1".
        return JsonDocument.Parse(response.Content.ReadAsStringAsync().Result).RootElement.GetProperty("d").Deserialize<Dictionary<string, string>>();
    }

    // The sign-in stand-in puts the hospital into the session.
    void SignIn()
    {
        // signin.axd stores the hocode query value in Session["Hocode"], which makes this client's
        // hospital Id.
        Client.GetAsync("signin.axd?hocode=" + Id).Result.EnsureSuccessStatusCode();
    }

    object Visit(string docode, string vstDate = "13/12/2026")
    {
        // vstDate is dd/MM/yyyy text and docode is the page's comma list, so a quoted list such as
        // "'A1', 'X'" can be passed as it is.
        return new { hocode = Id, vstDate, ptNo = "P" + Id, docode };
    }

    // One lab, drug, surgery and visit request each.
    void AddRequests(string ptNo, string doCode, string date, string status)
    {
        // Four inserts run in one batch. The ::date cast turns yyyy-MM-dd text into a date. The
        // visit request is from and to the same doctor, with type A.
        Db("INSERT INTO patprocdreqmst (PT_NO, DO_CODE, PRD_DATE, PR_STATUS) VALUES (@p0, @p1, @p2::date, @p3);" +
           "INSERT INTO PATDRGREQMST (PT_NO, DO_CODE, DRD_DATE, DR_STATUS) VALUES (@p0, @p1, @p2::date, @p3);" +
           "INSERT INTO SURGERYREQMST (PT_NO, DO_CODE, SR_CODE, TH_CODE, RQ_DATE, SR_STATUS) VALUES (@p0, @p1, 'S1', 'T1', @p2::date, @p3);" +
           "INSERT INTO VISITREQMST (PT_NO, BY_DO_CODE, TO_DO_CODE, VRQ_TYPE, VRQ_DATE, VRQ_STATUS) VALUES (@p0, @p1, @p1, 'A', @p2::date, @p3)",
           ptNo, doCode, date, status);
    }

    [Fact]
    public void GetLabOucode_AnswersTheOutletAndThePendingCounts()
    {
        AddRequests("P" + Id, "A" + Id, Day, "P");
        Dictionary<string, string> d = Call("GetLabOucode", Visit("A" + Id));
        // The expected order is the lab outlet and counter, then one pending lab, drug, surgery
        // and visit request each.
        Assert.Equal(new[] { "LO", "LC", "1", "1", "1", "1" },
            new[] { "outletcode", "countercode", "pendingOrderCount", "pendingPhOrderCount", "pendingSurgeryOrderCount", "pendingVisitCount" }.Select(k => d[k]));
    }

    [Fact]
    public void GetPendingRequisition_ListsEachKindOfRequestInItsPanel()
    {
        AddRequests("P" + Id, "A" + Id, Day, "P");
        string panels = Call("GetPendingRequisition", Visit("A" + Id))["pendingdata"];
        // The expected strings are the four panel headings, the doctor's name joined from
        // DOCTORMST, type A shown as Admission, and SR_CODE written as data-srcode.
        foreach (string text in new[] { "Lab and Radiology", "Pharmacy", "Surgery", "Visit/Admission Request", "Dr A", "Admission", "data-srcode='S1'" })
        {
            Assert.Contains(text, panels);
        }
    }

    [Fact]
    public void PendingRequests_AreThePatientsPendingOnesOfThatDateAndDoctors()
    {
        string ptNo = "P" + Id, doctor = "A" + Id;
        AddRequests(ptNo, doctor, Day, "P");
        // Billed (B) and cancelled (C) rows, another patient, the next day and doctor B must all
        // be left out. The one exception is the visit request, which is counted regardless of
        // doctor.
        AddRequests(ptNo, doctor, Day, "B");
        AddRequests(ptNo, doctor, Day, "C");
        AddRequests("Q" + Id, doctor, Day, "P");
        AddRequests(ptNo, doctor, "2026-12-14", "P");
        AddRequests(ptNo, "B" + Id, Day, "P");
        Dictionary<string, string> counts = Call("GetLabOucode", Visit(doctor));
        // A visit request is not chosen by doctor: the one to B<Id> counts too.
        Assert.Equal(new[] { "1", "1", "1", "2" }, new[] { counts["pendingOrderCount"], counts["pendingPhOrderCount"], counts["pendingSurgeryOrderCount"], counts["pendingVisitCount"] });
        // Quoted codes plus an unknown code must give the same counts, because the quotes are
        // stripped and X matches nothing.
        Assert.Equal(counts, Call("GetLabOucode", Visit("'" + doctor + "', 'X'")));
        string panels = Call("GetPendingRequisition", Visit("'" + doctor + "'"))["pendingdata"];
        // Each listed request carries one delete button of its kind. Splitting on a button name
        // gives one more piece than it has occurrences, so for example two buttons give three
        // pieces.
        Assert.Equal(new[] { counts["pendingOrderCount"], counts["pendingPhOrderCount"], counts["pendingSurgeryOrderCount"], counts["pendingVisitCount"] },
            new[] { "btnDeleteLabBill", "btnDeletePharmacy", "btnDeleteSurgery", "btnDeleteVisitReq" }.Select(b => (panels.Split(b).Length - 1).ToString()));
    }

    [Fact]
    public void PendingRequests_OfAVisitDateThatDoesNotParse_AreNone()
    {
        AddRequests("P" + Id, "A" + Id, Day, "P");
        // 31/02/2026 is not a real date. The outlet is still answered, but every count is 0 and
        // the panel HTML is empty.
        Dictionary<string, string> counts = Call("GetLabOucode", Visit("A" + Id, "31/02/2026"));
        Assert.Equal(new[] { "LO", "0", "0", "0", "0" }, new[] { counts["outletcode"], counts["pendingOrderCount"], counts["pendingPhOrderCount"], counts["pendingSurgeryOrderCount"], counts["pendingVisitCount"] });
        Assert.Equal("", Call("GetPendingRequisition", Visit("A" + Id, "31/02/2026"))["pendingdata"]);
    }

    [Fact]
    public void GetPhOucode_AnswersThePharmacySettingsOfThatCode()
    {
        // Settings are found by CN_CODE. An unknown code answers an empty dictionary rather than
        // an error.
        Assert.Equal(new Dictionary<string, string> { ["phadd"] = "PA", ["outletcode"] = "PO", ["countercode"] = "PC", ["Medcode"] = "MC" }, Call("GetPhOucode", new { cncode = Id }));
        Assert.Empty(Call("GetPhOucode", new { cncode = "none" + Id }));
    }

    [Fact]
    public void GetRound_RoundsThePayableOfTheSignedInHospital()
    {
        SignIn();
        // With the default settings (N and 100), 12.49 comes back as 12, flagged Round Y.
        Assert.Equal(new Dictionary<string, string> { ["Round"] = "Y", ["ChPtpay"] = "12" }, Call("GetRound", new { ChPtpay = "12.49" }));
    }

    [Theory]
    [InlineData("N", 100, "12.5", "13")]
    [InlineData("F", 100, "12.01", "13")]
    [InlineData("B", 100, "12.99", "12")]
    [InlineData("N", 0, "12.5", "13")]
    [InlineData("N", 100, "2.49", "2")]
    public void GetRound_RoundsByTheHospitalsRoundingType(string type, int round, string payable, string expected)
    {
        // Only this test's row changes, because HO_CODE is Id.
        Db("UPDATE OPSETTING SET OPC_RNDTYPE = @p1, OPN_ROUND = @p2 WHERE HO_CODE = @p0", Id, type, round);
        SignIn();
        Assert.Equal(expected, Call("GetRound", new { ChPtpay = payable })["ChPtpay"]);
    }

    [Theory]
    [InlineData("0", true)]
    [InlineData("abc", true)]
    [InlineData("12.34", false)]
    public void GetRound_WithoutARoundablePayableOrHospital_AnswersN(string payable, bool signedIn)
    {
        if (signedIn)
        {
            SignIn();
        }
        Assert.Equal(new Dictionary<string, string> { ["Round"] = "N" }, Call("GetRound", new { ChPtpay = payable }));
    }

    [Fact]
    public void GetDetailedBill_ListsTheBillLinesWithVatOnlyWhenEnabled()
    {
        // Seven hex digits are at most 0xFFFFFFF = 268435455, which fits an int. Eight digits
        // could exceed Int32.MaxValue.
        int bill = Convert.ToInt32(Id.Substring(0, 7), 16);
        // Two LAB lines and one PH line share the serial, and the PH line must not appear on the
        // LAB bill.
        Db("INSERT INTO OPBILLDTL (BL_SLNO, BL_TYPE, BD_ITEM, BD_QTY, BD_RATE, BD_VAT, BD_AMOUNT) VALUES (@p0, 'LAB', 'CBC', 2, 100, 10, 210), (@p0, 'LAB', 'ESR', 1, 50, 5, 55), (@p0, 'PH', 'Tablet', 1, 9, 0, 9)", bill);
        string plain = Call("GetDetailedBill", new { billslno = bill.ToString(), type = "LAB", Vatenabled = "N" })["billdetl"];
        string withVat = Call("GetDetailedBill", new { billslno = bill.ToString(), type = "LAB", Vatenabled = "Y" })["billdetl"];
        // 100.00 is the CBC rate and 265.00 is the LAB total of 210 + 55. The VAT sum 15.00 (10 +
        // 5) must appear only when Vatenabled is Y.
        foreach (string text in new[] { "CBC", "ESR", "100.00", "265.00" })
        {
            Assert.Contains(text, plain);
            Assert.Contains(text, withVat);
        }
        Assert.DoesNotContain("Tablet", plain);
        Assert.DoesNotContain("VAT", plain);
        Assert.DoesNotContain("15.00", plain);
        Assert.Contains("VAT", withVat);
        Assert.Contains("15.00", withVat);
    }

    [Fact]
    public void CancelProcedure_CancelsOnlyAPendingLabRequestAndRecordsWhy()
    {
        AddRequests("P" + Id, "A" + Id, Day, "P");
        // The serial is generated by the database, so it is read back rather than assumed.
        object slno = Db("SELECT PR_SLNO FROM patprocdreqmst WHERE PT_NO = @p0", "P" + Id);
        // The first cancel answers 1, the pending count drops to 0, and the reason is stored under
        // user U1.
        Assert.Equal("1", Call("CancelProcedure", new { slno = slno.ToString(), uscode = "U1", remarks = "wrong test", ptno = "P" + Id })["success"]);
        Assert.Equal("0", Call("GetLabOucode", Visit("A" + Id))["pendingOrderCount"]);
        Assert.Equal("wrong test", Db("SELECT CR_REMARKS FROM CANCELREMARKS WHERE PR_SLNO = @p0 AND US_CODE = 'U1'", slno));
        // The request is no longer pending, so a second cancel answers 0.
        Assert.Equal("0", Call("CancelProcedure", new { slno = slno.ToString(), uscode = "U1", remarks = "again", ptno = "P" + Id })["success"]);
    }

    [Fact]
    public void CancelSurgeryRequest_RemovesOnlyAPendingRequest()
    {
        AddRequests("P" + Id, "A" + Id, Day, "P");
        AddRequests("P" + Id, "A" + Id, Day, "B");
        // The two calls created one pending and one billed surgery request, picked out here by
        // status.
        object pending = Db("SELECT SR_SLNO FROM SURGERYREQMST WHERE PT_NO = @p0 AND SR_STATUS = 'P'", "P" + Id);
        object billed = Db("SELECT SR_SLNO FROM SURGERYREQMST WHERE PT_NO = @p0 AND SR_STATUS = 'B'", "P" + Id);
        Assert.Equal("1", Call("CancelSurgeryRequest", new { slno = pending.ToString() })["success"]);
        Assert.Equal("0", Call("GetLabOucode", Visit("A" + Id))["pendingSurgeryOrderCount"]);
        // A request with status B is not removed, and the call answers 0.
        Assert.Equal("0", Call("CancelSurgeryRequest", new { slno = billed.ToString() })["success"]);
    }

    [Fact]
    public void CancelVisitRequest_CancelsOnlyAPendingRequest()
    {
        AddRequests("P" + Id, "A" + Id, Day, "P");
        object slno = Db("SELECT VRQ_SLNO FROM VISITREQMST WHERE PT_NO = @p0", "P" + Id);
        Assert.Equal("1", Call("CancelVisitRequest", new { slno = slno.ToString() })["success"]);
        Assert.Equal("0", Call("GetLabOucode", Visit("A" + Id))["pendingVisitCount"]);
        // After the first cancel the request is C, so repeating it answers 0.
        Assert.Equal("0", Call("CancelVisitRequest", new { slno = slno.ToString() })["success"]);
    }
}
