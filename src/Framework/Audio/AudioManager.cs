using Framework.Tools;
using WordTown.Manager;

namespace Framework.Audio
{
    /// <summary>
    /// Music and sound switches, saved in the prefs.
    /// </summary>
    public class AudioManager : MonoSingleton<AudioManager>
    {
        /// <summary>
        /// Music on; on by default.
        /// </summary>
        public bool MusicSwitch
        {
            get { return DataManager.Instance.GetBool("MusicSwitch", true); }
            set { DataManager.Instance.SetBool("MusicSwitch", value); }
        }

        /// <summary>
        /// Sound on; on by default.
        /// </summary>
        public bool SoundSwitch
        {
            get { return DataManager.Instance.GetBool("SoundSwitch", true); }
            set { DataManager.Instance.SetBool("SoundSwitch", value); }
        }
    }
}
