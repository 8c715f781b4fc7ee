/*
 * Sound contract: an enabled flag with a toggle, and master, music and effect volumes. One-shot
 * Play takes a volume multiplier and pitch that default to 1, and PlayLoop pairs with a StopLoop
 * that takes no sound type.
 */
namespace Model
{                                                       //사운드서비스에 필요한 것들 인터페이스로 정의
    public interface ISoundService
    {
        bool IsSoundEnabled { get; }
        float MasterVolume { get; }
        float MusicVolume { get; }
        float EffectVolume { get; }

        void ToggleSound();
        void SetEnabled(bool enabled);
        void ChangeMasterVolume(float volume);
        void ChangeMusicVolume(float volume);
        void ChangeEffectVolume(float volume);
        void Play(SoundType type, float volumeMultiplier = 1f, float pitch = 1f);
        void PlayLoop(SoundType type);
        void StopLoop();
    }
}
