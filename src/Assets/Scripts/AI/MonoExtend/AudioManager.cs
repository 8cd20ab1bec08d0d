using UnityEngine;

/// <summary>
/// 音效管理 0点击 1选择 2发牌 3王牌 4收牌 5开场故障 6拒绝
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    public AudioClip[] audioClips;

    private AudioSource audioSource;
    private bool isMute;

    private void Start()
    {
        GetAudioSource();
    }

    public void PlayAudio(int index)
    {
        if (isMute || audioClips == null || index < 0 || index >= audioClips.Length)
        {
            return;
        }
        if (audioClips[index] == null)
        {
            return;
        }
        GetAudioSource().PlayOneShot(audioClips[index]);
    }

    /// <summary>
    /// 切换静音 返回切换后是否静音
    /// </summary>
    public bool ChangeAudio()
    {
        isMute = !isMute;
        GetAudioSource().mute = isMute;
        return isMute;
    }

    private AudioSource GetAudioSource()
    {
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
            if (audioSource == null)
            {
                audioSource = gameObject.AddComponent<AudioSource>();
            }
        }
        return audioSource;
    }
}
