/*
 * Seeds three requests, one of them already approved, and prints Type=MR. Only the two requests
 * with status 0 should appear, in request order, with dates as dd/MM/yyyy and text recased and
 * HTML-encoded.
 */
using System.Linq;
using Xunit;

// The medicine requests awaiting approval (Type=MR), over HTTP.
public class MedicineRequestPrintTests
{
    [Fact]
    public void PrintsRequestsAwaitingApprovalInOrderEncoded()
    {
        Site.Sql(@"
            INSERT INTO item (itc_code, itc_desc) VALUES ('T-I3', 'zincovit') ON CONFLICT DO NOTHING;
            DELETE FROM medicine_request WHERE nrc_desc LIKE 'tmr %';
            INSERT INTO medicine_request (nrd_date, nrc_doctor, nrc_desc, nrc_substitute, nrn_qty, nrc_manufacturer, nrc_pharmacologydetl, nrc_supplier, nrc_generic_desc, nrc_remarks, nrn_status) VALUES
              ('2026-12-02', 'dr rao', 'tmr zinc < 5 mg', 'T-I3', 10, 'abc', 'mineral', 'medi', 'zinc', 'urgent', 0),
              ('2026-12-03', 'dr iyer', 'tmr approved', NULL, 1, NULL, NULL, NULL, NULL, NULL, 1),
              ('2026-12-04', 'dr iyer', 'tmr iron', NULL, 20, NULL, NULL, NULL, NULL, NULL, 0);");

        // Only rows whose fourth cell starts with "Tmr " are the seeded ones; the length check
        // skips shorter rows.
        var rows = Site.Rows(Site.Get("Type=MR")).Where(r => r.Length > 3 && r[3].StartsWith("Tmr ")).ToList();

        Assert.Equal(2, rows.Count);
        Assert.Equal(new[] { "02/12/2026", "DR RAO", "Tmr Zinc &lt; 5 Mg", "ZINCOVIT", "10", "ABC", "MINERAL", "MEDI", "ZINC", "URGENT" }, rows[0].Skip(1));
        // The null substitute and the other null columns print as empty cells.
        Assert.Equal(new[] { "04/12/2026", "DR IYER", "Tmr Iron", "", "20", "", "", "", "", "" }, rows[1].Skip(1));
        // The first cell rises from the first request to the second.
        Assert.True(int.Parse(rows[0][0]) < int.Parse(rows[1][0]));
    }
}
