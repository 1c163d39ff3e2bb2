/*
 * Describes one table as a serializable SmartFoxServer type. It holds tbl text, the ints pl, st
 * and lt, an untyped players sequence and two hand counters. Each is reached through a get/set
 * pair that stores the value as given.
 */
using Sfs2X.Protocol.Serialization;
using System.Collections;

namespace mtt
{
    public class MttTable : SerializableSFSType
    {

        public string tbl;
        public int pl;
        public int st;
        public int lt;
        /// <summary>
        /// Untyped and null until setPlayers runs; getPlayers returns the same reference that was
        /// set.
        /// </summary>
        public IEnumerable players;
        /// <summary>
        /// numHands and totalNumHands are set separately, and nothing here keeps numHands at or
        /// below totalNumHands.
        /// </summary>
        public int numHands;
        public int totalNumHands;

        public string getTbl()
        {
            return tbl;
        }

        public void setTbl(string tbl)
        {
            this.tbl = tbl;
        }

        public int getPl()
        {
            return pl;
        }

        public void setPl(int pl)
        {
            this.pl = pl;
        }

        public int getSt()
        {
            return st;
        }

        public void setSt(int st)
        {
            this.st = st;
        }

        public int getLt()
        {
            return lt;
        }

        public void setLt(int lt)
        {
            this.lt = lt;
        }

        public void setPlayers(IEnumerable players)
        {
            this.players = players;
        }

        public IEnumerable getPlayers()
        {
            return players;
        }

        public int getNumHands()
        {
            return numHands;
        }

        public void setNumHands(int numHands)
        {
            this.numHands = numHands;
        }

        public int getTotalNumHands()
        {
            return totalNumHands;
        }

        public void setTotalNumHands(int totalNumHands)
        {
            this.totalNumHands = totalNumHands;
        }


    }
}
