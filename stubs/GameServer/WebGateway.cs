// Stand-in for the payment gateways (billing services, not rebuilt). The payment-method replies
// point the app's gateway form at gateway/<payment mode> on this server. A post there settles
// the pending purchase it names (txnid or the gateway's own name for it, and the amount): unpaid
// (Failed), unless a test has called SetGatewayPaid(true), when the chips and the bonus are
// credited. The page it answers hands the outcome to the app's JavaScript interface, as
// <PaymentJsInterface>.pgResponse('<TransactionResponseEntity as JSON>'). gateway/return, the
// return url, only reports the purchase.
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace GameServers
{
    public partial class GameServer
    {
        private void AddGatewayRoutes()
        {
            routes["gateway/*"] = Gateway;
        }

        private object Gateway(WebForm f)
        {
            string txnid = new[] { "txnid", "ORDER_ID", "merchantTxnId", "orderid" }.Select(k => f[k]).FirstOrDefault(v => v != "") ?? "";
            string amountText = f["amount"] != "" ? f["amount"] : f["TXN_AMOUNT"];
            var purchase = Store.Purchases.FirstOrDefault(x => x.Id.ToString(Invariant) == txnid);
            if (purchase != null && purchase.Status == "Pending" && f.Path != "gateway/return")
            {
                double amount;
                if (gatewayPaid && TryNumber(amountText, out amount) && Math.Abs(amount - purchase.Amount) < 0.005)
                    Pay(purchase);
                else
                    purchase.Status = "Failed";
            }
            object response = purchase == null ? new { status = "failure", amount = amountText, txnid } : TransactionResponse(purchase);
            string json = JsonConvert.SerializeObject(response).Replace("\\", "\\\\").Replace("'", "\\'").Replace("</", "<\\/");
            string outcome = purchase != null && purchase.Status == "Success" ? "Payment received." : "Payment not completed.";
            return "<html><body><p>" + outcome + "</p><script>" + Store.PaymentJsInterface + ".pgResponse('" + json + "');</script></body></html>";
        }

        /// <summary>Credits the purchase's chips, and its bonus code's offers for the amount.</summary>
        private void Pay(Purchase purchase)
        {
            var player = Store.FindPlayer(purchase.PlayerId);
            var code = Store.BonusCodes.FirstOrDefault(c => c.Code == purchase.BonusCode);
            foreach (var offer in code == null ? Enumerable.Empty<BonusOffer>() : code.Offers.Where(o => o.DepositStart <= purchase.Amount))
            {
                double value = offer.Value(purchase.Amount);
                if (offer.ChipType == "promo")
                    purchase.Promo += value;
                else if (offer.ChipType == "promo_awarded")
                    purchase.PromoAwarded += value;
                else if (offer.ChipType == "freeroll")
                    purchase.Freeroll += value;
            }
            player.Real += purchase.Amount;
            player.Promo += purchase.Promo + purchase.PromoAwarded;
            player.Freeroll += purchase.Freeroll;
            purchase.Status = "Success";
            if (purchase.Promo + purchase.PromoAwarded + purchase.Freeroll > 0)
                Store.Bonuses.Add(new BonusRecord
                {
                    Id = Store.NextId(Store.Bonuses.Select(b => b.Id), 1), PlayerId = player.Id, Date = purchase.Date, Deposit = purchase.Amount,
                    Chips = purchase.Promo + purchase.PromoAwarded + purchase.Freeroll, Code = purchase.BonusCode,
                });
        }

        /// <summary>The purchase as the app's TransactionResponseEntity: status success, failure
        /// or pending.</summary>
        private object TransactionResponse(Purchase purchase)
        {
            var player = Store.FindPlayer(purchase.PlayerId);
            return new
            {
                status = purchase.Status == "Success" ? "success" : purchase.Status == "Failed" ? "failure" : "pending",
                amount = Money(purchase.Amount), balance = Money(player.Real), txnid = purchase.Id.ToString(Invariant),
                txndate = Day(purchase.Date), txntime = purchase.Date.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
                promo = Money(purchase.Promo), promo_awarded = Money(purchase.PromoAwarded), freeroll = Money(purchase.Freeroll), tkt = new object[0],
            };
        }
    }
}
