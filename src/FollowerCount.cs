/*
 * Refreshes its label each frame: the total follower count, or a replace prompt while the battle
 * manager holds a follower to add.
 */
using UnityEngine;
using TMPro;

public class FollowerCount : MonoBehaviour
{
    void Update()
    {
        if (GameManager.Instance.BattleManager.FollowerToAdd == null)
            GetComponent<TextMeshProUGUI>().text = "Total Followers: " + GameVars.Instance.totalFollowers;
        else
            GetComponent<TextMeshProUGUI>().text = "Which follower do you want to replace?";
    }
}
