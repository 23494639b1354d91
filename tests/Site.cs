using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Cylaza.Mediware.CAS.Core;

// Helpers of the tests: the page started by start.sh, and the database it reads.
static class Site
{
    public static string Get(string query)
    {
        using (WebClient client = new WebClient())
            return client.DownloadString("http://127.0.0.1:8080/StorePrint.aspx?" + query);
    }

    // The print area of the page, after the template's layout comment.
    public static string PrintArea(string page)
    {
        string area = page.Substring(page.IndexOf("id=\"PrintAreaDiv\""));
        return area.Substring(area.LastIndexOf("</PrintTable>-->"));
    }

    // The cells of each row of the printed table, header and footer included.
    public static List<string[]> Rows(string page)
    {
        return Regex.Matches(PrintArea(page), "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>()
            .Select(r => Regex.Matches(r.Value, "<t[hd][^>]*>(.*?)</t[hd]>").Cast<Match>().Select(c => c.Groups[1].Value).ToArray())
            .ToList();
    }

    public static void Sql(string sql)
    {
        DataAccess.GetDataTable(sql);
    }

    public static string ErrorLog()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "src", "Web.config")))
            dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
        return File.ReadAllText(Path.Combine(dir, "src", "App_Data", "ErrorLog.txt"));
    }
}
