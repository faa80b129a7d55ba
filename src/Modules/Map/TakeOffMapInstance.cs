/*
 * Take-off map that uses MapInstance's behavior unchanged.
 */
namespace Modules.Map
{
    public class TakeOffMapInstance : MapInstance
    {
    }
}
