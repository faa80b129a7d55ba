/*
 * Tracks which player occupies one seat by listening to messaging topics named after the seat
 * number. Initialize_Internal must run before any message can be handled, because it creates the
 * client and makes both subscriptions. A start message answers on "game.status" and, when no game
 * is running, sets ActivePlayer and clears WaitingForPlayer. A cancel message raises CancelGame.
 * UpdateGameState writes the gameIsRunning flag that both handlers read, and it reopens the seat
 * when a game ends.
 */
using System;
using System.Collections;
using Core.DataTypes;
using Networking;
using Newtonsoft.Json;
using Players;
using UnityEngine;

namespace Modules.StuntControls
{
    public class StuntControlModule : BaseModule, IStuntControlModule
    {
        private IMessagingClient client;
        private int seat;
        private readonly string[] urls;
        private bool gameIsRunning;
        
        public event Action CancelGame;
        public GamePlayer ActivePlayer { get; private set; }
        
        private bool waitingForPlayer;
        /// <summary>
        /// The setter always raises WaitingForPlayerUpdated, even when the new value equals the old
        /// one.
        /// </summary>
        public bool WaitingForPlayer
        {
            get => waitingForPlayer;
            set
            {
                waitingForPlayer = value;
                WaitingForPlayerUpdated?.Invoke(waitingForPlayer);
            }
        }
        
        public event Action<bool> WaitingForPlayerUpdated;

        public StuntControlModule(int seat, string[] urls) : base(null)
        {
            this.seat = seat;
            this.urls = urls;
            // The seat starts in the waiting state until a start message or a game state update
            // changes it.
            WaitingForPlayer = true;
        }

        protected override IEnumerator Initialize_Internal()
        {
            client = new MockMessagingClient();
            client.Subscribe($"seat.{seat}.start", message =>
            {
                Debug.Log(message);
                var newActivePlayer = new GamePlayer(JsonConvert.DeserializeObject<Player>(message));
                
                // The status reply is posted before the running check. A start message during a
                // running game is still answered, with "RUNNING", but does not replace the active
                // player.
                client.Post("game.status", new GameStatus()
                {
                    playerId = newActivePlayer.Id,
                    gameStatus = gameIsRunning ? "RUNNING" : "OK"
                });

                //ignore if we are running, the ship should be resolved then
                if (gameIsRunning) return;

                ActivePlayer = newActivePlayer;
                
                WaitingForPlayer = false;
            });
            
            client.Subscribe($"seat.{seat}.cancel", message =>
            {
                Debug.Log(message);
                CancelGame?.Invoke();
                // A cancel during a running game still raises CancelGame but leaves
                // WaitingForPlayer unchanged; a later UpdateGameState(false) restores waiting.
                if(!gameIsRunning)
                    WaitingForPlayer = true;
            });

            yield break;
        }

        public void UpdateGameState(bool isRunning)
        {
            gameIsRunning = isRunning;

            // Ending a game clears the player and sets waiting again. Starting one changes only
            // the flag.
            if (!gameIsRunning)
            {
                ActivePlayer = null;
                WaitingForPlayer = true;
            }
        }

        public IEnumerator CreateDebugPlayer()
        {
            yield break;
        }

        private void OnPlayerJoined(WebResponse response)
        {
            ActivePlayer = new GamePlayer(JsonConvert.DeserializeObject<Player>(response.Json));
            WaitingForPlayer = false;
        }

        private struct GameStatus
        {
            public string playerId;
            public string gameStatus;
        }
    }
}
