using UnityEngine;

/// <summary>
/// Plays one clip per SoundID through an AudioSource; the clips are blank placeholders.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    private AudioSource source;
    private AudioClip[] clips;

    void Awake()
    {
        source = gameObject.AddComponent<AudioSource>();
        clips = new AudioClip[(int)SoundID.Count];
        for (int i = 0; i < clips.Length; i++)
        {
            clips[i] = AudioClip.Create(((SoundID)i).ToString(), 22050, 1, 44100, false);
        }
    }

    public void PlaySound(SoundID id, SoundType type)
    {
        source.clip = clips[(int)id];
        source.loop = type == SoundType.Loop;
        source.Play();
    }
}
