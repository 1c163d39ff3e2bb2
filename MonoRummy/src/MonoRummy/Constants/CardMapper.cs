/*
 * Turns the short text tokens used for cards into numbers. FaceMap gives a face its rank and
 * SuitMap gives a suit letter an index from 0 to 3. Both getters build a new dictionary on every
 * read. A caller that checks a key and then indexes, as SFSConverter.stringTocard does, therefore
 * builds two dictionaries per lookup.
 */
using System.Collections.Generic;

namespace MonoRummy.Constants
{
    public static class CardMapper
    {
        /// <summary>
        /// Faces "2" to "10" map to their own number. "j", "q" and "k" map to 11, 12 and 13 in
        /// either case. "1" maps to 14 and "0" maps to 21. Digits have no case, so only these three
        /// letters get a second entry. Any other token, such as "A" or "x", is absent, and
        /// stringTocard then leaves the face value unset.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, int> FaceMap
        {
            get
            {
                System.Collections.Generic.Dictionary<string, int> tempDictionary = new System.Collections.Generic.Dictionary<string, int>();
                tempDictionary.Add("2", 2);
                tempDictionary.Add("3", 3);
                tempDictionary.Add("4", 4);
                tempDictionary.Add("5", 5);
                tempDictionary.Add("6", 6);
                tempDictionary.Add("7", 7);
                tempDictionary.Add("8", 8);
                tempDictionary.Add("9", 9);
                //small case
                tempDictionary.Add("10", 10);
                tempDictionary.Add("j", 11);
                tempDictionary.Add("q", 12);
                tempDictionary.Add("k", 13);
                tempDictionary.Add("1", 14);
                tempDictionary.Add("0", 21);
                //Up case
                tempDictionary.Add("J", 11);
                tempDictionary.Add("Q", 12);
                tempDictionary.Add("K", 13);
                return tempDictionary;
            }
        }
        /// <summary>
        /// "c", "d", "h" and "s" map to 0, 1, 2 and 3 in that order, in lower or upper case. So "H"
        /// and "h" both give 2.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, int> SuitMap
        {
            get
            {
                System.Collections.Generic.Dictionary<string, int> tempDictionary = new System.Collections.Generic.Dictionary<string, int>();
                //small case
                tempDictionary.Add("c", 0);
                tempDictionary.Add("d", 1);
                tempDictionary.Add("h", 2);
                tempDictionary.Add("s", 3);

                //Up case
                tempDictionary.Add("C", 0);
                tempDictionary.Add("D", 1);
                tempDictionary.Add("H", 2);
                tempDictionary.Add("S", 3);

                return tempDictionary;
            }
        }


    }
}
