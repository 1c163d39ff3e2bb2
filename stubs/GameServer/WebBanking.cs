// Stand-in for the game's web API: the cashier paths that the app's BankingService calls. A
// cashier form starts with user_id and web_token; the web token comes from
// api/cashier/token-validity for a live token of the SmartFox user.accesstoken request. Replies
// carry res_get true and status "true"/"false"; error "invalidwebtoken" asks for a new token.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServers
{
    public partial class GameServer
    {
        private static readonly string[] PaymentModes = { "credit_card", "debit_card", "net_banking", "wallet", "upi" };

        private void AddBankingRoutes()
        {
            routes["api/cashier/token-validity"] = f =>
            {
                var player = Store.CheckToken(f["s_token"]);
                return player == null || player.Id.ToString(Invariant) != f["user_id"]
                    ? Refuse("Your session has expired.")
                    : Reply(true, new { error = "", webToken = Store.IssueWebToken(player) });
            };
            routes["api/cashier/otp/send"] = SendOtp;
            routes["api/cashier/otp/verify"] = f => VerifyOtp(f, true);
            routes["api/cashier/first-deposit"] = f =>
            {
                var player = PlayerOf(f);
                return player == null ? "-1" : Store.Purchases.Any(p => p.PlayerId == player.Id && p.Status == "Success") ? "1" : "0";
            };
            routes["api/cashier/new-buy-chips"] = NewBuyChips;
            routes["api/cashier/bonus-code/validate"] = ValidateBonusCode;
            routes["api/cashier/default-promo-code"] = f => ValidCode(Store.DefaultPromoCode)?.Code ?? "";
            routes["api/cashier/bonus-codes"] = f => ValidCodes()
                .Select(c => new { detail = new { bonus_code = c.Code, message = c.Message, validity = new[] { new { valid_to = c.ValidTo } } } }).ToList();
            routes["api/cashier/bonus-code-info"] = f => new
            {
                res_get = true, page_description = "<ul>" + string.Concat(ValidCodes().Select(c => "<li>" + c.Code + ": " + c.Message + "</li>")) + "</ul>",
            };
            routes["api/cashier/images"] = f =>
            {
                string type = f["banking_type"];
                var list = type == "bank" ? Store.Banks : type == "wallet" ? Store.Wallets : new List<NamedItem>();
                return list.Select(i => new { id = i.Id, name = i.Name, image = BaseUrl + "images/" + type + "/" + i.Id + ".png" }).ToList();
            };
            routes["api/cashier/terms"] = f => new { page_description = Page("cashierTerms") };
            routes["api/cashier/redeem-terms"] = f => new { page_description = Page("redeemTerms") };

            Cashier("api/cashier/billing-info", (f, p) =>
            {
                var profile = Store.ProfileOf(p);
                return Reply(true, new
                {
                    error = "", first_name = profile.FirstName, last_name = profile.LastName, email = p.Email, mobile = p.Mobile,
                    email_status = profile.EmailVerified ? "active" : "inactive", mobile_verification = profile.MobileVerified ? "1" : "0",
                });
            });
            Cashier("api/cashier/update-billing", UpdateBilling);
            Cashier("api/account-info", (f, p) => Reply(true, new
            {
                error = "",
                acc_info = new { user_id = p.Id.ToString(Invariant), deposite = "0", real_chips = Money(p.Real), dummy_chips = Money(p.Practice), promo_chips = Money(p.Promo), promo_chips_awarded = Money(p.Promo) },
                loyalty = new { user_id = p.Id.ToString(Invariant), current_loyalty_points = p.LoyaltyPoints.ToString(Invariant), level = p.LoyaltyLevel },
            }));
            Cashier("api/cashier/profile", (f, p) => Reply(true, ProfileFields(p)));
            Cashier("api/cashier/update-profile", UpdateProfile);
            Cashier("api/cashier/buy-chips", BuyChips);
            Cashier("api/cashier/payment-method", PaymentMethod);
            Cashier("api/cashier/new-payment-method", PaymentMethod);
            Cashier("api/cashier/techprocess-payment", TechProcessPayment);
            Cashier("api/cashier/payment-status", (f, p) =>
            {
                var purchase = Store.Purchases.FirstOrDefault(x => x.PlayerId == p.Id && x.Id.ToString(Invariant) == f["txn_id"]);
                return purchase == null ? new { status = "failure", txnid = f["txn_id"] } : TransactionResponse(purchase);
            });
            Cashier("api/cashier/redeem-info", RedeemInfo);
            Cashier("api/cashier/redeem-mode", RedeemMode);
            Cashier("api/cashier/redeem-online", RedeemOnline);
            Cashier("api/cashier/redeem-cheque", RedeemCheque);
            Cashier("api/cashier/redeem-cancel", (f, p) =>
            {
                var redemption = PendingRedemption(f, p);
                if (redemption == null)
                    return Refuse("This redemption can no longer be changed.");
                p.Real += redemption.Amount;
                redemption.Status = "Cancelled";
                return Reply(true, new { error = "", msg = "Your redemption of " + Money(redemption.Amount) + " is cancelled." });
            });
            Cashier("api/cashier/redeem-update", (f, p) =>
            {
                var redemption = PendingRedemption(f, p);
                if (redemption == null)
                    return Refuse("This redemption can no longer be changed.");
                double amount;
                string error = RedeemError(p, f["amount"], redemption.Amount, out amount);
                if (error != null)
                    return Refuse(error);
                p.Real += redemption.Amount - amount;
                redemption.Amount = amount;
                redemption.Date = DateTime.Now;
                return Reply(true, new { error = "", msg = "Your redemption is changed to " + Money(amount) + "." });
            });
            Cashier("api/cashier/scratch-card", ScratchCardRequest);
            Cashier("api/cashier/history/purchase", (f, p) => Reply(true, new
            {
                error = "", purchase_summary_list = Store.Purchases.Where(x => x.PlayerId == p.Id).OrderByDescending(x => x.Date)
                    .Select(x => new { date = Day(x.Date), chips = Money(x.Amount), payment_mode = x.PaymentMode, status = x.Status }).ToList(),
            }));
            Cashier("api/cashier/history/redeem", (f, p) => Reply(true, new
            {
                error = "", redeem_summary_list = Store.Redemptions.Where(r => r.PlayerId == p.Id).OrderByDescending(r => r.Date)
                    .Select(r => new { date = Day(r.Date), requested = Money(r.Amount), deducted = "0", chips = Money(r.Amount), redeem_mode = r.Mode, status = r.Status }).ToList(),
            }));
            Cashier("api/cashier/history/pending-redeem", (f, p) => Reply(true, new
            {
                error = "", redeem_block_status = "", pending_redeems_list = Store.Redemptions.Where(r => r.PlayerId == p.Id && r.Status == "Pending")
                    .Select(r => new { date = Day(r.Date), chips = Money(r.Amount), redeem_id = r.Id.ToString(Invariant), redeem_mode = r.Mode }).ToList(),
            }));
            Cashier("api/cashier/history/tds", (f, p) => Reply(true, new
            {
                error = "", tds_summary_list = Store.Tds.Where(t => t.PlayerId == p.Id).Select(t => new { date = Day(t.Date), amount = Money(t.Amount) }).ToList(),
            }));
            Cashier("api/cashier/history/deposit-bonus", (f, p) => Reply(true, new
            {
                error = "", trans_details_list = Store.Bonuses.Where(b => b.PlayerId == p.Id && b.Code != "")
                    .Select(b => new { date = Day(b.Date), chips = Money(b.Deposit), bonus_amount = Money(b.Chips), bonus_code = b.Code }).ToList(),
            }));
            Cashier("api/cashier/history/other-bonus", (f, p) => Reply(true, new
            {
                error = "", other_bonus_summary_list = Store.Bonuses.Where(b => b.PlayerId == p.Id && b.Code == "")
                    .Select(b => new { date = Day(b.Date), chips = Money(b.Chips), chip_type = b.ChipType, status = "Credited" }).ToList(),
            }));
        }

        /// <summary>A cashier path: answered for the player whose web token the form carries, else
        /// refused with invalidwebtoken.</summary>
        private void Cashier(string path, Func<WebForm, Player, object> answer)
        {
            routes[path] = f =>
            {
                var player = Store.CheckWebToken(f["user_id"], f["web_token"]);
                return player == null ? Refuse("invalidwebtoken") : answer(f, player);
            };
        }

        /// <summary>The fields with res_get true and status "true" or "false".</summary>
        private static JObject Reply(bool ok, object fields)
        {
            var reply = JObject.FromObject(fields);
            reply["res_get"] = true;
            reply["status"] = ok ? "true" : "false";
            return reply;
        }

        private static JObject Refuse(string error)
        {
            return Reply(false, new { error, msg = error });
        }

        // ---- billing and profile ----

        private object UpdateBilling(WebForm f, Player p)
        {
            string first = f["first_name"].Trim(), last = f["last_name"].Trim(), mobile = f["mobile"].Trim();
            if (first == "" || last == "")
                return Refuse("Please enter your first and last name.");
            if (!IsMobile(mobile))
                return Refuse("Please enter a valid 10 digit mobile number.");
            if (TakenByOther(p, null, mobile))
                return Refuse("This mobile number is registered to another account.");
            var profile = Store.ProfileOf(p);
            profile.FirstName = first;
            profile.LastName = last;
            if (mobile != p.Mobile)
            {
                p.Mobile = mobile;
                profile.MobileVerified = false;
            }
            return Reply(true, new { error = "", msg = "Your billing details are saved." });
        }

        private string StateName(string stateId)
        {
            return Store.States.Where(s => s.Id == stateId).Select(s => s.Name).FirstOrDefault() ?? "";
        }

        /// <summary>The profile as the app reads it; a verified PAN is pan_verification "0".</summary>
        private object ProfileFields(Player p)
        {
            var profile = Store.ProfileOf(p);
            return new
            {
                error = "", firstname = profile.FirstName, lastname = profile.LastName, email = p.Email, gender = profile.Gender, dob = profile.Dob,
                mobile = p.Mobile, alternate_number = profile.AlternateNumber, pan_number = profile.Pan, pan_verification = profile.PanVerified ? "0" : "1",
                callfrom = profile.CallFrom, callto = profile.CallTo, address = profile.Address, city = profile.City, pincode = profile.Pincode,
                state = StateName(profile.StateId), state_list = Store.States.Select(s => new { state_id = s.Id, state_name = s.Name }).ToList(),
                country = profile.Country, preferred_number = profile.PreferredNumber,
                email_status = profile.EmailVerified ? "active" : "inactive", mobile_verification = profile.MobileVerified ? "1" : "0",
            };
        }

        /// <summary>Changes only the fields sent; a new e-mail, mobile or PAN is unverified.</summary>
        private object UpdateProfile(WebForm f, Player p)
        {
            var profile = Store.ProfileOf(p);
            DateTime birthday = default(DateTime);
            if (f.Has("email") && (!f["email"].Contains("@") || TakenByOther(p, f["email"], null)))
                return Refuse("This e-mail is not valid or is registered to another account.");
            if (f.Has("mobileNo") && (!IsMobile(f["mobileNo"]) || TakenByOther(p, null, f["mobileNo"])))
                return Refuse("This mobile number is not valid or is registered to another account.");
            if (f.Has("pan_number") && !System.Text.RegularExpressions.Regex.IsMatch(f["pan_number"], "^[A-Z]{5}[0-9]{4}[A-Z]$"))
                return Refuse("Please enter a valid PAN.");
            if (f.Has("birthdate") && !DateTime.TryParseExact(f["birthdate"], new[] { "dd-MM-yyyy", "yyyy-MM-dd", "d MMM, yyyy" }, Invariant, DateTimeStyles.None, out birthday))
                return Refuse("Please enter your date of birth.");
            if (f.Has("stateId") && Store.States.All(s => s.Id != f["stateId"]))
                return Refuse("Please choose your state.");
            if (f.Has("email") && !string.Equals(f["email"], p.Email, StringComparison.OrdinalIgnoreCase))
            {
                p.Email = f["email"];
                profile.EmailVerified = false;
            }
            if (f.Has("mobileNo") && f["mobileNo"] != p.Mobile)
            {
                p.Mobile = f["mobileNo"];
                profile.MobileVerified = false;
            }
            if (f.Has("pan_number") && f["pan_number"] != profile.Pan)
            {
                profile.Pan = f["pan_number"];
                profile.PanVerified = false;
            }
            if (f.Has("birthdate"))
                profile.Dob = birthday.ToString("yyyy-MM-dd", Invariant);
            profile.FirstName = f.Has("firstName") ? f["firstName"] : profile.FirstName;
            profile.LastName = f.Has("lastName") ? f["lastName"] : profile.LastName;
            profile.Gender = f.Has("gender") ? f["gender"] : profile.Gender;
            profile.AlternateNumber = f.Has("alternateMobileNo") ? f["alternateMobileNo"] : profile.AlternateNumber;
            profile.CallFrom = f.Has("goodTime1") ? f["goodTime1"] : profile.CallFrom;
            profile.CallTo = f.Has("goodTime2") ? f["goodTime2"] : profile.CallTo;
            profile.Address = f.Has("address") ? f["address"] : profile.Address;
            profile.City = f.Has("city") ? f["city"] : profile.City;
            profile.StateId = f.Has("stateId") ? f["stateId"] : profile.StateId;
            profile.Pincode = f.Has("pincode") ? f["pincode"] : profile.Pincode;
            profile.Country = f.Has("country") ? f["country"] : profile.Country;
            profile.PreferredNumber = f.Has("prefer") ? f["prefer"] : profile.PreferredNumber;
            return Reply(true, new { error = "", msg = "Your profile is updated." });
        }

        // ---- buying chips ----

        private IEnumerable<BonusCode> ValidCodes()
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd", Invariant);
            return Store.BonusCodes.Where(c => string.CompareOrdinal(c.ValidTo ?? "", today) >= 0);
        }

        /// <summary>The bonus code the text names, when it is still good; else null.</summary>
        private BonusCode ValidCode(string text)
        {
            return ValidCodes().FirstOrDefault(c => string.Equals(c.Code, (text ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Why the amount cannot be bought, or null.</summary>
        private string PurchaseError(string text, string bonusCode, out double amount)
        {
            if (!TryNumber(text, out amount) || amount <= 0)
                return "Please enter a valid amount.";
            if (amount > Math.Max(Store.CardLimit, Store.NoncardLimit))
                return "You can add at most " + Money(Math.Max(Store.CardLimit, Store.NoncardLimit)) + " at once.";
            if (bonusCode.Trim() != "" && ValidCode(bonusCode) == null)
                return "The bonus code " + bonusCode.Trim() + " is not valid.";
            return null;
        }

        /// <summary>A pending purchase: the payment that follows names it by its id.</summary>
        private Purchase NewPurchase(Player p, double amount, string bonusCode)
        {
            var purchase = new Purchase
            {
                Id = Store.NextId(Store.Purchases.Select(x => x.Id), 1001), PlayerId = p.Id, Amount = amount,
                BonusCode = ValidCode(bonusCode)?.Code ?? "", Date = DateTime.Now,
            };
            Store.Purchases.Add(purchase);
            return purchase;
        }

        private object BuyChips(WebForm f, Player p)
        {
            double amount;
            string error = PurchaseError(f["amount"], f["bonuscode"], out amount);
            if (error != null)
                return Refuse(error);
            var purchase = NewPurchase(p, amount, f["bonuscode"]);
            var last = Store.Purchases.LastOrDefault(x => x.PlayerId == p.Id && x.PaymentMode != "");
            var code = ValidCode(purchase.BonusCode);
            return Reply(true, new
            {
                error = "", amount = Money(amount), transaction_history_id = purchase.Id, noncard_limit = Money(Store.NoncardLimit),
                card_limit = Money(Store.CardLimit), bonuscode = purchase.BonusCode,
                bank_list = Store.Banks.Select(b => new { bank_id = b.Id, bank_name = b.Name }).ToList(),
                last_payment_mode = last?.PaymentMode ?? "", last_bank_id = last?.BankCode ?? "", last_card_type = last?.CardType ?? "",
                bonuscode_details = (code == null ? new List<BonusOffer>() : code.Offers).Select(o => new
                {
                    chip_type = o.ChipType, offer_type = o.OfferType, chips = Money(o.Chips), max_chips = Money(o.MaxChips),
                    cc_offer = Money(o.CcOffer), dc_offer = Money(o.CcOffer), net_offer = Money(o.CcOffer), wallet_offer = Money(o.CcOffer), wallet_id = "",
                }).ToList(),
                promocode_details = new object[0],
            });
        }

        /// <summary>A first purchase, named by user name and opened without a web token.</summary>
        private object NewBuyChips(WebForm f)
        {
            var player = Store.FindPlayer(f["username"]);
            double amount;
            if (player == null || player.Robot || PurchaseError(f["amount"], f["bonuscode"], out amount) != null)
                return new { status = false };
            var purchase = NewPurchase(player, amount, f["bonuscode"]);
            return new { status = true, amount = Money(amount), transaction_history_id = purchase.Id, noncard_limit = Money(Store.NoncardLimit) };
        }

        private object ValidateBonusCode(WebForm f)
        {
            var code = ValidCode(f["bonuscode"]);
            if (code == null)
                return new { status = false, error = "The bonus code " + f["bonuscode"].Trim() + " is not valid." };
            Func<double, object> offers = amount =>
            {
                var list = code.Offers.Where(o => o.DepositStart <= amount).Select(o => new
                {
                    chip_type = o.ChipType, offer_type = o.OfferType, deposit_start = Money(o.DepositStart), chips = Money(o.Chips),
                    cc_offer = Money(o.CcOffer), max_chips = Money(o.MaxChips),
                }).ToList();
                return list.Count == 0 ? null : list;
            };
            return new
            {
                status = true, error = "",
                bonuscode_details = new { Amount50 = offers(50), Amount100 = offers(100), Amount200 = offers(200), Amount500 = offers(500), Amount1000 = offers(1000) },
            };
        }

        private Purchase OpenPurchase(WebForm f, Player p)
        {
            return Store.Purchases.FirstOrDefault(x => x.PlayerId == p.Id && x.Status == "Pending" && x.Id.ToString(Invariant) == f["txn_id"]);
        }

        /// <summary>The gateway form for the purchase: it posts to this server's gateway stand-in.</summary>
        private JObject PaymentFields(Player p, Purchase purchase)
        {
            var profile = Store.ProfileOf(p);
            string txnid = purchase.Id.ToString(Invariant), amount = purchase.Amount.ToString("0.00", Invariant);
            return Reply(true, new
            {
                error = "", txnid, key = Store.MerchantKey, amount, firstname = profile.FirstName, email = p.Email, phone = p.Mobile, productinfo = "Chips",
                hash = Store.Hash(string.Join("|", Store.MerchantKey, txnid, amount, "Chips", profile.FirstName, p.Email)),
                action = BaseUrl + "gateway/" + purchase.PaymentMode, surl = BaseUrl + "gateway/return", furl = BaseUrl + "gateway/return",
                pg_url = "", citrusCustomParamCount = 0,
            });
        }

        private object PaymentMethod(WebForm f, Player p)
        {
            var purchase = OpenPurchase(f, p);
            string mode = f["payment_mode"];
            if (purchase == null)
                return Refuse("This purchase is no longer open; please start again.");
            if (!PaymentModes.Contains(mode))
                return Refuse("Please choose how to pay.");
            double limit = mode.EndsWith("_card") ? Store.CardLimit : Store.NoncardLimit;
            if (purchase.Amount > limit)
                return Refuse("You can pay at most " + Money(limit) + " this way.");
            purchase.PaymentMode = mode;
            purchase.CardType = f["card_type"];
            purchase.BankCode = mode == "wallet" ? f["wallet_type"] : mode == "upi" ? f["upi_vpa"] : f["bank_code"];
            return PaymentFields(p, purchase);
        }

        /// <summary>A card payment whose page (pg_url) needs no form of its own.</summary>
        private object TechProcessPayment(WebForm f, Player p)
        {
            var purchase = OpenPurchase(f, p);
            int month, year;
            if (purchase == null)
                return Refuse("This purchase is no longer open; please start again.");
            if (f["ccnum"].Length < 12 || !f["ccnum"].All(char.IsDigit) || f["ccvv"].Length < 3 || !f["ccvv"].All(char.IsDigit)
                || !int.TryParse(f["ccexpmon"], out month) || !int.TryParse(f["ccexpyr"], out year) || month < 1 || month > 12
                || new DateTime(year < 100 ? 2000 + year : year, month, 1).AddMonths(1) <= DateTime.Now)
                return Refuse("Please check your card details.");
            if (purchase.Amount > Store.CardLimit)
                return Refuse("You can pay at most " + Money(Store.CardLimit) + " by card.");
            purchase.PaymentMode = "credit_card";
            var reply = PaymentFields(p, purchase);
            reply["pg_url"] = BaseUrl + "gateway/techprocess?txnid=" + reply["txnid"] + "&amount=" + reply["amount"];
            return reply;
        }

        // ---- redeeming ----

        private object RedeemInfo(WebForm f, Player p)
        {
            var profile = Store.ProfileOf(p);
            var account = new { deposite = "0", real_chips = Money(p.Real), promo_chips = Money(p.Promo) };
            var user = new { firstname = profile.FirstName, lastname = profile.LastName, mobile = p.Mobile, mobile_verification = profile.MobileVerified ? "1" : "0" };
            string flag = "", msg = "";
            if (profile.FirstName == "" || profile.LastName == "" || !profile.MobileVerified)
            {
                flag = "billing";
                msg = "Please complete and verify your billing details to redeem.";
            }
            else if (profile.Address == "" || profile.City == "" || profile.Pincode == "" || profile.StateId == "")
            {
                flag = "incomplete";
                msg = "Please complete your address in My Profile to redeem.";
            }
            string pan = profile.Pan == "" ? "Redeeming more than " + Money(Store.PanLimit) + " needs your PAN in My Profile." : "";
            return Reply(flag == "", new { flag, msg, error = "", pan_required = pan, user_acc_info = account, user_profile = user });
        }

        /// <summary>Why the amount cannot be redeemed (free: chips the request gives back), or null.</summary>
        private string RedeemError(Player p, string text, double free, out double amount)
        {
            if (!TryNumber(text, out amount) || amount <= 0)
                return "Please enter a valid amount.";
            if (amount < Store.MinRedeem)
                return "You can redeem " + Money(Store.MinRedeem) + " or more.";
            if (amount > p.Real + free)
                return "You cannot redeem more than your balance of " + Money(p.Real + free) + ".";
            if (amount > Store.PanLimit && Store.ProfileOf(p).Pan == "")
                return "Please add your PAN in My Profile to redeem more than " + Money(Store.PanLimit) + ".";
            return null;
        }

        private object RedeemMode(WebForm f, Player p)
        {
            double amount = 0;
            string error = f["mode"] != "online" && f["mode"] != "cheque" ? "Please choose how to redeem." : RedeemError(p, f["amount"], 0, out amount);
            if (error != null)
                return Refuse(error);
            var profile = Store.ProfileOf(p);
            return Reply(true, new
            {
                error = "", msg = "", amount = Money(amount), bank_list = Store.Banks.Select(b => new { bank_id = b.Id, bank_name = b.Name }).ToList(),
                state_list = Store.States.Select(s => new { state_id = s.Id, state_name = s.Name }).ToList(),
                user_banking_info = new
                {
                    first_name = profile.FirstName, last_name = profile.LastName, account_number = profile.AccountNumber, branch_name = profile.BranchName,
                    IFSC = profile.Ifsc, bank_name = profile.BankId, account_type = profile.AccountType, mobile = p.Mobile, address = profile.Address,
                    city = profile.City, pincode = profile.Pincode, state_id = profile.StateId,
                },
            });
        }

        /// <summary>Takes the chips and records a pending redemption.</summary>
        private JObject Redeem(Player p, double amount, string mode)
        {
            p.Real -= amount;
            Store.Redemptions.Add(new Redemption
            {
                Id = Store.NextId(Store.Redemptions.Select(r => r.Id), 5001), PlayerId = p.Id, Amount = amount, Mode = mode, Date = DateTime.Now,
            });
            return Reply(true, new { error = "", msg = "Your request to redeem " + Money(amount) + " is received." });
        }

        private object RedeemOnline(WebForm f, Player p)
        {
            double amount;
            string account = f["account_number"].Trim(), ifsc = f["IFSC"].Trim().ToUpperInvariant();
            string error = RedeemError(p, f["amount"], 0, out amount)
                ?? (account == "" || account.Length > 30 || !account.All(char.IsLetterOrDigit) ? "Please enter your account number." : null)
                ?? (ifsc.Length != 11 ? "Please enter your branch's 11 character IFSC." : null)
                ?? (Store.Banks.All(b => b.Id != f["bank_id"]) ? "Please choose your bank." : null);
            if (error != null)
                return Refuse(error);
            var profile = Store.ProfileOf(p);
            profile.AccountNumber = account;
            profile.BankId = f["bank_id"];
            profile.AccountType = f["account_type"];
            profile.Ifsc = ifsc;
            profile.BranchName = f["branch_name"].Trim();
            return Redeem(p, amount, "online");
        }

        private object RedeemCheque(WebForm f, Player p)
        {
            double amount;
            string pincode = f["pincode"].Trim();
            string error = RedeemError(p, f["amount"], 0, out amount)
                ?? (!IsMobile(f["mobile"].Trim()) ? "Please enter a valid mobile number." : null)
                ?? (f["address"].Trim() == "" || f["city"].Trim() == "" ? "Please enter the address to send the cheque to." : null)
                ?? (pincode.Length != 6 || !pincode.All(char.IsDigit) ? "Please enter a 6 digit pincode." : null)
                ?? (Store.States.All(s => s.Id != f["state_id"]) ? "Please choose your state." : null);
            if (error != null)
                return Refuse(error);
            var profile = Store.ProfileOf(p);
            profile.Address = f["address"].Trim();
            profile.City = f["city"].Trim();
            profile.Pincode = pincode;
            profile.StateId = f["state_id"];
            return Redeem(p, amount, "cheque");
        }

        private Redemption PendingRedemption(WebForm f, Player p)
        {
            return Store.Redemptions.FirstOrDefault(r => r.PlayerId == p.Id && r.Status == "Pending" && r.Id.ToString(Invariant) == f["redeem_id"]);
        }

        // ---- scratch cards ----

        /// <summary>With bonus_conf empty, looks the code up; with it set, claims the card's chips
        /// as promo chips. The balance the app shows is the real chips'.</summary>
        private object ScratchCardRequest(WebForm f, Player p)
        {
            var card = Store.ScratchCards.FirstOrDefault(c => string.Equals(c.Code, f["code"].Trim(), StringComparison.OrdinalIgnoreCase));
            if (card == null || card.ClaimedBy != 0)
                return Refuse("This scratch card code is not valid or has been used.");
            if (f["bonus_conf"] == "")
                return Reply(true, new { error = "", msg = "This card gives you " + Money(card.Amount) + " bonus chips.", bonus_code = card.Code, bonus_amount = Money(card.Amount), balance = Money(p.Real) });
            card.ClaimedBy = p.Id;
            p.Promo += card.Amount;
            var bonus = new BonusRecord { Id = Store.NextId(Store.Bonuses.Select(b => b.Id), 1), PlayerId = p.Id, Date = DateTime.Now, Chips = card.Amount };
            Store.Bonuses.Add(bonus);
            return Reply(true, new
            {
                error = "", msg = Money(card.Amount) + " bonus chips are added to your account.", bonus_code = card.Code, bonus_amount = Money(card.Amount),
                balance = Money(p.Real), transaction_info = new { id = bonus.Id.ToString(Invariant), modified_on = bonus.Date.ToString("yyyy-MM-dd HH:mm:ss", Invariant) },
            });
        }
    }
}
