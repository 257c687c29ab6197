/*
 * Shows the UnityIAP price for the configured package on the label at start; a null price keeps
 * the existing text.
 */
using DG.Tweening;
using RSG;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.UI;

public class IapButton : MonoBehaviour
{

   [SerializeField] private Text _price;
   [SerializeField] private string _package;
   private void Start(){
       var price = UnityIAP.Instance.GetPrice(_package);
       if(price != null){
           Debug.Log("Price "+_package+"  "+ price);
           _price.text = price;
       }
   }

}
