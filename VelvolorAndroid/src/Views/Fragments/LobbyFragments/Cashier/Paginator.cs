/*
 * Splits a list of ImagesList entries into pages of four and returns the image strings for one
 * requested page. The constructor stores LastPage as the zero-based index of the final page. For
 * example, 10 items give remainder 2 and LastPage 2, so page 2 returns items 8 and 9, while 8
 * items give remainder 0 and LastPage 1. An empty list gives LastPage -1.
 */
using MonoRummy.Model.Cashier;
using System;
using System.Collections.Generic;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.Cashier
{
    class Paginator
    {
        public int TotalNumItems;
        public int ItemsPerPage;
        public int ItemsRemaining;
        public int LastPage;
        List<ImagesList> _bankList = new List<ImagesList>();

        public Paginator(List<ImagesList> bankList)
        {
            _bankList = bankList;

            TotalNumItems = _bankList.Count;
            ItemsPerPage = 4;
            ItemsRemaining = TotalNumItems % ItemsPerPage;
            LastPage = TotalNumItems / ItemsPerPage;

            if (ItemsRemaining == 0)
            {
                LastPage--;
            }
        }

        public List<string> generatePage(int currentPage)
        {
            List<string> wdList = new List<string>();
            if (_bankList != null && _bankList.Count > 0)
            {
                int startPosition = currentPage * ItemsPerPage;
                int numToAdd = ItemsPerPage;

                // Only a partial final page takes this branch; a full final page uses the general
                // loop below.
                if (currentPage == LastPage && ItemsRemaining > 0)
                {
                    for (int i = startPosition; i < startPosition + ItemsRemaining; i++)
                    {
                        // This bounds check makes any page past the end return an empty list
                        // instead of throwing.
                        if (_bankList.Count > i)
                        {
                            Console.WriteLine("item is position currentPage == LastPage" + i);
                            string s = _bankList[i].image;
                            wdList.Add(s);
                        }
                    }
                }
                else
                {
                    for (int i = startPosition; i < startPosition + numToAdd; i++)
                    {
                        if (_bankList.Count > i)
                        {
                            Console.WriteLine("item is position currentPage != LastPage" + i);
                            string s = _bankList[i].image;
                            wdList.Add(s);
                        }
                    }
                }
            }
            return wdList;
        }
    }
}
