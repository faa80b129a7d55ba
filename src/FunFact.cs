/*
 * Asset holding a fun fact's title, text and image, created from the Assets menu and exposed
 * through read-only properties.
 */
using DG.Tweening;
using UnityEngine;

[CreateAssetMenu(fileName = "FunFact")]
public class FunFact : ScriptableObject {
    [SerializeField] private string title;
    [SerializeField] private string fact;
    [SerializeField] private Texture2D image;

    public string Title => title;

    public string Fact => fact;

    public Texture2D Image => image;
}
