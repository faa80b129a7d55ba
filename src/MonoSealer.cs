/*
 * Declares empty virtual Unity lifecycle methods for subclasses to override.
 */
using UnityEngine;

public class MonoSealer : MonoBehaviour {
    protected virtual void Awake() { }
    protected virtual void Start() { }
    protected virtual void OnDestroy() { }
    protected virtual void Update() { }
}
