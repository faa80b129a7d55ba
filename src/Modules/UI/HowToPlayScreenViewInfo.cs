/*
 * Immutable bundle of input id, sequence name and start-game flag for the how-to-play screen view;
 * get-only properties fix all three at construction.
 */
using Core.DataTypes.Id;

namespace Modules.UI
{
    public class HowToPlayScreenViewInfo : IHowToPlayScreenViewInfo
    {
        public InputId InputId { get; }
        public string SequenceName { get; }
        public bool StartGame { get; }

        public HowToPlayScreenViewInfo(InputId input, string sequence, bool startGame)
        {
            InputId = input;
            SequenceName = sequence;
            StartGame = startGame;
        }
    }
}
