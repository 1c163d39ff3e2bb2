/*
 * Parses the server's delimited text into game model objects and writes cards back to text.
 * gameInfo splits a 24-field pipe record and hands each field to the matching parser here: cards,
 * players, points, chat and preferences. Most parsers return null for empty input or a
 * case-insensitive "NULL". A field that is missing or not a number throws from ElementAt or
 * Convert, so a short or malformed record aborts the whole parse. CardToString and
 * HandCardsToString produce lowercase tokens that stringTocard and StringToHandCards read back to
 * the same values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using rummy;
using System.Numerics;
using System.Dynamic;
using MonoRummy.Constants;
using common;
using MonoRummy.Model.common;

namespace MonoRummy.Converter
{
    public class SFSConverter
    {
        /// <summary>
        /// The response is one flat comma list with nine fields per seat: player id, seat id, name,
        /// occupied, avatar, chips, isRebuy, isRebuyAllowed and isRebuyOffered. The index i runs
        /// across seat boundaries, so "5,2,Ann,1,a1,100.5,0,1,0" gives one seat: player 5, seat 2,
        /// 100.5 chips, rebuy allowed. A field count that is not a multiple of nine makes ElementAt
        /// throw ArgumentOutOfRangeException on the partial last group.
        /// </summary>
        public static List<Seat> seats(string response)
        {
            List<Seat> seats = new List<Seat>();
            String[] sUserInfo = response.Split(',');
            int i = 0;

            while (i < sUserInfo.Length)
            {
                Seat RecvdSeat = new Seat();
                RecvdSeat.setplayerId(Convert.ToInt32(sUserInfo.ElementAt(i++)));
                RecvdSeat.setseatId(Convert.ToInt32(sUserInfo.ElementAt(i++)));
                RecvdSeat.setplayerName((Convert.ToString(sUserInfo.ElementAt(i))));
                i++;
                // A flag is true only when its text is exactly "1". Any other text, "true"
                // included, gives false.
                RecvdSeat.setoccupied(
                    Convert.ToBoolean(sUserInfo.ElementAt(i++) == "1" ? true : false));
                RecvdSeat.setavatar(Convert.ToString(sUserInfo.ElementAt(i++)));
                // Chips are parsed with the invariant culture, so "." is the decimal point
                // whatever the device locale.
                RecvdSeat.setchips(Convert.ToDouble(sUserInfo.ElementAt(i++), CultureInfo.InvariantCulture));
                RecvdSeat.setisRebuy(Convert.ToBoolean(sUserInfo.ElementAt(i++) == "1" ? true : false));
                RecvdSeat.setisRebuyAllowed(Convert.ToBoolean(sUserInfo.ElementAt(i++) == "1" ? true : false));
                RecvdSeat.setisRebuyOffered(Convert.ToBoolean(sUserInfo.ElementAt(i++) == "1" ? true : false));

                seats.Add(RecvdSeat);
            }
            return seats;
        }

        /// <summary>
        /// Only a response that splits into exactly 24 pipe fields is read. Any other count returns
        /// a new GameInfo with none of these fields assigned, so callers cannot tell a rejected
        /// record from an empty one by the return value. Fields 0 and 1 are stored both parsed and
        /// as raw text, and fields 5, 6, 12, 13 and 14 go to the parsers below.
        /// </summary>
        public static GameInfo gameInfo(String Response)
        {
            GameInfo gameInfo = new GameInfo();
            String[]
            sGameInfo = Response.Split('|');
            if (sGameInfo.Length == 24)
            {
                gameInfo.JokerStr = Convert.ToString(sGameInfo.ElementAt(0));
                gameInfo.cutJoker = SFSConverter.stringTocard(sGameInfo.ElementAt(0));
                gameInfo.discardedCard = SFSConverter.stringTocard(sGameInfo.ElementAt(1));
                gameInfo.DiscardedString = Convert.ToString(sGameInfo.ElementAt(1));
                gameInfo.whoseTurnId = Convert.ToInt32(sGameInfo.ElementAt(2));
                gameInfo.roundId = Convert.ToInt32(sGameInfo.ElementAt(3));
                gameInfo.turnTime = Convert.ToInt32(sGameInfo.ElementAt(4));
                gameInfo.PlayersInfo = SFSConverter.stringToplayerInfo(sGameInfo.ElementAt(5));
                gameInfo.PointsInfo = SFSConverter.stringToPoints(sGameInfo.ElementAt(6));
                gameInfo.HandCards = SFSConverter.StringToHandCards(sGameInfo.ElementAt(7), " from game info");
                // CardArray keeps the raw comma tokens of field 7 in the same order as HandCards,
                // so index i names the same card in both. When field 7 is empty or "NULL",
                // HandCards is null but CardArray still holds one token, "" or "NULL".
                gameInfo.CardArray = sGameInfo.ElementAt(7).ToString().Split(',').ToList<String>();
                gameInfo.gameTimer = Convert.ToInt32(sGameInfo.ElementAt(8));
                gameInfo.meldTimer = Convert.ToInt32(sGameInfo.ElementAt(9));
                gameInfo.gameState = sGameInfo.ElementAt(10);
                // Fields 11 and 16 count as true only on "1", while fields 21 to 23 below count as
                // true on "TRUE" in any case. The two flag encodings must not be swapped.
                if (sGameInfo.ElementAt(11) == "1")
                    gameInfo.requestedTopup = true;
                else
                    gameInfo.requestedTopup = false;
                gameInfo.DealerChat = stringTochat(sGameInfo.ElementAt(12));
                gameInfo.UserChat = stringTochat(sGameInfo.ElementAt(13));
                gameInfo.userPrefObj = SFSConverter.userPrefrences(sGameInfo.ElementAt(14));
                gameInfo.timeBankLeft = Convert.ToInt32(sGameInfo.ElementAt(15));
                if (sGameInfo.ElementAt(16) == "1")
                    gameInfo.fromTimeBank = true;
                else
                    gameInfo.fromTimeBank = false;

                gameInfo.loyaltyPts = Convert.ToInt32(sGameInfo[17]);

                gameInfo.tournyLevel = Convert.ToInt32(sGameInfo[18]);

                gameInfo.currHand = Convert.ToInt32(sGameInfo[19]);

                gameInfo.noOfHands = Convert.ToInt32(sGameInfo[20]);

                if (sGameInfo[21].ToUpper().Equals("TRUE"))
                    gameInfo.isTablePaused = true;
                else
                    gameInfo.isTablePaused = false;

                if (sGameInfo[22].ToUpper().Equals("TRUE"))
                    gameInfo.isTblMerge = true;
                else
                    gameInfo.isTblMerge = false;

                if (sGameInfo[23].ToUpper().Equals("TRUE"))
                    gameInfo.isRebuyChk = true;
                else
                    gameInfo.isRebuyChk = false;

            }
            return gameInfo;
        }

        /// <summary>
        /// "##" stands for a literal "##" and a single "#" separates messages. The double is first
        /// swapped for a placeholder so the split does not break it, then restored. Example:
        /// "hi#a##b" gives the two lines "hi" and "a##b". AppendLine is used, so the result ends
        /// with a line break. Empty or "NULL" input gives null, not an empty builder.
        /// </summary>
        public static StringBuilder stringTochat(String response)
        {
            if (String.IsNullOrEmpty(response) || response.ToUpper() == "NULL")
                return null;

            StringBuilder chat = new StringBuilder();
            response = response.Replace("##", "&&Present");
            String[] sChat = response.Split('#');

            for (var i = 0; i < sChat.Length; i++)
            {
                chat.AppendLine(sChat[i].Replace("&&Present", "##"));
            }
            return chat;
        }

        /// <summary>
        /// The first character is the suit and the rest is the face. With three or more characters,
        /// characters 1 and 2 form the face, so "d10" gives suit "d" (1) and face "10" (10), and
        /// anything after the third character is dropped. With two characters, character 1 alone is
        /// the face, so "hK" gives suit 2 and face 13. A one-character token throws from
        /// ElementAt(1). The raw text is kept in _text even when a map has no entry for it.
        /// </summary>
        public static Card stringTocard(String response)
        {
            if (String.IsNullOrEmpty(response) || response.ToUpper() == "NULL")
                return null;

            Card card = new Card();
            Face face = new Face();
            Suit suit = new Suit();

            char[] _response = response.ToCharArray();

            char _suittext1 = '\0';
            char _facetext1 = '\0';
            char _facetext2 = '\0';

            string _facetext = string.Empty;

            if (_response.Length >= 3)
            {
                _suittext1 = _response.ElementAt(0);
                _facetext1 = _response.ElementAt(1);
                _facetext2 = _response.ElementAt(2);
                _facetext = _facetext1.ToString() + _facetext2.ToString();
            }
            else
            {
                _suittext1 = _response.ElementAt(0);
                _facetext1 = _response.ElementAt(1);
                _facetext = Convert.ToString(_facetext1);
            }
            face._text = _facetext;
            suit._text = _suittext1.ToString();

            // A face or suit missing from the maps keeps whatever _value a new Face or Suit holds,
            // with no error. So "x5" still returns a card.
            if (CardMapper.FaceMap.ContainsKey(_facetext))
            {
                face._value = CardMapper.FaceMap[_facetext];
            }
            if (CardMapper.SuitMap.ContainsKey(_suittext1.ToString()))
            {
                suit._value = CardMapper.SuitMap[_suittext1.ToString()];
            }
            card.setface(face);
            card.setsuit(suit);
            return card;
        }

        /// <summary>
        /// Players are separated by ":" and each has seven comma fields: player id, seat id, name,
        /// points, away, action and sitting out. Away and sitting out are true only when the field
        /// parses to the integer 1. Extra fields are ignored, and fewer than seven throw.
        /// </summary>
        public static List<PlayerDetails> stringToplayerInfo(String response)
        {
            if (String.IsNullOrEmpty(response) || response.ToUpper() == "NULL")
                return null;

            List<PlayerDetails> playerDetails = new List<PlayerDetails>();
            String[] sPlayerDetails = response.Split(':');

            foreach (var PlayerDetail in sPlayerDetails)
            {
                string[] sTmpPlayerDetails = PlayerDetail.ToString().Split(',');
                PlayerDetails player = new PlayerDetails();
                player.setplayerId(Convert.ToInt32(sTmpPlayerDetails.ElementAt(0)));
                player.setseatId(Convert.ToInt32(sTmpPlayerDetails.ElementAt(1)));
                player.setname(sTmpPlayerDetails.ElementAt(2));
                player.setpoints(Convert.ToInt32(sTmpPlayerDetails.ElementAt(3)));
                player.setaway(Convert.ToInt32(sTmpPlayerDetails.ElementAt(4)) == 1 ? true : false);
                player.setaction(Convert.ToInt32(sTmpPlayerDetails.ElementAt(5)));
                player.setsittingOut(Convert.ToInt32(sTmpPlayerDetails.ElementAt(6)) == 1 ? true : false);
                playerDetails.Add(player);
            }
            return playerDetails;
        }



        /// <summary>
        /// Players are separated by ":" and fields by "#", and twelve fields (0 to 11) are read per
        /// player. Fields 4 and 11 are comma integer lists, field 5 is a comma card list, field 6
        /// is a double read with the invariant culture, and fields 9 and 10 are "TRUE" in any case.
        /// The comma lists sit inside "#" fields, so neither ":" nor "#" may appear in card or
        /// number text.
        /// </summary>
        public static List<Points> stringToPoints(String response)
        {
            if (String.IsNullOrEmpty(response) || response.ToUpper() == "NULL")
                return null;

            List<Points> MyPoints = new List<Points>();
            String[] sPoints = response.Split(':');
            for (int i = 0; i < sPoints.Length; i++)
            {
                Points plPoints = new Points();
                plPoints.setLengths = new List<int>();
                plPoints.setsPoints = new List<int>();
                plPoints.MeldedCards = new List<Card>();

                String[] point = sPoints[i].Split('#');

                plPoints.playerId = Convert.ToInt32(point.ElementAt(0));
                plPoints.playerName = point.ElementAt(1);
                plPoints.result = point.ElementAt(2);
                plPoints.points = Convert.ToInt32(point.ElementAt(3));

                // An empty field leaves setsPoints null, not an empty list. The same holds for
                // MeldedCards and setLengths below, so consumers must check for null.
                if (String.IsNullOrEmpty(point.ElementAt(4)) || point.ElementAt(4) == null)
                {
                    plPoints.setsPoints = new List<int>();
                    plPoints.setsPoints = null;
                }
                else
                {
                    plPoints.setsPoints = SFSConverter.stringToSetPoints(point.ElementAt(4));
                }

                if (String.IsNullOrEmpty(point.ElementAt(5)) || point.ElementAt(5) == null)
                {
                    plPoints.MeldedCards = new List<Card>();
                    plPoints.MeldedCards = null;
                }
                else
                {
                    plPoints.MeldedCards = SFSConverter.StringToHandCards(point.ElementAt(5), "stringToPoints ");
                }

                // valuesCr and valueDr are read with ToInt32, so a decimal string such as "1.5" in
                // fields 7 or 8 throws FormatException.
                plPoints.totPoints = Convert.ToDouble(point.ElementAt(6), CultureInfo.InvariantCulture);
                plPoints.valuesCr = Convert.ToInt32(point.ElementAt(7));
                plPoints.valueDr = Convert.ToInt32(point.ElementAt(8));
                plPoints.marriage = Convert.ToBoolean(point.ElementAt(9).ToUpper() == "TRUE" ? true : false);
                plPoints.upperLimit = Convert.ToBoolean(point.ElementAt(10).ToUpper() == "TRUE" ? true : false);

                if (String.IsNullOrEmpty(point.ElementAt(11)) || point.ElementAt(11) == null)
                {
                    plPoints.setLengths = new List<int>();
                    plPoints.setLengths = null;
                }
                else
                {
                    plPoints.setLengths = SFSConverter.stringToSetPoints(point.ElementAt(11));
                }
                MyPoints.Add(plPoints);
            }
            return MyPoints;
        }

        /// <summary>
        /// "3,4,6" gives [3, 4, 6]. A blank or non-numeric item such as "3,,6" throws
        /// FormatException.
        /// </summary>
        public static List<int> stringToSetPoints(String response)
        {
            List<int> tempPoints = new List<int>();
            if (String.IsNullOrEmpty(response) || response.ToUpper() == "NULL")
                return null;
            string[] sSetsPoints = response.Split(',');

            for (int j = 0; j < sSetsPoints.Length; j++)
            {
                tempPoints.Add(Convert.ToInt32(sSetsPoints[j]));
            }
            return tempPoints;
        }

        /// <summary>
        /// Each comma token goes through stringTocard, so a token that is empty or "null" becomes a
        /// null entry and not a skipped one. "hK,,d10" gives [card, null, card], and the list keeps
        /// the same length as the token count.
        /// </summary>
        public static List<Card> StringToHandCards(String response, String isFRom = "")
        {
            if (String.IsNullOrEmpty(response) || response.ToUpper() == "NULL")
                return null;
            List<Card> hand = new List<Card>();
            String[]
            sHandCards = response.Split(',');

            for (int i = 0; i < sHandCards.Length; i++)
            {
                Card card = stringTocard(sHandCards.ElementAt(i));
                hand.Add(card);
            }
            return hand;
        }
        /// <summary>
        /// Reads six "#" fields: avatar name, theme, then four flags that are true only on "1".
        /// Unlike the other parsers there is no empty or "NULL" check, so a null response throws
        /// NullReferenceException. Fewer than six fields throws from ElementAt.
        /// </summary>
        public static UserPreferences userPrefrences(String response)
        {
            UserPreferences userPref = new UserPreferences();
            String[] sUserPref = response.Split('#');
            userPref.avtarName = sUserPref.ElementAt(0);
            userPref.theme = sUserPref.ElementAt(1);

            if (sUserPref.ElementAt(2) == "1")
                userPref.showHandRanking = true;
            else
                userPref.showHandRanking = false;

            if (sUserPref.ElementAt(3) == "1")
                userPref.showHandStrength = true;
            else
                userPref.showHandStrength = false;

            if (sUserPref.ElementAt(4) == "1")
                userPref.soundMute = true;
            else
                userPref.soundMute = false;

            if (sUserPref.ElementAt(5) == "1")
                userPref.vibrateMode = true;
            else
                userPref.vibrateMode = false;

            return userPref;

        }

        /// <summary>
        /// The response holds flat comma pairs of player id and amount, so "7,500,9,250" gives two
        /// winners. Amount uses ToInt32, so decimal text throws. An odd field count throws on the
        /// last, incomplete pair.
        /// </summary>
        public static List<Winner> stringTowinner(String response)
        {
            if (String.IsNullOrEmpty(response) || response.ToUpper() == "NULL")
                return null;


            List<Winner> winners = new List<Winner>();
            String[]
            sWinners = response.Split(',');
            int i = 0;
            while (i < sWinners.Length)
            {
                Winner winner = new Winner();
                winner.PlayerId = Convert.ToInt32(sWinners[i++]);
                winner.Amount = Convert.ToInt32(sWinners[i++]);
                winners.Add(winner);

            }
            return winners;
        }

        /// <summary>
        /// Writes the suit text then the face text, both lowercased. A card from "SK" becomes "sk"
        /// and one from "d10" stays "d10". FaceMap and SuitMap accept lowercase, so the result
        /// parses back to the same values. A card whose _suit or _face is null throws
        /// NullReferenceException.
        /// </summary>
        public static String CardToString(Card c)
        {
            if (c == null)
                return null;
            return c._suit._text.ToLower() + c._face._text.ToLower();
        }

        /// <summary>
        /// Joins the cards with commas and no trailing comma. A null list gives null and an empty
        /// list gives "". A null card adds empty text, because string concatenation treats null as
        /// "". So [c1, null] becomes "xx," and StringToHandCards turns it back into [card, null].
        /// </summary>
        public static String HandCardsToString(List<Card> hc)
        {
            String handCard = "";
            if (hc == null)
                return null;
            for (int i = 0; i < hc.Count; i++)
            {
                Card c = hc.ElementAt(i);
                if (i == hc.Count - 1)
                    handCard = handCard + SFSConverter.CardToString(c);
                else
                    handCard = handCard + SFSConverter.CardToString(c) + ",";
            }
            return handCard;
        }

    }
}
