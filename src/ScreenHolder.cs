/*
 * Stores a type as its assembly-qualified name for serialization. Null and empty map to each
 * other, and an unresolvable name reads as null.
 */
using System;
using UnityEngine;

[Serializable]
public class ScreenHolder {
    [SerializeField] private string screen = string.Empty;

    public Type Screen {
        get => string.IsNullOrEmpty(screen) ? null : Type.GetType(screen);
        set => screen = value == null ? "" : value.AssemblyQualifiedName;
    }

    public override string ToString() {
        return screen;
    }
}
