/*
 * Trigger that never lets its event run.
 */
using Modules.GameLoop;

namespace Modules.Map.Triggers
{
    public class DisabledTrigger : BaseTrigger
    {
        public override bool CanExecute(GameStatus gameStatus)
        {
            return false;
        }
    }
}
