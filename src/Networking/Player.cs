/*
 * Serializable player record carrying identity, seat, score, checkpoints and bonuses. None holds
 * empty strings and empty arrays rather than nulls.
 */
using System;

namespace Networking
{
    [Serializable]
    public struct Player
    {
        public string id;
        public string name;
        public int seat;
        /// <summary>
        /// Full Player Data
        /// </summary>
        public int score;
        public Checkpoint[] checkpoints;
        public BonusScore[] bonuses;
        public static Player None = new Player { name = string.Empty, id = string.Empty, checkpoints = new Checkpoint[0], bonuses = new BonusScore[] { }
        };

        public bool Equals(Player other)
        {
            // Equality, the == and != operators and GetHashCode use only id, name and seat; score,
            // checkpoints and bonuses are ignored.
            return string.Equals(id, other.id) && string.Equals(name, other.name) && seat == other.seat;
        }

        public override bool Equals(object obj)
        {
            if(obj == null) return false;
            return obj is Player && Equals((Player)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the fields by multiplying by 397 and XOR-ing in the next one; with a
                // null id and name, the result is just seat.
                var hashCode = (id != null ? id.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (name != null ? name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ seat;
                return hashCode;
            }
        }

        public static bool operator ==(Player left, Player right) => left.Equals(right);
        public static bool operator !=(Player left, Player right) => !left.Equals(right);
    }
}
