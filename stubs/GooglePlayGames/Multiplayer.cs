// Stand-in for the Google Play Games plugin (GooglePlayGames.BasicApi.Multiplayer): real-time rooms.
// No opponent is ever found: CreateQuickGame answers OnRoomConnected(false) at once, so there is never
// a room, a self participant or anyone to send to.
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnParticipantLeft(Participant participant);
        void OnPeersConnected(string[] participantIds);
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public interface IRealTimeMultiplayerClient
    {
        void LeaveRoom();
        bool IsRoomConnected();
        void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
        Participant GetSelf();
        List<Participant> GetConnectedParticipants();
        void SendMessageToAll(bool reliable, byte[] data);
    }

    public class Participant
    {
        public string ParticipantId { get; private set; }
        public string DisplayName { get; private set; }
        public Player Player { get; private set; }
    }

    public class Player
    {
        public string userName { get; private set; }
    }

    class RealTimeClient : IRealTimeMultiplayerClient
    {
        /// <summary>
        /// Leaving does nothing here; in Play Games it ends with the room listener's OnLeftRoom.
        /// </summary>
        public void LeaveRoom()
        {
        }

        public bool IsRoomConnected()
        {
            return false;
        }

        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            listener.OnRoomConnected(false);
        }

        public Participant GetSelf()
        {
            return null;
        }

        public List<Participant> GetConnectedParticipants()
        {
            return new List<Participant>();
        }

        public void SendMessageToAll(bool reliable, byte[] data)
        {
        }
    }
}
