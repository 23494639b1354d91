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

    // A file of the site's src folder, such as "App_Data/ErrorLog.txt".
    public static string SrcFile(string name)
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "src", "Web.config")))
            dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
        return Path.Combine(dir, "src", name);
    }

    public static string ErrorLog()
    {
        return File.ReadAllText(SrcFile("App_Data/ErrorLog.txt"));
    }
}
