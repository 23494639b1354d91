using System.Collections.Generic;

namespace Cylaza.Mediware.CAS.Domain
{
    /// <summary>The table layouts that one print template holds.</summary>
    public class PrintTableList : List<PrintTable>
    {
        /// <summary>The layout named name (its placeholder, such as "[Item List]"), or null.</summary>
        public PrintTable GetPrintTable(string name)
        {
            return Find(t => t.Name == name);
        }
    }

    /// <summary>One table layout of a template: its styles and its fields in order.</summary>
    public class PrintTable
    {
        public string Name { get; set; }
        public string TableStyle { get; set; }
        public string HeaderRowStyle { get; set; }
        public string HeaderDefaultCellStyle { get; set; }
        public string ItemRowStyle { get; set; }
        public string ItemDefaultCellStyle { get; set; }
        public string FooterRowStyle { get; set; }
        public string FooterDefaultCellStyle { get; set; }
        public List<PrintField> Fields { get; } = new List<PrintField>();
    }

    /// <summary>One column of a table layout.</summary>
    public class PrintField
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public bool Visible { get; set; }
        public string HeaderStyle { get; set; }
        public string ItemStyle { get; set; }
        public string FooterStyle { get; set; }
    }
}
