/*
 * Holds one card face as a _text and an integer _value, as a serializable SmartFoxServer type.
 * Card.toString uses only its text.
 */
using Sfs2X.Protocol.Serialization;

namespace common 
{
    public class Face : SerializableSFSType
    {
        public string _text;
        public int _value;

        public Face() 
        {
        }

        public string gettext()
        {
            return _text;
        }

        public void settext(string text)
        {
            _text = text;
        }

        public int getvalue()
        {
            return _value;
        }

        public void setvalue(int value)
        {
            _value = value;
        }

        /// <summary>
        /// Returns _text alone, so _value never appears when a card is printed.
        /// </summary>
        public string toString() {
            return _text;
        }
    }
}
