/*
 * Helpers for the print pages: they parse the table layouts hidden in a print template, format
 * dates the same way on every server culture, append error entries under App_Data and register a
 * page's startup script. The methods share no state.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Xml.Linq;

namespace Cylaza.Mediware.CAS.Domain
{
    public class GenFunction
    {
        /// <summary>
        /// Reads every table layout of a print template. Each layout is a PrintTable element with
        /// its Field elements, kept inside an HTML comment so that it never prints.
        /// </summary>
        public PrintTableList GetPrintTable(string fileData)
        {
            PrintTableList list = new PrintTableList();
            // Singleline lets the dot cross line breaks, and the lazy .*? ends each match at the
            // nearest closing tag, so two layouts give two matches. \b stops longer tag names from
            // matching. The surrounding <!-- --> falls outside the match, so the parser only sees
            // the element. Text that is not well-formed XML makes XElement.Parse throw and ends
            // the whole read.
            foreach (Match m in Regex.Matches(fileData, "<PrintTable\\b.*?</PrintTable>", RegexOptions.Singleline))
            {
                XElement xTable = XElement.Parse(m.Value);
                // A string cast of a missing attribute gives null, so absent styles stay null
                // rather than empty.
                PrintTable table = new PrintTable
                {
                    Name = (string)xTable.Attribute("Name"),
                    TableStyle = (string)xTable.Attribute("TableStyle"),
                    HeaderRowStyle = (string)xTable.Attribute("HeaderRowStyle"),
                    HeaderDefaultCellStyle = (string)xTable.Attribute("HeaderDefaultCellStyle"),
                    ItemRowStyle = (string)xTable.Attribute("ItemRowStyle"),
                    ItemDefaultCellStyle = (string)xTable.Attribute("ItemDefaultCellStyle"),
                    FooterRowStyle = (string)xTable.Attribute("FooterRowStyle"),
                    FooterDefaultCellStyle = (string)xTable.Attribute("FooterDefaultCellStyle")
                };
                foreach (XElement xField in xTable.Elements("Field"))
                {
                    table.Fields.Add(new PrintField
                    {
                        Id = (string)xField.Attribute("Id"),
                        Title = (string)xField.Attribute("Title"),
                        Visible = (string)xField.Attribute("Visible") == "Y",
                        HeaderStyle = (string)xField.Attribute("HeaderStyle"),
                        ItemStyle = (string)xField.Attribute("ItemStyle"),
                        FooterStyle = (string)xField.Attribute("FooterStyle")
                    });
                }
                list.Add(table);
            }
            return list;
        }

        public string GetDateString(DateTime date, string format)
        {
            // The invariant culture fixes the separators, so "dd/MM/yyyy" yields 02/12/2026
            // whatever the server culture is.
            return date.ToString(format, CultureInfo.InvariantCulture);
        }

        /// <summary>Appends the time, the message, the exception and the two other values to App_Data/ErrorLog.txt.</summary>
        public void AddToLogFile(string message, Exception ex, string value1, string value2)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            // CreateDirectory does nothing when the folder exists, and AppendAllText creates a
            // missing file, so the first entry needs no setup.
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, "ErrorLog.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine + ex + Environment.NewLine + value1 + " " + value2 + Environment.NewLine);
        }

        public void RunScript(Page page, string script, bool addScriptTags)
        {
            // The script text doubles as its key, so the same script registered twice on one page
            // is added once.
            page.ClientScript.RegisterStartupScript(page.GetType(), script, script, addScriptTags);
        }
    }
}
