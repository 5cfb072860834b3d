// Stand-in for the XNA framework's audio device and media player (see README.md): nothing is heard,
// only the play states are kept.
namespace Microsoft.Xna.Framework.Audio
{
    public enum SoundState { Playing, Paused, Stopped }

    public class AudioListener
    {
        public Vector3 Position { get; set; }
        public Vector3 Forward { get; set; }
    }

    public class AudioEmitter
    {
        public Vector3 Position { get; set; }
        public Vector3 Forward { get; set; }
    }

    public class SoundEffect
    {
        internal SoundEffect() { }

        public SoundEffectInstance CreateInstance() { return new SoundEffectInstance(); }
    }

    /// <summary>Playing from Play until Stop; one that isn't looped is over at once, as nothing is heard.</summary>
    public class SoundEffectInstance
    {
        bool playing;

        internal SoundEffectInstance() { }

        public bool IsLooped { get; set; }
        public bool IsDisposed { get; private set; }
        public SoundState State { get { return playing && IsLooped ? SoundState.Playing : SoundState.Stopped; } }

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Apply3D(AudioListener listener, AudioEmitter emitter) { }
        public void Dispose() { playing = false; IsDisposed = true; }
    }
}

namespace Microsoft.Xna.Framework.Media
{
    public enum MediaState { Stopped, Playing, Paused }

    public class Song
    {
        internal Song() { }
    }

    public static class MediaPlayer
    {
        public static MediaState State { get; private set; }
        public static Song Queue { get; private set; }

        public static void Play(Song song) { Queue = song; State = MediaState.Playing; }
        public static void Stop() { State = MediaState.Stopped; }
    }
}
