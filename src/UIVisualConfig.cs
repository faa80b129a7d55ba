/*
 * An empty ScriptableObject type with no fields and no asset menu entry.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class UIVisualConfig : ScriptableObject {}
