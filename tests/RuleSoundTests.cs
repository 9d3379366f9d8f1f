// Rules of the sound engine (SoundManager, SoundObject): one play per key, the 64-slot pool, the SE replay guard,
// fades, StopBGM with no key, PauseAll, and the channel kinds. The title menu is running (its TITLE music on BGM_00).
using System.Linq;
using UnityEngine;
using Xunit;
using Kind = SoundManager.SOUND_KIND;

public class RuleSoundTests : TestBase
{
	SoundManager Sound { get { return SoundManager.I; } }
	/// <summary>
	/// Busy counts pool slots that are not ready, whether playing or fading.
	/// </summary>
	int Busy { get { return Sound.m_Object.Count(o => !o.IsReady()); } }
	/// <summary>
	/// A play handle is the instance ID of its sound object, so ById finds that object among the
	/// roots.
	/// </summary>
	static GameObject ById(int id) { return EngineLoop.Roots.FirstOrDefault(r => r.GetInstanceID() == id); }

	[Fact]
	public void AKeyPlaysOnceAcrossAllChannels()
	{
		ToTitle();
		// TITLE is already playing, so every further play or fade of that key fails on any channel
		// and takes no slot.
		Assert.True(Sound.CheckPlay("TITLE"));
		int busy = Busy;
		Assert.Equal(SoundManager.ERROR_HANDLE, Sound.PlayBGM("TITLE"));
		Assert.Equal(SoundManager.ERROR_HANDLE, Sound.PlayBGM("TITLE", 1f, Kind.BGM_01));
		Assert.False(Sound.FadeBGM("TITLE", 1f));
		Assert.Equal(busy, Busy);
		Assert.NotEqual(SoundManager.ERROR_HANDLE, Sound.PlayBGM("GAME", 1f, Kind.BGM_01));
		Assert.Equal(busy + 1, Busy);
	}

	[Fact]
	public void MusicAndEffectsShareSixtyFourSlots()
	{
		ToTitle();
		var handles = new System.Collections.Generic.List<int>();
		// Looping ENGINE_1 is played until PlaySE returns 0, capped at 100 tries; together with
		// TITLE this fills all 64 slots.
		for (int i = 0, h; i < 100 && (h = Sound.PlaySE("ENGINE_1", -1, 0, true)) != 0; i++) handles.Add(h);
		Assert.Equal(64, Busy);
		// A full pool refuses effects with 0 and music with ERROR_HANDLE.
		Assert.Equal(0, Sound.PlaySE("OK"));
		Assert.Equal(SoundManager.ERROR_HANDLE, Sound.PlayBGM("GAME", 1f, Kind.BGM_01));
		// Stopping an effect frees its slot at once, so a new effect fits.
		Assert.True(Sound.StopSE(handles[0]));
		Assert.Equal(63, Busy);
		Assert.NotEqual(0, Sound.PlaySE("OK"));
		Assert.Equal(64, Busy);
	}

	[Fact]
	public void AnEffectIsNotReplayedWithinATenthOfASecond()
	{
		ToTitle();
		Assert.NotEqual(0, Sound.PlaySE("OK"));
		// A repeat at once is refused, and it is still refused after two frames but allowed after
		// four.
		Assert.Equal(0, Sound.PlaySE("OK"));
		Run("frames 2");
		Assert.Equal(0, Sound.PlaySE("OK"));
		Run("frames 2");
		Assert.NotEqual(0, Sound.PlaySE("OK"));
		// a looping effect is not held back
		Assert.NotEqual(0, Sound.PlaySE("OK", -1, 0, true));
		// a one-shot frees its slot when its clip (0.5 s) has played
		int busy = Busy;
		// Waiting 0.6 s outlasts the 0.5 s clip, so the two one-shots free their slots while the
		// loop keeps its slot.
		Run("wait 0.6");
		Assert.Equal(busy - 2, Busy);
	}

	[Fact]
	public void MusicFadesInToItsVolumeAndOutToRelease()
	{
		ToTitle();
		int handle = Sound.PlayBGM("GAME", 1f, Kind.BGM_01);
		// Music starts silent and rises by 0.4 every 15 frames, so a 1 s fade reaches its 0.8
		// volume after 30 frames.
		Assert.Equal(0f, Sound.GetVolume(handle));
		Run("frames 15");
		Assert.Equal(0.4f, Sound.GetVolume(handle), 2);
		Run("frames 16");
		Assert.Equal(0.8f, Sound.GetVolume(handle), 3);
		// Stopping fades the same way, and the key counts as playing until it is silent; then the
		// stop is logged and the object is destroyed.
		Assert.True(Sound.StopBGM("GAME", 1f, Kind.BGM_01));
		Run("frames 15");
		Assert.Equal(0.4f, Sound.GetVolume(handle), 2);
		Assert.True(Sound.CheckPlay("GAME"));
		string output = Run("frames 16");
		Assert.Contains("[sound] stop GAME", output);
		Assert.False(Sound.CheckPlay("GAME"));
		Assert.Null(ById(handle));
	}

	[Fact]
	public void FadeBgmFadesTheChannelOutThenStartsTheNewKey()
	{
		ToTitle();
		int handle = Sound.m_Object.First(o => o.IsSoundName("TITLE")).GetHandle();
		Assert.True(Sound.FadeBGM("GAME", 1f));
		// FadeBGM renames the TITLE slot to GAME at once, but play waits until TITLE has faded
		// out.
		Assert.Equal(handle, Sound.m_Object.First(o => o.IsSoundName("GAME")).GetHandle());
		string output = Run("frames 15");
		Assert.DoesNotContain("play GAME", output);
		Assert.Equal(0.4f, Sound.GetVolume(handle), 2);
		output = Run("frames 16");
		Assert.Contains("[sound] play GAME (loop)", output);
		Assert.Contains("music: TITLE -> GAME", output);
		// The new key reuses the channel's slot, so BGM_00 still holds only one object.
		Assert.Equal(1, Sound.m_Object.Count(o => o.IsSoundKind(Kind.BGM_00)));
		// with nothing on a channel, a fade starts the music there
		Assert.True(Sound.FadeBGM("RESULT_BGM", 0.5f, Kind.BGM_02));
		Assert.True(Sound.m_Object.Single(o => o.IsSoundName("RESULT_BGM")).IsSoundKind(Kind.BGM_02));
		// a free slot told to fade takes the music at once and fades it in
		SoundObject free = Sound.m_Object.First(o => o.IsReady());
		// A 1 s fade toward 0.8 volume reaches 0.4 after 15 frames, the same rate as the fades
		// above.
		Assert.True(free.Fade2BGM("CAR_00", (AudioClip)Resources.Load("Sound/BGM/CAR_00", typeof(AudioClip)), 1f, 0.8f, Kind.BGM_03));
		Assert.DoesNotContain("[exception]", Run("frames 15"));
		Assert.Equal(0.4f, Sound.GetVolume(free.GetHandle()), 2);
	}

	[Fact]
	public void PauseAllStopsTheMusicOfEveryChannelAndPlaysItAgain()
	{
		ToTitle();
		Sound.PlayBGM("GAME", 0f, Kind.BGM_01);
		// PauseAll(true) leaves no music playing, and PauseAll(false) resumes each key on its own
		// channel.
		Sound.PauseAll(true);
		Assert.Empty(Music);
		Sound.PauseAll(false);
		Assert.True(Sound.m_Object.Single(o => o.IsSoundName("TITLE")).IsSoundKind(Kind.BGM_00));
		Assert.True(Sound.m_Object.Single(o => o.IsSoundName("GAME")).IsSoundKind(Kind.BGM_01));
	}

	[Fact]
	public void StopBgmWithNoKeyStopsTheLastMusicOfItsChannelOnce()
	{
		ToTitle();
		Sound.PlayBGM("GAME", 0f, Kind.BGM_01);
		// An empty key on the default channel stops TITLE only; a second call finds nothing, and
		// naming BGM_01 stops GAME.
		Assert.True(Sound.StopBGM("", 0f));
		Assert.False(Sound.CheckPlay("TITLE"));
		Assert.True(Sound.CheckPlay("GAME"));
		Assert.False(Sound.StopBGM("", 0f));
		Assert.True(Sound.StopBGM("", 0f, Kind.BGM_01));
		Assert.False(Sound.CheckPlay("GAME"));
	}

	[Fact]
	public void ChannelKindsKeepMusicAndEffectsApart()
	{
		ToTitle();
		// Keys are tied to their kind, so TITLE as an effect and OK as music are both refused.
		Assert.Equal(0, Sound.PlaySE("TITLE"));
		Assert.Equal(SoundManager.ERROR_HANDLE, Sound.PlayBGM("OK"));
		int music = Sound.PlayBGM("GAME", 0f, Kind.BGM_02);
		// Each kind plays from its own prefab, BGM02 for this channel and SE for effects.
		Assert.Equal("BGM02(Clone)", ById(music).name);
		int effect = Sound.PlaySE("ENGINE_1", -1, 0, true);
		Assert.Equal("SE(Clone)", ById(effect).name);
		// an effect stop leaves music playing
		Assert.True(Sound.StopSE(music));
		Assert.True(Sound.CheckPlay("GAME"));
		// Stopping by kind leaves every other kind playing.
		Sound.Stop(Kind.SE, 0f);
		Assert.False(Sound.CheckPlay("ENGINE_1"));
		Assert.True(Sound.CheckPlay("GAME") && Sound.CheckPlay("TITLE"));
		Sound.Stop(Kind.BGM_02, 0f);
		Assert.False(Sound.CheckPlay("GAME"));
		Assert.True(Sound.CheckPlay("TITLE"));
	}

	[Fact]
	public void SwitchedOffSoundsAreNotStarted()
	{
		ToTitle();
		// Switching both off stops TITLE and blocks every later play and fade, so no slot stays
		// busy.
		Click("Sound/BGM/Switch");
		Click("Sound/SE/Switch");
		Assert.False(Sound.CheckPlay("TITLE"));
		Assert.Equal(SoundManager.ERROR_HANDLE, Sound.PlayBGM("GAME"));
		Assert.False(Sound.FadeBGM("GAME"));
		Assert.Equal(0, Sound.PlaySE("OK"));
		Assert.Equal(0, Busy);
	}
}
