/*
 * Immutable in-game view of a player's id, name and seat. It is built from the Player network
 * record and converted back into one with checkpoints and bonuses attached.
 */
using System.Linq;

namespace Players
{
    using Networking;

    public class GamePlayer
    {
        public string Id { get; }
        public string Name { get; }
        public int Seat { get; }

        /// <summary>
        /// Defaults to an empty id and name and seat 0.
        /// </summary>
        public GamePlayer() : this(string.Empty, string.Empty, 0) { }

        public GamePlayer(string id, string name, int seat)
        {
            Id = id;
            Name = name;
            Seat = seat;
        }

        public GamePlayer(Player player)
        {
            Id = player.id;
            Name = player.name;
            Seat = player.seat;
        }
    }

    public static class GamePlayerExtension
    {
        public static Player ToPlayerDto(this GamePlayer player, Checkpoint[] checkpoints, BonusScore[] bonusScore)
        {
            // Score is the sum of the bonus points; for example, bonuses of 100, 40 and 0 give
            // 140, and an empty array gives 0.
            int score = bonusScore.Sum(bonus => bonus.points);
            return new Player
            {
                id = player.Id,
                name = player.Name,
                seat = player.Seat,
                checkpoints = checkpoints,
                bonuses = bonusScore,
                score = score,
            };
        }
    }
}
