using System;
using MonoRummy.Global;
using MonoRummy.PG;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The checks the card and UPI payment screens make before a payment is sent.
    /// </summary>
    public class CardChecksTests
    {
        [Fact]
        public void CardNumberPassesOnlyWithKnownBrandAndLuhnChecksum()
        {
            Assert.True(CreditCardUtil.IsCardNumberValid("4111 1111 1111 1111"));
            Assert.False(CreditCardUtil.IsCardNumberValid("4111 1111 1111 1112"));
            Assert.False(CreditCardUtil.IsCardNumberValid("9111 1111 1111 1111"));

            Assert.Equal(CardType.VISA, CreditCardUtil.findCardType("4111111111111111"));
            Assert.Equal(CardType.MasterCard, CreditCardUtil.findCardType("5555555555554444"));
            Assert.Equal(CardType.Amex, CreditCardUtil.findCardType("378282246310005"));
            Assert.Equal(CardType.Unknown, CreditCardUtil.findCardType("411111111111"));
        }

        [Fact]
        public void CardExpiryIsJudgedByServerClock()
        {
            GlobalApp.Current.ServerDateTime = new DateTime(2031, 6, 15, 10, 0, 0);

            Assert.False(CreditCardUtil.validateCardExpiry(CreditCardUtil.cardExpiryVal("05/2031")));
            Assert.True(CreditCardUtil.validateCardExpiry(CreditCardUtil.cardExpiryVal("06/2031")));
            Assert.True(CreditCardUtil.validateCardExpiry(CreditCardUtil.cardExpiryVal("07/2031")));
            Assert.False(CreditCardUtil.validateCardExpiry(CreditCardUtil.cardExpiryVal("13/2031")));
        }

        [Fact]
        public void CardCodeLengthIsTheBrandsOwn()
        {
            Assert.True(CreditCardUtil.validateCardCVC("1234", CardType.Amex));
            Assert.True(CreditCardUtil.validateCardCVC("123", CardType.VISA));
            Assert.False(CreditCardUtil.validateCardCVC("1234", CardType.VISA));
        }

        [Fact]
        public void UpiAddressNeedsLowercaseHandleAfterAt()
        {
            Assert.True(UpiUtil.ValidateVpa("player.one@okbank"));
            Assert.False(UpiUtil.ValidateVpa("player.one@OKBANK"));
            Assert.False(UpiUtil.ValidateVpa("p@okbank"));
            Assert.False(UpiUtil.ValidateVpa("player.one"));
        }
    }
}
