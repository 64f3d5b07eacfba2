// Stand-in for Microsoft SQL Server, used because none can be had here.
// The only changes made to a text before MariaDB (sql_mode=MSSQL) gets it: the database and
// schema prefixes are dropped, and SELECT TOP n becomes LIMIT n at the end of the same SELECT.
using System.Text.RegularExpressions;

static class Rewrite
{
    static readonly Regex Prefix = new(@"\[LANNOFEN\]\.\[dbo\]\.|\[dbo\]\.|\bdbo\.", RegexOptions.IgnoreCase);
    static readonly Regex Top = new(@"\bSELECT(\s+DISTINCT)?\s+TOP\s*(\(\s*(\d+)\s*\)|(\d+))", RegexOptions.IgnoreCase);

    public static string Sql(string sql)
    {
        foreach (Match m in Prefix.Matches(Mask(sql)).Reverse()) sql = sql.Remove(m.Index, m.Length);
        for (Match m; (m = Top.Match(Mask(sql))).Success;)
        {
            string mask = Mask(sql);
            int end = m.Index + m.Length, depth = 0;
            for (; end < mask.Length; end++)
            {
                char c = mask[end];
                if (c == '(') depth++;
                else if (c == ')' && depth-- == 0 || c == ';' && depth == 0) break;
            }
            string n = m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Value;
            sql = sql[..m.Index] + "SELECT" + m.Groups[1].Value + sql[(m.Index + m.Length)..end].TrimEnd() + " LIMIT " + n + sql[end..];
        }
        return sql;
    }

    // The text with the insides of string literals blanked, so that nothing in them is matched.
    static string Mask(string sql)
    {
        var c = sql.ToCharArray();
        for (int i = 0; i < c.Length; i++)
            if (c[i] == '\'')
                for (i++; i < c.Length && c[i] != '\''; i++) c[i] = ' ';
        return new string(c);
    }
}
