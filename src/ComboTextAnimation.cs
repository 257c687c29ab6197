/*
 * Shows a combo count on the attached TextMeshPro, so a combo of 3 displays as the text "3x".
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TextMeshPro))]
public class ComboTextAnimation : MonoBehaviour
{
    TextMeshPro _text;

    void Start()
    {
        _text = GetComponent<TextMeshPro>();
    }

    public void Set(int combo)
    {
        _text.text = $"{combo}x";
    }
}
