/*
 * Stores a type as its assembly-qualified name so it can be serialized. A null type stores an
 * empty name, an empty name reads back as null, and an unresolvable name yields null.
 */
using System;
using UnityEngine;

[Serializable]
public class ScreenControllerHolder {
    [SerializeField] private string screenController = string.Empty;

    public Type ScreenController {
        get => string.IsNullOrEmpty(screenController) ? null : Type.GetType(screenController);
        set => screenController = value == null ? "" : value.AssemblyQualifiedName;
    }

    public override string ToString() {
        return screenController;
    }
}
