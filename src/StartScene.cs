/*
 * Waits Time seconds after start, then loads the scene named "Game".
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScene : MonoBehaviour
{
   /// <summary>
   /// This field hides UnityEngine.Time inside this class.
   /// </summary>
   [SerializeField] private float Time = 1;

   private void Start(){
        StartCoroutine(Loading(Time));
    }

     private IEnumerator Loading(float delay){
        yield return  new WaitForSeconds(delay);
        SceneManager.LoadScene("Game");
    }
}
