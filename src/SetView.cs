/*
 * Settings panel whose buttons toggle sound, open feedback, restore purchases and open a ranking
 * list through other managers.
 */
using UnityEngine;

public class SetView : MonoBehaviour
{
    public GameObject SoundObj;
    public GameObject SoundNoObj;

    public void OnClickSound()   
    {
        var isPlaySound = AudioManager.Instance.IsPlaySound;
        // Flips the stored flag and shows exactly one of the two icons for the new state.
        isPlaySound = !isPlaySound;
        AudioManager.Instance.IsPlaySound = isPlaySound;
        SoundObj.SetActive(isPlaySound);
        SoundNoObj.SetActive(!isPlaySound);
    }
    
    public void OnClickComment()   //评价
    {
        LF.Unity.LF.Feedback.Show();
    }
    
    public void OnClickFacebook()   //FaceBook
    {
    }

    public void OnClickRestore()
    {
        IOSPurchaseManager.Instance.RestorePurchases();
    }

    public void OnClickRank()
    {
        GameCenterManager.Instance.OpenRankList();
    }

    public void Show()
    {
        // Icons are synced to the stored flag before the panel becomes visible.
        var isPlaySound = AudioManager.Instance.IsPlaySound;
        SoundObj.SetActive(isPlaySound);
        SoundNoObj.SetActive(!isPlaySound);
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
