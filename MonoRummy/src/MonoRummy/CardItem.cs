/*
 * Pairs a Card with an integer id and group index, creating a fresh Card on construction.
 */
using common;

namespace MonoRummy
{
    public class CardItem
    {
        public Card card { get; set; }
        public int CardId { get; set; }
        public int GroupIndex { get; set; }
        public CardItem()
        {
            card = new Card();
        }
    }
}
