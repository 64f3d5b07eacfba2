using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace LANNOFEN.Tests
{
    /// <summary>
    /// Drives the started program as a browser does: keeps the session cookie, follows redirects,
    /// and posts a page's form back with its hidden fields, its current values and the pressed button.
    /// </summary>
    public class Browser
    {
        public static readonly string Site = Environment.GetEnvironmentVariable("LANNOFEN_URL") ?? "http://127.0.0.1:8080";

        private readonly HttpClient FClient = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });

        public string Html { get; private set; } = "";
        public Uri Url { get; private set; }

        public string Get(string APath) => Take(FClient.GetAsync(new Uri(new Uri(Site), APath)).Result);

        /// <summary>Posts the current form; AFields set or replace values ("name" = null removes one).</summary>
        public string Post(string AButton, params (string Name, string Value)[] AFields)
        {
            var lFields = FormFields();
            if (AButton != null) lFields[AButton] = Value(AButton) ?? "";
            foreach (var f in AFields)
                if (f.Value == null) lFields.Remove(f.Name); else lFields[f.Name] = f.Value;
            var lAction = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
            return Take(FClient.PostAsync(new Uri(Url, lAction), new FormUrlEncodedContent(lFields)).Result);
        }

        /// <summary>Runs a __doPostBack(target, argument) link, as a LinkButton or a grid command does.</summary>
        public string PostBack(string ATarget, string AArgument = "", params (string Name, string Value)[] AFields)
        {
            var lFields = new List<(string, string)>(AFields) { ("__EVENTTARGET", ATarget), ("__EVENTARGUMENT", AArgument) };
            return Post(null, lFields.ToArray());
        }

        /// <summary>Posts a JSON body in this session, as a page's script calls a page method (PageMethods).</summary>
        public string PostJson(string APath, string AJson) =>
            Take(FClient.PostAsync(new Uri(new Uri(Site), APath), new StringContent(AJson, System.Text.Encoding.UTF8, "application/json")).Result);

        /// <summary>The value attribute of the input named AName, or null.</summary>
        public string Value(string AName)
        {
            var m = Regex.Match(Html, "<input[^>]*name=\"" + Regex.Escape(AName) + "\"[^>]*>");
            if (!m.Success) return null;
            var v = Regex.Match(m.Value, "value=\"([^\"]*)\"");
            return v.Success ? WebUtility.HtmlDecode(v.Groups[1].Value) : "";
        }

        /// <summary>The text shown in the element with the given id.</summary>
        public string Text(string AId)
        {
            var m = Regex.Match(Html, "id=\"" + Regex.Escape(AId) + "\"[^>]*>(.*?)<", RegexOptions.Singleline);
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        /// <summary>The name of the first input or select, or the __doPostBack target of a link, that ends with ASuffix.</summary>
        public string NameOf(string ASuffix)
        {
            var m = Regex.Match(Html, "name=\"([^\"]*" + Regex.Escape(ASuffix) + ")\"|__doPostBack\\((?:'|&#39;)([^'&]*" + Regex.Escape(ASuffix) + ")(?:'|&#39;)");
            if (m.Success && m.Groups[2].Success) return m.Groups[2].Value;
            return m.Success ? m.Groups[1].Value : throw new InvalidOperationException(ASuffix + " not on " + Url);
        }

        private Dictionary<string, string> FormFields()
        {
            var lFields = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input[^>]*>"))
            {
                var lName = Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value;
                var lType = Regex.Match(m.Value, "type=\"([^\"]*)\"").Groups[1].Value.ToLowerInvariant();
                if (lName == "" || lType == "submit" || lType == "image" || lType == "button") continue;
                if ((lType == "checkbox" || lType == "radio") && !m.Value.Contains("checked")) continue;
                var v = Regex.Match(m.Value, "value=\"([^\"]*)\"");
                lFields[lName] = v.Success ? WebUtility.HtmlDecode(v.Groups[1].Value) : (lType == "checkbox" ? "on" : "");
            }
            foreach (Match m in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                lFields[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value.TrimStart('\r', '\n'));
            foreach (Match m in Regex.Matches(Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                var o = Regex.Match(m.Groups[2].Value, "<option[^>]*selected[^>]*value=\"([^\"]*)\"|<option[^>]*value=\"([^\"]*)\"[^>]*selected");
                if (!o.Success) o = Regex.Match(m.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
                if (o.Success) lFields[m.Groups[1].Value] = WebUtility.HtmlDecode(o.Groups[1].Success && o.Groups[1].Value != "" ? o.Groups[1].Value : o.Groups[2].Value);
            }
            return lFields;
        }

        private string Take(HttpResponseMessage AResponse)
        {
            Url = AResponse.RequestMessage.RequestUri;
            Html = AResponse.Content.ReadAsStringAsync().Result;
            if (!AResponse.IsSuccessStatusCode) throw new HttpRequestException((int)AResponse.StatusCode + " " + Url + "\n" + Html);
            return Html;
        }

        /// <summary>Signs in through the login page; returns the page reached.</summary>
        public string SignIn(string ALogin, string APassword)
        {
            Get("/Pages/Login.aspx");
            return Post(NameOf("btnLogin"), (NameOf("txtUserName"), ALogin), (NameOf("txtPassword"), APassword));
        }
    }
}
