namespace Modules.GameLoop
{
  /// <summary>
  /// The running game session.
  /// </summary>
  public interface IGameLoopInstance
  {
    IGameStatus GameStatus { get; }
  }
}
