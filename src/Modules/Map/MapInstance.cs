/*
 * Base for a map placed in a scene. It keeps a container object that is inactive from Awake until
 * Activate, and it stores the game status on Init for subclasses.
 */
using Core.DataTypes.Id;
using Modules.GameLoop;
using UnityEngine;

namespace Modules.Map
{
    public abstract class MapInstance : MonoBehaviour, IMapInstance
    {
        [SerializeField]
        private MapId mapId;

        [SerializeField]
        private GameObject container;

        public Transform Container { get; private set; }

        protected IGameStatus GameStatus { get; private set; }
        
        public MapId MapId => this.mapId;
        
        protected virtual void Awake()
        {
            // Hidden at Awake so a preloaded map stays invisible until its sequence activates it.
            Deactivate();
            this.Container = this.container.transform;
        }

        public virtual void Activate()
        {
            this.container.SetActive(true);
        }

        public virtual void Deactivate()
        {
            this.container.SetActive(false);
        }

        public virtual void Init(IGameStatus gameStatus)
        {
            this.GameStatus = gameStatus;
        }
    }
}
