using UnityEngine;

/// <summary>
/// 音效管理 0点击 1选择 2发牌 3王牌 4收牌 5开场故障 6拒绝
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    public AudioClip[] audioClips;

    private AudioSource audioSource;

    //静音时AudioSource不出声
    public void PlayAudio(int index)
    {
        GetAudioSource().PlayOneShot(audioClips[index]);
    }

    /// <summary>
    /// 切换静音 返回切换后是否静音
    /// </summary>
    public bool ChangeAudio()
    {
        AudioSource source = GetAudioSource();
        source.mute = !source.mute;
        return source.mute;
    }

    private AudioSource GetAudioSource()
    {
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        return audioSource;
    }
}
