/*
 * Declares the contract for a SmartFox server connection: connecting, sending named requests with
 * card data, joining, restoring and leaving rooms, logging out, and looking up player and room
 * identifiers.
 */
using common;
using Sfs2X.Entities.Data;
using System.Collections.Generic;

namespace MonoRummy.Services
{
    public interface ISmartfoxService
    {
        #region SFS
        void ConnectToSfsServer();
        /// <summary>
        /// The last two parameters default to null, so requests that need neither can omit them.
        /// </summary>
        void SendSfsRequest(string RequestName, List<string> _Params, Card c, List<Card> handCards, mtt.EntryChip entryChip = null, mtt.RebuyPreRequest req = null);
        void RestoreJoinedRooms();
        void ExitRoomsOnLogout();
        void SendLogoutRequest();
        int GetMyPlayerId();
        void joinRoom(string roomName);
        string SfsRoom(string roomName);
        int RoomConfigId(string roomName);
        void RemoveListeners();
        void OnUserDisconnect(SFSObject sfsObject);
        #endregion
        List<string> smartFoxJoinedRooms();
        void RunExplicitGC();
    }
}
