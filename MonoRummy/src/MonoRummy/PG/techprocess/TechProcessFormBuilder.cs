/*
 * Builds an HTML snippet with a POST form named PostForm whose action is the HTML-encoded url and
 * which has no input fields, followed by a script that submits that form by name as soon as it
 * runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace MonoRummy.PG.techprocess
{
    public class TechProcessFormBuilder
    {
        public static string PreparePOSTForm(string url, Dictionary<string, string> data)
        {
            var formId = "PostForm";

            var sb = new StringBuilder();
            
            sb.Append("<form id=\"" + formId + "\" name=\"" + formId + "\" action=\"" + WebUtility.HtmlEncode(url) + "\" method=\"POST\">");
            sb.Append("</form>");

            var outputhtml = new StringBuilder();
            
            outputhtml.Append("<script language='javascript'>");
            outputhtml.Append("var v" + formId + " = document." + formId + ";");
            outputhtml.Append("v" + formId + ".submit();");
            outputhtml.Append("</script>");
            
            
            return sb.ToString()+outputhtml.ToString();

        }
    }
}
