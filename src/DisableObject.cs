/*
 * Deactivates its GameObject _time seconds after each enable; deactivation stops the coroutine, so
 * every re-enable starts a fresh countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisableObject : MonoBehaviour
{
    [SerializeField] float _time;

    private void OnEnable()
    {
        StartCoroutine(Disable(_time));
    }

    IEnumerator Disable(float delay)
    {
        yield return new WaitForSeconds(delay);
        gameObject.SetActive(false);
    }
}
