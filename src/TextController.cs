using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the praise text object of a combo for a moment, one at a time: a new text replaces the
/// one showing. _texts follows the ComboType order.
/// </summary>
public class TextController : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> _texts = new List<GameObject>();
    [SerializeField]
    private float _showSeconds = 1.5f;

    public void ShowText(ComboType type)
    {
        var index = (int)type;
        if (index >= _texts.Count)
        {
            return;
        }
        StopAllCoroutines();
        _texts.ForEach(text => text.SetActive(false));
        _texts[index].SetActive(true);
        StartCoroutine(Hide(_texts[index]));
    }

    IEnumerator Hide(GameObject text)
    {
        yield return new WaitForSeconds(_showSeconds);
        text.SetActive(false);
    }
}
