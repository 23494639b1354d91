/*
 * Seeds stores, items and issue lines, then fetches StorePrint.aspx over HTTP and checks table
 * cells, totals and labels for each issue type. xUnit builds a new instance for each test, so the
 * constructor reseeds before every test. ON CONFLICT DO NOTHING lets the fixed rows survive
 * reruns, while issue lines are deleted and inserted fresh.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

// The store issue (S), store-to-store issue (SS) and direct issue (D) prints, over HTTP.
public class StoreIssuePrintTests
{
    public StoreIssuePrintTests()
    {
        Site.Sql(@"
            INSERT INTO store VALUES ('T-MRP', 2, 'M'), ('T-PRATE', 2, 'P') ON CONFLICT DO NOTHING;
            INSERT INTO manufacturer VALUES ('T-M1', 'cipla ltd') ON CONFLICT DO NOTHING;
            INSERT INTO rack VALUES ('T-R1', 'rack a') ON CONFLICT DO NOTHING;
            INSERT INTO item VALUES ('T-I1', 'pcm', 'paracetamol', 'tablet', 'Y', 'T-M1', 'T-R1', 2.5, 1.75, 3),
                                    ('T-I2', 'amx', 'amoxicillin', 'capsule', 'N', NULL, NULL, 10, 8, NULL),
                                    ('T-I4', 'ors', 'oral salts', 'iv', NULL, NULL, NULL, 1, 1, NULL) ON CONFLICT DO NOTHING;
            DELETE FROM store_issue WHERE sic_slno LIKE 'T-%';
            INSERT INTO store_issue VALUES
              ('S', 'T-1', 2, NULL, 'T-I2', 'X9', NULL, 'N', 5, 5, 5, 40.5, 'ind-7', '2026-12-01 15:30'),
              ('S', 'T-1', 1, NULL, 'T-I1', 'B12', '2027-05-31', 'S', 2, 20, 30, 50, 'ind-7', '2026-12-01 15:30'),
              ('SS', 'T-1', 1, 'T-MRP', 'T-I1', 'B12', '2027-05-31', 'B', 1, 10, 12, NULL, 'ind-8', NULL),
              ('SS', 'T-1', 2, 'T-MRP', 'T-I2', NULL, NULL, 'N', 3, 3, 3, NULL, 'ind-8', NULL),
              ('D', 'T-1', 1, 'T-PRATE', 'T-I1', 'B12', '2027-05-31', 'N', 4, 4, NULL, NULL, NULL, NULL),
              ('S', 'T-2', 1, NULL, 'T-I1', 'B12', NULL, 'N', 1, 1, 1, 2.5, NULL, NULL),
              ('S', 'T-2', 2, NULL, 'T-I4', 'B7', NULL, 'N', 1, 1, 1, 1, NULL, NULL);");
    }

    [Fact]
    public void StoreIssuePrintsLinesTotalsIndentAndRequestDate()
    {
        foreach (string store in new[] { "T-MRP", "T-PRATE" })
        {
            // The %20 padding checks that a slip number with spaces still finds T-1.
            string page = Site.Get("Type=S&SlNo=%20T-1%20&StoreCounter=" + store);
            var rows = Site.Rows(page);
            string rate1 = store == "T-MRP" ? "2.50" : "1.75", rate2 = store == "T-MRP" ? "10.00" : "8.00";
            // Four rows: the header, the two lines in line-number order, and the footer.
            Assert.Equal(4, rows.Count);
            // The rate cell follows the store's setting, but the amount stays the stored 50.00 for
            // either store.
            Assert.Equal(new[] { "1", "Pcm", "TABLET", "PARACETAMOL", "Cipla Ltd", "B12", "31/05/2027", "30", "Pack:", "RACK A", "2.00", "20.00", "10.00", rate1, "3.00", "50.00" }, rows[1]);
            Assert.Equal(new[] { "2", "Amx", "CAPSULE", "AMOXICILLIN", "", "", "", "5", "No.", "", "5.00", "5.00", "0.00", rate2, "", "40.50" }, rows[2]);
            // The footer sums the issued quantity, 20 + 5 = 25, and the amount, 50.00 + 40.50 =
            // 90.50.
            Assert.Equal(new[] { "", "", "", "", "", "", "", "", "", "", "Total", "25", "", "", "", "90.50" }, rows[3]);
            Assert.Contains("Indent No: Ind-7 ", page);
            // 15:30 prints in 12-hour form.
            Assert.Contains("Request Date: 01/12/2026 03:30 PM", page);
            Assert.DoesNotContain("ShowError('Error'", page);
        }
    }

    [Fact]
    public void ThreeLetterCategoriesAndUnflaggedBatchesKeepEveryCell()
    {
        string template = Site.SrcFile("Templates/StoreIssuePrint.htm"), text = File.ReadAllText(template);
        try
        {
            // The template is edited on disk and restored in finally, so a failed assertion still
            // leaves it as it was found.
            File.WriteAllText(template, "<!--[CategoryInThree=Y]-->" + text);
            var rows = Site.Rows(Site.Get("Type=S&SlNo=T-2&StoreCounter=T-MRP"));
            Assert.Equal(4, rows.Count);
            // With the marker, tablet shortens to TAB, while the shorter iv stays IV.
            Assert.Equal("TAB", rows[1][2]);
            Assert.Equal(new[] { "2", "Ors", "IV", "ORAL SALTS", "", "", "" }, rows[2].Take(7));
            // The ors line, which has no batch flag, still has all 16 cells.
            Assert.Equal(16, rows[2].Length);
        }
        finally
        {
            File.WriteAllText(template, text);
        }
    }

    [Fact]
    public void UnknownSlipNumberReportsPrintFailedAndLogs()
    {
        // Ticks give a slip number that no seeded row can have, so the lookup finds no row.
        string slip = "T-NONE-" + DateTime.Now.Ticks;
        string page = Site.Get("Type=S&SlNo=" + slip);
        Assert.Contains("ShowError('Error','Print Failed ');", page);
        // The log entry carries the method, the DataTable message and the request path with its
        // query.
        Assert.Contains("Method : GetStoreIssueDetails , Exception: There is no row at position 0. Exception Path : /StorePrint.aspx?Type=S&SlNo=" + slip, Site.ErrorLog());
    }

    [Fact]
    public void StoreToStoreIssuePrintsTheIssuingStoresLinesAtItsRate()
    {
        string page = Site.Get("Type=SS&SlNo=T-1&StoreCounter=T-MRP");
        var rows = Site.Rows(page);
        Assert.Equal(4, rows.Count);
        // The amount is issued quantity times MRP for T-MRP: 10 × 2.50 = 25.00 and 3 × 10.00 =
        // 30.00, which total 55.00.
        Assert.Equal(new[] { "1", "Pcm", "TABLET", "PARACETAMOL", "Cipla Ltd", "B12", "31/05/2027", "12", "Box", "RACK A", "1.00", "10.00", "2.00", "2.50", "3.00", "25.00" }, rows[1]);
        Assert.Equal(new[] { "2", "Amx", "CAPSULE", "AMOXICILLIN", "", "", "", "3", "No.", "", "3.00", "3.00", "0.00", "10.00", "", "30.00" }, rows[2]);
        Assert.Equal("13", rows[3][11]);
        Assert.Equal("55.00", rows[3][15]);
        Assert.Contains("Indent No: Ind-8", page);
    }

    [Fact]
    public void StoreToStoreIssueOfAnotherStoreReportsPrintFailed()
    {
        // The SS lines belong to T-MRP, so T-PRATE's filter finds none and no table rows print.
        string page = Site.Get("Type=SS&SlNo=T-1&StoreCounter=T-PRATE");
        Assert.Contains("ShowError('Error','Print Failed ');", page);
        Assert.Empty(Site.Rows(page));
    }

    [Fact]
    public void DirectIssueAmountFollowsTheStoresRateSetting()
    {
        foreach (string store in new[] { "T-MRP", "T-PRATE" })
        {
            string page = Site.Get("Type=D&SlNo=T-1&StoreCounter=" + store);
            var rows = Site.Rows(page);
            // 4 issued at MRP 2.50 gives 10.00; at purchase rate 1.75 it gives 7.00.
            string rate = store == "T-MRP" ? "2.50" : "1.75", amount = store == "T-MRP" ? "10.00" : "7.00";
            Assert.Equal(3, rows.Count);
            Assert.Equal(new[] { "1", "Pcm", "TABLET", "PARACETAMOL", "Cipla Ltd", "B12", "31/05/2027", "", "No.", "RACK A", "4.00", "4.00", "", rate, "3.00", amount }, rows[1]);
            Assert.Equal(amount, rows[2][15]);
            // No indent number is stored, so the label is followed directly by the closing tag.
            Assert.Contains("Indent No: </p>", page);
        }
    }
}
