/*
 * Feeds GenFunction.GetPrintTable a template holding two commented layouts and looks them up by
 * name through PrintTableList.
 */
using Cylaza.Mediware.CAS.Domain;
using Xunit;

public class LayoutReaderTests
{
    [Fact]
    public void ReadsEachCommentedLayoutByNameWithFieldsInOrder()
    {
        // The visible <p>[Item List]</p> placeholder is not a PrintTable tag, so only the two
        // commented layouts are read; [Other] has no fields.
        string template = "<p>[Item List]</p><!--<PrintTable Name=\"[Item List]\" TableStyle=\"t\" HeaderRowStyle=\"hr\" HeaderDefaultCellStyle=\"hc\">" +
            "<Field Id=\"Sl#\" Title=\"No\" Visible=\"Y\" ItemStyle=\"is\" /><Field Id=\"Batch\" Title=\"Batch\" Visible=\"N\" /></PrintTable>-->" +
            "<!--<PrintTable Name=\"[Other]\" FooterRowStyle=\"fr\"></PrintTable>-->";
        PrintTableList list = new GenFunction().GetPrintTable(template);

        PrintTable items = list.GetPrintTable("[Item List]");
        Assert.Equal(new[] { "t", "hr", "hc" }, new[] { items.TableStyle, items.HeaderRowStyle, items.HeaderDefaultCellStyle });
        Assert.Equal(2, items.Fields.Count);
        Assert.Equal(new object[] { "Sl#", "No", true, "is" }, new object[] { items.Fields[0].Id, items.Fields[0].Title, items.Fields[0].Visible, items.Fields[0].ItemStyle });
        // Visible N reads as false, and Batch keeps its second place.
        Assert.Equal(new object[] { "Batch", false }, new object[] { items.Fields[1].Id, items.Fields[1].Visible });
        Assert.Equal("fr", list.GetPrintTable("[Other]").FooterRowStyle);
        // Find returns null for a name that no layout has.
        Assert.Null(list.GetPrintTable("[Missing]"));
    }
}
