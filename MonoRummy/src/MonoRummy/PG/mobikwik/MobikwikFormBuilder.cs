/*
 * Builds the same kind of self-submitting POST form as the other gateway builders, from a
 * BillEntity and its ACTION URL. makeForm maps the entity onto this gateway's field names, so the
 * merchant id, transaction id, mobile number and success URL travel as mid, orderid, cell and
 * redirecturl. PreparePOSTForm writes the hidden inputs and a submit button, and appends a script
 * that calls submit() on the form by its name.
 */
using Android.Views;
using Java.Lang;
using MonoRummy.PG.mobikwik.Entity;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace MonoRummy.PG.mobikwik
{
    public class MobikwikFormBuilder
    {
        public static string makeForm(BillEntity paymentEntity)
        {
            var url = string.Empty;
            // Each key is added once; a repeated key would make Dictionary.Add throw.
            var paramMap = new Dictionary<string, string>();
            // These parameters are mandatory parameters hence SDK adds them from BillEntity directly
            paramMap.Add("amount", paymentEntity.AMOUNT);
            paramMap.Add("channel", paymentEntity.CHANNEL);
            paramMap.Add("currency", paymentEntity.CURRENCY);
            paramMap.Add("customerName", paymentEntity.CUSTOMERNAME);
            paramMap.Add("email", paymentEntity.EMAIL);
            paramMap.Add("furl", paymentEntity.FURL);
            paramMap.Add("mid", paymentEntity.MERCHANTID);
            paramMap.Add("orderid", paymentEntity.MERCHANTTXNID);
            paramMap.Add("cell", paymentEntity.MOBILE);
            paramMap.Add("productInfo", paymentEntity.PRODUCTINFO);
            paramMap.Add("redirecturl", paymentEntity.SURL);
           
            paramMap.Add("checksum", paymentEntity.CHECKSUM);

            return PreparePOSTForm(paymentEntity.ACTION, paramMap);
        }
        private static string PreparePOSTForm(string url, Dictionary<string, string> data)
        {
            // The script finds the form as document.mobikwikwallet, so this value must match the
            // form's name attribute.
            var formId = "mobikwikwallet";
            Java.Lang.StringBuilder sb = new Java.Lang.StringBuilder();
            sb.Append("<form id=\"" + formId + "\" name=\"" + formId + "\" action=\"" + WebUtility.HtmlEncode(url) + "\" method=\"POST\">");

            foreach (var item in data)
            {
              sb.Append("<input type=\"hidden\" name=\"" + WebUtility.HtmlEncode(item.Key) + "\" value=\"" + WebUtility.HtmlEncode(item.Value) + "\" >");
            }
            // This button's name differs from "submit", so it does not hide the form's submit()
            // method that the script calls.
            sb.Append(" <input type=\"submit\" name=\"submitmobikwikWalletForm\" >");
            sb.Append("</form>");

            Java.Lang.StringBuilder outputhtml = new Java.Lang.StringBuilder();

            outputhtml.Append("<script language='javascript'>");
            outputhtml.Append("var v" + formId + " = document." + formId + ";");
            outputhtml.Append("v" + formId + ".submit();");
            outputhtml.Append("</script>");


            // Returns the form markup followed by the script, which has to come after the form so
            // that document lookup finds it.
            return sb.ToString()+ outputhtml.ToString();

        }
    }
}
