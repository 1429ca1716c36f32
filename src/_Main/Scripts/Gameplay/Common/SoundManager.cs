/*
 * Tracks the music and sound-effect state: current track, its volume, playing or paused, and a
 * name-to-volume map of effects. The on/off switches are stored in PlayerPrefs as "1" or "0" and
 * cached in _musicSwitch and _sfxSwitch. The set methods only write PlayerPrefs, so a change takes
 * effect only after configMusic, configSFX or configAll reloads the cache. playMusic and playSFX
 * do nothing while their switch is off.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 音乐与音效：开关与音量存在 PlayerPrefs。本机没有声音输出，只记录播放状态
/// （当前音乐、音量、暂停，正在播放的音效）
/// </summary>
public sealed class SoundManager : SingletonData<SoundManager>
{
    public const string MusicSwitchKey = "SoundManager.MusicSwitch";
    public const string SFXSwitchKey = "SoundManager.SFXSwitch";
    public const string MusicVolumeKey = "SoundManager.MusicVolume";

    /// <summary>
    /// 音乐与音效文件所在的 Resources 目录
    /// </summary>
    public const string SoundFolder = "sound/";

    /// <summary>
    /// 当前音乐
    /// </summary>
    public string currentMusic { get; private set; }

    /// <summary>
    /// 当前音乐的播放音量
    /// </summary>
    public float musicVolume { get; private set; }

    /// <summary>
    /// 音乐是否在播放（开着、未暂停）
    /// </summary>
    public bool musicPlaying { get; private set; }

    /// <summary>
    /// 音乐是否暂停
    /// </summary>
    public bool musicPaused { get; private set; }

    /// <summary>
    /// 正在播放的音效及其音量
    /// </summary>
    public Dictionary<string, float> playingSFX { get; private set; }

    private bool _musicSwitch;
    private bool _sfxSwitch;

    protected override void OnInit()
    {
        playingSFX = new Dictionary<string, float>();
        musicVolume = 1f;
        _musicSwitch = getMusicSwitchSetting();
        _sfxSwitch = getSFXSwitchSetting();
    }

    /// <summary>
    /// 按存储的设置配置音乐与音效
    /// </summary>
    public void configAll()
    {
        configMusic();
        configSFX();
    }

    /// <summary>
    /// 音乐或音效名对应的文件
    /// </summary>
    public string getFileName(string name)
    {
        return SoundFolder + name + ".mp3";
    }

    // ---------------------------------------------------------------- 设置

    public static bool getMusicSwitchSetting()
    {
        // A missing key defaults to "1", so both switches start on; any stored value other than
        // "1" counts as off.
        return PlayerPrefs.GetString(MusicSwitchKey, "1") == "1";
    }

    public static void setMusicSwitchSetting(bool on)
    {
        PlayerPrefs.SetString(MusicSwitchKey, on ? "1" : "0");
        PlayerPrefsUtils.Save();
    }

    public static bool getSFXSwitchSetting()
    {
        return PlayerPrefs.GetString(SFXSwitchKey, "1") == "1";
    }

    public static void setSFXSwitchSetting(bool on)
    {
        PlayerPrefs.SetString(SFXSwitchKey, on ? "1" : "0");
        PlayerPrefsUtils.Save();
    }

    /// <summary>
    /// 设置中的音乐音量
    /// </summary>
    public static float getMusicVolumeSetting()
    {
        float volume;
        // Parsed with the invariant culture, so a stored "0.5" reads as 0.5 on any device locale;
        // a missing or unreadable value falls back to 1.
        if (float.TryParse(PlayerPrefs.GetString(MusicVolumeKey, "1"), NumberStyles.Float, CultureInfo.InvariantCulture, out volume))
        {
            return volume;
        }
        return 1f;
    }

    /// <summary>
    /// 应用音乐开关：关时停止音乐
    /// </summary>
    public static void configMusic()
    {
        SoundManager manager = Instance;
        manager._musicSwitch = getMusicSwitchSetting();
        // Turning music off clears it with stopMusic. Turning it on restarts nothing, so the
        // caller replays, e.g. through replayMusicAfterSetting.
        if (!manager._musicSwitch)
        {
            stopMusic();
        }
    }

    /// <summary>
    /// 应用音效开关：关时停止所有音效
    /// </summary>
    public static void configSFX()
    {
        SoundManager manager = Instance;
        manager._sfxSwitch = getSFXSwitchSetting();
        if (!manager._sfxSwitch)
        {
            // Turning effects off forgets every playing effect; turning them on leaves the map
            // empty until the next playSFX.
            manager.playingSFX.Clear();
        }
    }

    // ---------------------------------------------------------------- 音乐

    /// <summary>
    /// 播放音乐（音乐开关关闭时不播放）
    /// </summary>
    public static void playMusic(string audioId, float volume = 1f, float delay = 0f)
    {
        SoundManager manager = Instance;
        // A null id is ignored like a closed switch, and the previous track state stays unchanged.
        if (!manager._musicSwitch || audioId == null)
        {
            return;
        }
        manager.currentMusic = audioId;
        // The playing volume is the requested volume times the stored setting, e.g. 0.8 x 0.5 =
        // 0.4.
        manager.musicVolume = volume * getMusicVolumeSetting();
        manager.musicPlaying = true;
        manager.musicPaused = false;
    }

    /// <summary>
    /// 设置后重放：音乐开着时从头播放 audioId
    /// </summary>
    public static void replayMusicAfterSetting(string audioId)
    {
        if (Instance._musicSwitch)
        {
            // Calls playMusic with the default volume 1, so the stored setting alone sets the
            // volume.
            playMusic(audioId);
        }
    }

    /// <summary>
    /// 当前音乐的播放音量
    /// </summary>
    public static void setMusicVolume(float volume)
    {
        // Stored as given, without the multiplication by the setting that playMusic applies.
        Instance.musicVolume = volume;
    }

    public static void stopMusic()
    {
        SoundManager manager = Instance;
        manager.currentMusic = null;
        manager.musicPlaying = false;
        manager.musicPaused = false;
    }

    public static void pauseMusic()
    {
        SoundManager manager = Instance;
        // Only a playing track can pause; pausing while stopped or already paused changes nothing.
        if (manager.musicPlaying)
        {
            manager.musicPlaying = false;
            manager.musicPaused = true;
        }
    }

    public static void resumeMusic()
    {
        SoundManager manager = Instance;
        // Needs the music switch on; if it was turned off meanwhile, configMusic has already
        // stopped the track and cleared the pause.
        if (manager.musicPaused && manager._musicSwitch)
        {
            manager.musicPlaying = true;
            manager.musicPaused = false;
        }
    }

    // ---------------------------------------------------------------- 音效

    /// <summary>
    /// 播放音效（音效开关关闭时不播放）
    /// </summary>
    public static void playSFX(string sfxName, float volume = 1f)
    {
        SoundManager manager = Instance;
        if (!manager._sfxSwitch || sfxName == null)
        {
            return;
        }
        // Playing the same name again overwrites its volume; the map keeps one entry per name
        // until stopSFX or configSFX removes it.
        manager.playingSFX[sfxName] = volume;
    }

    public static void stopSFX(string sfxName)
    {
        if (sfxName == null)
        {
            return;
        }
        // Removing a name that is not playing does nothing.
        Instance.playingSFX.Remove(sfxName);
    }
}
