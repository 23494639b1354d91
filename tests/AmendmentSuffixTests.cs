/*
 * Chains T30 back through T20 to T10: two steps give AMD 2 and the direct parent's number. Spaces
 * around numbers are ignored, the third argument is a prefix, and a slip with no row prints its
 * number alone.
 */
using Xunit;

// GetAmendmentSuffixPO, called in process against the database.
public class AmendmentSuffixTests
{
    [Fact]
    public void CountsTheAmendmentChainAndNamesTheDirectParent()
    {
        Site.Sql(@"
            DELETE FROM purchase_order WHERE poc_slno LIKE 'T%';
            INSERT INTO purchase_order VALUES ('T10', 'PO-10', ' '), ('T20', 'PO-20 ', 'T10'), ('T30', 'PO-30', ' T20 ');");
        Store_StorePrint page = new Store_StorePrint();

        Assert.Equal("HQ/PO-30 - AMD 2(PO-20)", page.GetAmendmentSuffixPO(" T30 ", "PO-30 ", "HQ/"));
        Assert.Equal("HQ/PO-10", page.GetAmendmentSuffixPO("T10", " PO-10 ", "HQ/"));
        Assert.Equal("PO-99", page.GetAmendmentSuffixPO("T99", "PO-99"));
    }
}
