/*
 * Validates and formats one card entry field as the user types. Each field gets its own watcher,
 * and the errorCheck string chooses which checks apply. OnTextChanged sends each edit to the
 * number, name, expiry or CVV check; these set an error on the field and take focus, and the
 * number check also picks a brand icon and a maximum length. For the "Card Number" field,
 * AfterTextChanged then reformats the text and trims it to that length, so it depends on the limit
 * that numberCheck wrote during the same edit.
 */
using Android.App;
using Android.Graphics;
using Android.Text;
using Android.Widget;
using System;
using System.Linq;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.Cashier
{
    public class CreditCardTextWatcher : Java.Lang.Object, ITextWatcher
    {
        EditText editCard = null;
        /// <summary>
        /// Matched case-sensitively against "Card Number", "Card Name", "Expiry" and "Cvv"; any
        /// other value makes the watcher do nothing.
        /// </summary>
        string errorCheck = "";
        Activity mActivity = null;
        /// <summary>
        /// Maximum text length including separators, written by numberCheck; it holds 0 until the
        /// first number check sets it.
        /// </summary>
        int limit;
        public CreditCardTextWatcher(EditText editCard, string errorCheck, Activity mActivity)
        {
            this.editCard = editCard;
            this.errorCheck = errorCheck;
            this.mActivity = mActivity;
        }
        /// <summary>
        /// Android calls this after OnTextChanged for the same edit, so limit already reflects the
        /// current digits unless numberCheck returned early or threw.
        /// </summary>
        public void AfterTextChanged(IEditable s)
        {
            if (this.errorCheck == "Card Number")
            {
                if (s.Length() > 0)
                {
                    // Only text matching CODE_PATTERN is rewritten; anything else is left exactly
                    // as typed.
                    if (System.Text.RegularExpressions.Regex.IsMatch(s.ToString(), MonoRummy.PG.CreditCardUtil.CODE_PATTERN))
                    {
                        string CardNumber = MonoRummy.PG.CreditCardUtil.formatNumbersAsCode(MonoRummy.PG.CreditCardUtil.NormalizeCardNumber(s.ToString()));
                        // Setting Text below would raise this watcher's callbacks again for the
                        // same field; detaching first keeps the rewrite from re-entering this
                        // method, and reattaching afterwards restores checking for the next
                        // keystroke.
                        editCard.RemoveTextChangedListener(this);
                        // For example, with limit 19 and a longer formatted string, only the first
                        // 19 characters are kept and the cursor is placed after them.
                        if (CardNumber.Length > limit)
                        {
                            editCard.Text = CardNumber.Substring(0, limit);
                            editCard.SetSelection(limit);
                        }
                        else
                        {
                            editCard.Text = CardNumber;
                            editCard.SetSelection(CardNumber.Length);
                        }
                        editCard.AddTextChangedListener(this);
                    }
                }
            }
        }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
            //  DO NOTHING
        }

        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            switch (errorCheck)
            {
                case "Card Number":
                    numberCheck(s, start, before, count);
                    break;
                case "Card Name":
                    nameCheck(s, start, before, count);
                    break;
                case "Expiry":
                    expiryCheck(s, start, before, count);
                    break;
                case "Cvv":
                    cvvCheck(s, start, before, count);
                    break;
            }
        }

        private void nameCheck(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            // Whitespace-only input counts as empty, so "   " is flagged just like an empty field.
            if (string.IsNullOrEmpty(s.ToString().Trim()))
            {
                editCard.Error = @"Enter the Name on the Card ";
                editCard.RequestFocus();
            }
        }

        /// <summary>
        /// The name is looked up as a drawable resource; GetIdentifier returns 0 when no such
        /// resource exists, which sends control to the branch that clears the icons.
        /// </summary>
        private void CardNumberIcon(string cardName)
        {
            int resID = mActivity.Resources.GetIdentifier(cardName, "drawable", mActivity.PackageName);
            if (resID > 0)
            {
                // The brand image goes on the right side of the field and the other three sides
                // are cleared.
                editCard.SetCompoundDrawablesWithIntrinsicBounds(null, null, mActivity.Resources.GetDrawable(resID), null);
            }
            else
            {
                editCard.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);
            }
        }

        private void numberCheck(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            var cardNumber = "";
            // With more than 16 digits, ignoring spaces, the icon and limit are left as they were.
            if (s.ToString().Replace(" ", "").Length > 16)
            {
                return;
            }

            if (s.ToString().Contains(" "))
            {
                cardNumber = s.ToString().Replace(" ", "");
            }
            else
            {
                cardNumber = s.ToString();
            }

            try
            {
                // Icons change only at these lengths and only when before is 0, meaning characters
                // were added. Typing "4" shows the visa icon; "52" shows mastercard; "37" clears
                // the icon; "41" keeps the visa icon because it starts with 4.
                if (cardNumber.Length == 1 && before == 0)
                {
                    if (cardNumber == "4")
                    {
                        CardNumberIcon("visa");
                    }

                }
                else if (cardNumber.Length == 2 && before == 0)
                {
                    if (Int16.Parse(cardNumber) >= 51 && Int16.Parse(cardNumber) <= 55)
                    {
                        CardNumberIcon("mastercard");
                    }
                    else if (!cardNumber.StartsWith("4"))
                    {
                        CardNumberIcon(null);
                    }
                }
                else if (cardNumber.Length == 0 && before == 1)
                {
                    // Deleting the last remaining digit (length 0, one character removed) clears
                    // the icon.
                    CardNumberIcon(null);
                }

                var type = MonoRummy.PG.CreditCardUtil.findCardType(cardNumber);
                if (type != MonoRummy.PG.CardType.Unknown)
                {
                    // One extra character is allowed per started group of four digits to leave
                    // room for separators. For example, 10 digits give ceil(10/4) = 3, and if the
                    // longest entry for the type has length 16, limit becomes 19.
                    int spaces = (int)Math.Ceiling((double)cardNumber.Length / 4);
                    var limitList = MonoRummy.PG.CreditCardUtil.cardFromType(type);
                    if (limitList != null && limitList.Count > 0)
                    {
                        limit = limitList.Max(r => r.Length) + spaces;
                        editCard.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(limit) });
                    }
                }
                else
                {
                    // An unrecognised type gets a fixed cap of 20 characters.
                    limit = 20;
                    editCard.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(20) });
                }
            }
            catch (Exception)
            {
                // Int16.Parse throws when the two characters are not digits; control lands here,
                // the icons are cleared, and the length limit is not updated for this edit.
                editCard.SetCompoundDrawables(null, null, null, null);
            }
        }

        /// <summary>
        /// Setting Text in this method does not detach the watcher, so each rewrite re-enters
        /// OnTextChanged. The re-entrant call sees before equal to the old length rather than 0, so
        /// neither insertion branch fires again. For example, typing "12" sets "12/", whose
        /// re-entry has length 3, before 2 and a slash at index 2.
        /// </summary>
        private void expiryCheck(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            var formattedDate = s.ToString();
            if (formattedDate.Length == 2 && before == 0)
            {
                // For example, "13" or "00" is flagged and no slash is added. Non-digit input is
                // flagged the same way.
                if (!int.TryParse(formattedDate, out int month) || month < 1 || month > 12)
                {
                    editCard.Error = @"Enter a valid month";
                    editCard.RequestFocus();
                }
                else
                {
                    formattedDate += "/";
                    editCard.Text = formattedDate;
                    editCard.SetSelection(formattedDate.Length);
                }
            }
            else if (formattedDate.Length == 3 && before == 0 && formattedDate[2] != '/')
            {
                // A year digit after a valid month gets the slash inserted before it. Any other
                // third character with no slash yet is dropped, leaving only the two month digits.
                if (char.IsDigit(formattedDate[2]) && int.TryParse(formattedDate.Substring(0, 2), out int typedMonth) && typedMonth >= 1 && typedMonth <= 12)
                {
                    formattedDate = formattedDate.Insert(2, "/");
                    editCard.Text = formattedDate;
                    editCard.SetSelection(formattedDate.Length);
                }
                else
                {
                    editCard.Text = formattedDate.Substring(0, 2);
                    // After truncation, formattedDate still has length 3, so the cursor goes to
                    // index 2, the end of the kept month digits.
                    editCard.SetSelection(formattedDate.Length - 1);
                    editCard.Error = @"Enter a valid month";
                    editCard.RequestFocus();
                }
            }
            else if ((formattedDate.Length == 4 && before == 1) || (formattedDate.Length == 5 && before == 0))
            {
                // The text after index 3 is passed through formatExpiryDate and compared with the
                // four-digit current year; a year that is not a number is flagged the same way.
                if (!int.TryParse(MonoRummy.PG.CreditCardUtil.formatExpiryDate(formattedDate.Substring(3)), out int year) || year < DateTime.Now.Year)
                {
                    // Reached when the fifth character is typed, or when one character is deleted
                    // from five, for example "12/25" backspaced to "12/2".
                    editCard.Error = @"Enter a valid year";
                    editCard.RequestFocus();
                }
            }
            // Evaluated independently of the branches above, so clearing the field always shows
            // this prompt.
            if (formattedDate.Length == 0)
            {
                editCard.Error = @"Please enter expiry date";
                editCard.RequestFocus();
            }
        }

        private void cvvCheck(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            // The CVV is checked only for emptiness; its length and characters are not examined
            // here.
            if (s.Length() == 0)
            {
                editCard.Error = @"Please enter CVV";
                editCard.RequestFocus();
            }
        }
    }
}
