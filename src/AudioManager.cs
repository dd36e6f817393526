/*
 * Plays a random sound effect for each gameplay event, drawing from one AudioSource array per
 * AudioPlayType, and plays nothing while sound is switched off. The on/off flag is stored in
 * PlayerPrefs under "IsPlaySound". Init both publishes Instance and loads that flag, so it must
 * run before anything calls Instance.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioSource[] EnemyBeHitDeadAudioArray;
    public AudioSource[] PlayerBeHitDeadAudioArray;
    public AudioSource[] PlayerBeHitNoDeadAudioArray;
    public AudioSource[] WeaponCreateArrowAudioArray;
    public AudioSource[] WeaponCreateFireballAudioArray;
    public AudioSource[] WeaponCreateSpearAudioArray;
    public AudioSource[] WeaponHitBodyAudioArray;
    public AudioSource[] WeaponHitHeadAudioArray;
    public AudioSource[] FireballHit;
    private bool _isPlaySound;
    public bool IsPlaySound
    {
        get { return _isPlaySound; }
        set
        {
            _isPlaySound = value;
            // The setter writes to PlayerPrefs at once, so the choice survives a restart without
            // an explicit save.
            PlayerPrefs.SetInt("IsPlaySound", _isPlaySound ? 1 : 0);
        }
    }

    public static AudioManager Instance { get; private set; }

    public void Init()
    {
        Instance = this;
        // The default of 1 means sound is on when the key has never been written.
        _isPlaySound = PlayerPrefs.GetInt("IsPlaySound",1) == 1 ;
    }
    public void PlayAudio(AudioPlayType type)
    {
        if (!IsPlaySound)
        {
            return;
        }
        AudioSource[] audioArray;
        switch (type)
        {
            case AudioPlayType.EnemyBeHitDead:
                audioArray = EnemyBeHitDeadAudioArray;
                break;
            case AudioPlayType.PlayerBeHitDead:
                audioArray = PlayerBeHitDeadAudioArray;
                break;
            case AudioPlayType.PlayerBeHitNoDead:
                audioArray = PlayerBeHitNoDeadAudioArray;
                break;
            case AudioPlayType.WeaponCreateArrow:
                audioArray = WeaponCreateArrowAudioArray;
                break;
            case AudioPlayType.WeaponCreateFireball:
                audioArray = WeaponCreateFireballAudioArray;
                break;
            case AudioPlayType.WeaponCreateSpear:
                audioArray = WeaponCreateSpearAudioArray;
                break;
            case AudioPlayType.WeaponHitBody:
                audioArray = WeaponHitBodyAudioArray;
                break;
            case AudioPlayType.WeaponHitHead:
                audioArray = WeaponHitHeadAudioArray;
                break;
            case AudioPlayType.FireballHit:
                audioArray = FireballHit;
                break;
            default:
                // An AudioPlayType with no case here logs an error and plays nothing.
                Debug.LogError("No Audio Type:" + type);
                return;
        }
        // Each array needs at least one source, because index 0 is used even when Length is 0.
        int length = audioArray.Length;
        int index = Random.Range(0, length);
        int count = 0; 
        // Rerolls while the chosen source is busy, so overlapping events tend to use different
        // sources. After the eleventh reroll it gives up, and Play restarts whichever source was
        // picked last.
        while (audioArray[index].isPlaying)
        {
            index = Random.Range(0, length);
            count++;
            if (count > 10)
            {
                break;
            }
        }
        audioArray[index].Play();
    }
}
