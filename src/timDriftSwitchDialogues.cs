using UnityEngine;

public class timDriftSwitchDialogues : MonoBehaviour
{

    public DialogueExchange notEnough;
    public DialogueExchange Enough;
    DialogueScript dialogue;
    void Awake()
    {
        dialogue = GetComponent<DialogueScript>();
    }

    /// <summary>
    /// Checked every frame so the dialogue switches as soon as the total follower count reaches six.
    /// </summary>
    void Update()
    {
        if(GameVars.Instance.totalFollowers >= 6)
        {
            dialogue.exchange = Enough;
        }
        else
        {
            dialogue.exchange = notEnough;
        }
    }
}
