 /*
  * Writes its own Button into TeamUI.selectedButton when hovered or selected, so TeamUI's Update
  * previews that slot.
  */
 using UnityEngine;
 using UnityEngine.EventSystems;
 using UnityEngine.UI;
 
 public class TeamUIButton : MonoBehaviour, ISelectHandler, IPointerEnterHandler
 {
     public void OnPointerEnter(PointerEventData eventData)
     {
         TeamUI.selectedButton = gameObject.GetComponent<Button>();
     }
     
     public void OnSelect(BaseEventData eventData)
     {
         TeamUI.selectedButton = gameObject.GetComponent<Button>();
     }
 }
