/*
 * Models a playing card as a Suit, a Face and an _isMultiRunCard flag, carried as a serializable
 * SmartFoxServer type through its public fields.
 */
using Sfs2X.Protocol.Serialization;

namespace common 
{
    public class Card : SerializableSFSType
    {
        public Face _face;
        public Suit _suit;  
        public bool _isMultiRunCard;
    
        public Card() 
        {
            _face = new Face();
            _suit = new Suit();
        }

        public Face getface()
        {
            return _face;
        }
        public void setface(Face face)
        {
            _face = face;
        }

        public Suit getsuit()
        {
            return _suit;
        }
        public void setsuit(Suit suit)
        {
            _suit = suit;
        }

        /// <summary>
        /// Puts the suit text before the face text, so suit "S" and face "Q" give "SQ". A fresh
        /// Card gives an empty string, because C# treats null text as empty when concatenating.
        /// </summary>
        public string toString()
        {
            return _suit.toString() + _face.toString();
        }

        public bool getisMultiRunCard()
        {
            return _isMultiRunCard;
        }
        public void setisMultiRunCard(bool value)
        {
            _isMultiRunCard = value;
        }
    
    }
}
