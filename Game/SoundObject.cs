/*
 * A single pooled playback slot. While idle (READY) it holds nothing; Init clones the given source
 * object and takes its AudioSource, and Play sets clip, volume, pitch and loop and enters PLAY or
 * FADE_IN. SoundManager's per-frame call to Update drives the fades and detects when a sound ends.
 * Release stops and destroys the clone, and Clear returns the slot to READY with kind NUM, which
 * is how the manager tells free slots from busy ones. FADE2_OUT fades the current clip out, then
 * restarts the same slot with a queued clip. The handle is the clone's instance ID, so it changes
 * each time the slot is reused.
 */
using System;
using UnityEngine;



public class SoundObject
{
    /// <summary>
    /// Update acts only on FADE_IN, PLAY, FADE_OUT and FADE2_OUT; PAUSE does nothing each frame but
    /// keeps the slot busy.
    /// </summary>
    public enum STATE
    {
        READY,
        FADE_IN,
        PLAY,
        FADE_OUT,
        PAUSE,
		FADE2_OUT,
        NUM
    }

    private SoundManager.SOUND_KIND m_SoundKind;
    GameObject          m_Object;
    AudioSource         m_AudioSource;
    SoundObject.STATE   m_State;
    /// <summary>
    /// Holds the state to return to when a pause ends.
    /// </summary>
    SoundObject.STATE   m_PrevState;
    float               m_Volume;
    /// <summary>
    /// The volume a fade-in climbs to, and the level a fade-out starts from.
    /// </summary>
    float               m_VolumeMax;
    float               m_Pitch;
    /// <summary>
    /// The full length of the current fade, used as the divisor for the fade level.
    /// </summary>
    float               m_FadeTimeMax;
    float               m_FadeTime;
    /// <summary>
    /// Set for non-looping effects played with PlayOneShot; their end is found by comparing
    /// m_PlayTime with m_TimeLength instead of asking the source.
    /// </summary>
    bool                m_OneShotFlag;
    /// <summary>
    /// Seconds elapsed since a one-shot started; it advances only in PLAY and only for one-shots,
    /// so it stays 0 for music.
    /// </summary>
    float               m_PlayTime;
    float               m_TimeLength;

    /// <summary>
    /// The clip queued to start once a FADE2_OUT fade reaches zero.
    /// </summary>
    AudioClip           m_Fade2Clip;

    private string m_Key;

//=============================================================================
/**
*	コンストラクタ
*/
//=============================================================================
    public SoundObject()
    {
        Clear();
    }

//=============================================================================
/**
*	Clear 処理.　変数を初期化する.
*/
//=============================================================================
    public void Clear()
    {
        // NUM means no kind, so IsSoundKind matches nothing while the slot is idle; pitch goes
        // back to 1.
        m_SoundKind = SoundManager.SOUND_KIND.NUM;
        m_Object = null;
        m_AudioSource = null;
        m_State = SoundObject.STATE.READY;
        m_PrevState = SoundObject.STATE.READY;
        m_Volume = 0.0f;
        m_VolumeMax = 0.0f;
        m_Pitch = 1.0f;
        m_FadeTime = 0.0f;
        m_FadeTimeMax = 0.0f;
        m_OneShotFlag = false;
        m_PlayTime = 0.0f;
        m_TimeLength = 0.0f;

        m_Fade2Clip = null;
        m_Key = string.Empty;
    }

//=============================================================================
/**
*	Init 処理.　SoundObjectの生成を行う.
*/
//=============================================================================
    public bool Init( GameObject obj )
    {
        if( false == IsReady() )
        {
            return false;
        }

        if( null == obj )
        {
            return false;
        }

        // 元となるゲームオブジェクトからインスタンス生成
		m_Object = UnityEngine.Object.Instantiate( obj ) as GameObject;
        if( null == m_Object )
        {
            return false;
        }

        // このGameObjectのAudioSourceコンポーネントを取得
        m_AudioSource = m_Object.GetComponent< AudioSource >();
        if( null == m_AudioSource )
        {
            return false;
        }

        return true;
    }

//=============================================================================
/**
*	Release 処理.　SoundObjectを開放する.
*/
//=============================================================================
    public void Release() 
    {
        if( null != m_AudioSource )
        {
            m_AudioSource.Stop();
            m_AudioSource = null;
        }

        if( null != m_Object )
        {
			UnityEngine.Object.Destroy( m_Object );
            m_Object = null;
        }

        Clear();
    }

//=============================================================================
/**
*	ハンドルを取得する.
*/
//=============================================================================
    public int GetHandle()
    {
        if( null == m_Object )
        {
            return 0;
        }

        return m_Object.GetInstanceID();
    }

    // 一時停止
    public void Pause( bool flg )
    {
        if( true == flg )
        {
            if( true == IsReady() )
            {
                return;
            }

            // PAUSE状態のときは再開できなくなるので、前の状態を記録しておく(二度目のPAUSEでは上書きしない)
            if( SoundObject.STATE.PAUSE != m_State )
            {
                m_PrevState = m_State;
            }

            // A source that does not report playing (a one-shot) is not paused, but PAUSE is set.
            if( true == m_AudioSource.isPlaying )
            {
                // 止める
                m_AudioSource.Pause();
            }
            
            SetState( SoundObject.STATE.PAUSE );
        }
        else
        {
			// 状態がPAUSE以外なら中断
			if ( m_State != SoundObject.STATE.PAUSE )
			{
				return;
			}



            if( false == m_AudioSource.isPlaying   )
            {                
                m_AudioSource.Play();

                SetState( m_PrevState );
                m_PrevState = SoundObject.STATE.READY;
            }
        }
    }
//=============================================================================
/**
*	Ready 状態かどうかを取得する.
*/
//=============================================================================
    public bool IsReady()
    {
        if( SoundObject.STATE.READY == m_State )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// There is no idle check here; idle slots carry kind NUM, so they match no real kind.
    /// </summary>
    public bool IsSoundKind( SoundManager.SOUND_KIND kind )
    {
        if( m_SoundKind == kind )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// An idle slot never matches, even if the name is equal.
    /// </summary>
    public bool IsSoundName( string str )
    {
        if( true == IsReady() )
        {
            return false;
        }

        if ( m_Key != str )
        {
            return false;
        }

        return true;
    }

//=============================================================================
/**
*	プレイ中かどうか確認する　timeにはプレイ中なら現在の再生位置が入る
*/
//=============================================================================
    public bool IsPlayCheck( string str, ref float time )
    {
        if( true == IsReady() )
        {
            return false;
        }

        // 通常再生中なら
        if( m_Key == str )
        {
            time = GetPlayTime();

            return true;
        }
      
        // フェードアウト中、なおかつ次流す音が設定してあるなら
		// フェードアウト中は鳴っていると認識する
		if ( null != m_Fade2Clip
		&&   m_Key == str
		)
        {
            time = GetPlayTime();

            return true;
        }

        return false;
    }

    public float GetPlayTime()
    {
        return m_PlayTime;
    }

//=============================================================================
/**
*	Play 処理.　サウンドの再生を行う.
*/
//=============================================================================
    public bool Play( SoundManager.SOUND_KIND kind, string key, AudioClip clip, float fadeTime, float volume, bool loop )
    {
        m_SoundKind = kind;
        m_FadeTime = fadeTime;
        m_FadeTimeMax = m_FadeTime;
        m_VolumeMax = volume;
        m_Volume = m_VolumeMax;
        m_Key = key;

        // オーディオクリップのセット
        m_AudioSource.clip = clip;
        m_AudioSource.volume = m_Volume;
        m_AudioSource.pitch = m_Pitch;
        m_AudioSource.loop = loop;

        // 再生中
        SetState( SoundObject.STATE.PLAY );

        // フェードインをかける
        if( m_FadeTime > 0.0f )
        {
            m_AudioSource.volume = 0.0f;
            SetState( SoundObject.STATE.FADE_IN );
        }

        // ループしないSEはワンショット再生する
        if( kind == SoundManager.SOUND_KIND.SE && false == loop )
        {
            m_OneShotFlag = true;
            m_PlayTime = 0.0f;
            m_TimeLength = clip.length;
            m_AudioSource.PlayOneShot( clip, m_Volume );
        }
        else
        {
            m_AudioSource.Play();
        }
        
        return true;
    }

//=============================================================================
/**
*	Stop 処理.　サウンドの停止を行う.
*/
//=============================================================================
    public bool Stop( SoundManager.SOUND_KIND kind, float fadeTime )
    {
        if( true == IsReady() )
        {
            return false;
        }

        if( false == IsSoundKind( kind ) )
        {
            return false;
        }

        if( fadeTime <= 0.0f )
        {
            Release();
            return true;
        }

        m_FadeTime = fadeTime;
        m_FadeTimeMax = m_FadeTime;
        m_VolumeMax = m_Volume;

        // フェードアウトをかける
        SetState( SoundObject.STATE.FADE_OUT );

        return true;
    }

    public float GetVolume()
    {
 
           return m_AudioSource.volume;
 
    }

    /// <summary>
    /// Sets the target and the current level together. During FADE_IN the next frame overwrites the
    /// source volume with the new target scaled by the fade level.
    /// </summary>
    public bool SetVolume( float volume )
    {
        if( true == IsReady() )
        {
            return false;
        }

        m_VolumeMax = volume;
        m_Volume = volume;
        m_AudioSource.volume = m_Volume;

        return true;     
    }

    /// <summary>
    /// Clamps the pitch to between -3 and 3. For example, 4 becomes 3, with a warning when
    /// Property.debugLog is set. m_Pitch survives a FADE2_OUT restart because Play reapplies it,
    /// and Clear resets it to 1 only on release.
    /// </summary>
    public bool SetPitch( float pitch )
    {
        if( true == IsReady() )
        {
            return false;
        }

        if ( pitch > 3.0f )
        {
            pitch = 3.0f;

            if ( Property.debugLog )
            {
                Debug.LogWarning( "SetPitch pitch Error!!!" + pitch );
            }
        }

        if ( pitch < -3.0f )
        {
            pitch = -3.0f;

            if ( Property.debugLog )
            {
                Debug.LogWarning( "SetPitch pitch Error!!!" + pitch );
            }
        }

        m_Pitch = pitch;
        m_AudioSource.pitch = m_Pitch;

        return true;
    }

//=============================================================================
/**
*	Fade2BGM 処理.　BGMをフェードさせ次に流す音を記録する.
*/
//=============================================================================
    public bool Fade2BGM( string str, AudioClip clip, float fadeTime, float volume, SoundManager.SOUND_KIND kind )
    {
        SoundManager instance = App.Sound;

        // 音が止まってる時に呼ばれた時はそのまま流す
        if ( fadeTime <= 0.0f )
        {
            Release();
            this.Init( instance.GetAudioSource( kind ) );
            this.Play( kind, str, clip, fadeTime, volume, true );

            return true;
        }

        // A free slot, or a busy slot of another kind (freed first), takes this music right away.
        if ( true == IsReady() 
        ||   false == IsSoundKind( kind )
           )
        {
            Release();
            this.Init( instance.GetAudioSource( kind ) );
            this.Play( kind, str, clip, fadeTime, volume, true );

            return true;
        }

        m_FadeTime = fadeTime;
        m_FadeTimeMax = m_FadeTime;
        m_VolumeMax = volume;

        m_Fade2Clip = clip;
        m_Key = str;
        SetState( SoundObject.STATE.FADE2_OUT );

        return true;
    }

//=============================================================================
/**
*	Update 処理.　サウンドの再生を管理する.
*/
//=============================================================================
    public void Update()
    {
        switch( m_State )
        {
            case SoundObject.STATE.FADE_IN:  ExecFadeIn();   break;
            case SoundObject.STATE.PLAY:     ExecPlay();     break;
            case SoundObject.STATE.FADE_OUT: ExecFadeOut();  break;
            case SoundObject.STATE.FADE2_OUT: ExecFade2Out();  break;
        }
    }

//=============================================================================
/**
*	CheckSound の説明. 音が削除できるか確認する
*                 loopなら常にfalseが帰ります
*/
//=============================================================================
    private bool CheckSound()
    {
        if( true == m_OneShotFlag)
        {
            if( m_PlayTime >= m_TimeLength )
            {
                Release();
                return true;
            }
        }
        else
        {
            // 再生終了判定
            if( false == m_AudioSource.loop
            &&  false == m_AudioSource.isPlaying )
            {
                Release();
                return true;
            }
        }

        return false;
    }
//=============================================================================
/**
*	ExecFadeIn 処理.　サウンドをフェードインさせる過程を管理する
*/
//=============================================================================
    private void ExecFadeIn()
    {
        // FADE_IN is entered only with a fade time above 0, so the divisor below is never 0. For
        // example, with a 2 s fade and 1.5 s left, level 0.25 gives volume 0.2 for a target of
        // 0.8.
        if( true == CheckSound() )
        {
            return;
        }

        m_FadeTime -= Time.deltaTime;
        if ( m_FadeTime < 0.0f ) 
        {
            m_FadeTime = 0.0f;
        }

        float level = ( m_FadeTimeMax - m_FadeTime ) / m_FadeTimeMax;
        m_Volume = m_VolumeMax * level;
        m_AudioSource.volume = m_Volume;

        if ( m_FadeTime <= 0.0f )
        {
            SetState( SoundObject.STATE.PLAY );
        }
    }
    
//=============================================================================
/**
*	ExecPlay 処理.　サウンドを再生中の過程を管理する
*/
//=============================================================================
    private void ExecPlay()
    {
        // The timer is clamped to the clip length so that the end check in CheckSound is reached
        // exactly.
        if( true == m_OneShotFlag )
        {
            m_PlayTime += Time.deltaTime;
            if( m_PlayTime >= m_TimeLength )
            {
                m_PlayTime = m_TimeLength;
            }
        }

        if( true == CheckSound() )
        {
            return;
        }
    }

    private void ExecFadeOut()
    {
        if( true == CheckSound() )
        {
            return;
        }

        m_FadeTime -= Time.deltaTime;
        if (m_FadeTime < 0.0f)
        {
            m_FadeTime = 0.0f;
        }

        // The level falls linearly from 1 to 0. For example, 0.5 s left of a 2 s fade gives a
        // quarter of the starting volume; at 0 the slot is released.
        float level = m_FadeTime / m_FadeTimeMax;
        m_Volume = m_VolumeMax * level;
        m_AudioSource.volume = m_Volume;

        if (m_FadeTime <= 0.0f)
        {
            Release();
        }
    }

    private void ExecFade2Out()
    {
        if( true == CheckSound() )
        {
            return;
        }

        m_FadeTime -= Time.deltaTime;
        if (m_FadeTime < 0.0f)
        {
            m_FadeTime = 0.0f;
        }

        float level = m_FadeTime / m_FadeTimeMax;
        m_Volume = m_VolumeMax * level;
        m_AudioSource.volume = m_Volume;

        if (m_FadeTime <= 0.0f)
        {
            // Restarts the same source with the queued clip: same kind, incoming key, stored
            // volume, looping, with the fade-out time reused as the fade-in.
            if( false == Play( m_SoundKind, m_Key, m_Fade2Clip, m_FadeTimeMax, m_VolumeMax, true ) )
            {
                Release();
            }
        }
    }
//=============================================================================
/**
*	SetState 処理.　各状態を設定する
*/
//=============================================================================
    private void SetState( SoundObject.STATE state )
    {
        m_State = state;
    }

    public void SetKind()
    {
        
    }
}
