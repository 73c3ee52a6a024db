/*
 * Deletes a surgery request only while it is pending, and answers true when exactly one row was
 * removed.
 */
using System;

namespace Cylaza.Mediware.CAS.Domain
{
    /// <summary>Surgery requests (SURGERYREQMST).</summary>
    public class TheaterBLL
    {
        public bool DeleteSurgeryRequest(string slno)
        {
            return DBHelper.Execute("DELETE FROM SURGERYREQMST WHERE SR_SLNO = @p0 AND SR_STATUS = 'P'", Convert.ToInt32(slno)) == 1;
        }
    }
}
