/*
 * Loads audio clips from Resources into separate effect and music tables keyed by name, and plays
 * them through a pool of 64 SoundObject slots. Start fills the tables from the serialized
 * SoundList, and each frame Update lets every slot advance its fades and end checks. A play call
 * takes the first READY slot, clones the kind's source object into it, and returns the clone's
 * instance ID as a handle; later handle-based calls search the pool for that ID. Each music
 * channel also remembers the last name requested on it, so StopBGM without a key and PauseAll can
 * act on that channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    /// <summary>
    /// Every slot gets an idle SoundObject here; GetWork, CheckPlay, Stop and StopAll then index
    /// slots without null checks, so they rely on this having run.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        for ( int i = 0; i < m_Object.Length; ++i )
        {
            m_Object[ i ] = new SoundObject();
        }
    }

    /// <summary>
    /// Music play calls return -1 on failure, while PlaySE returns 0.
    /// </summary>
    public const int ERROR_HANDLE = -1;

	public enum SOUND_KIND
	{
        BGM_00,
        BGM_01,
        BGM_02,
        BGM_03,
        MAX_BGM_NUM,
        /// <summary>
        /// SE shares the value 4 with MAX_BGM_NUM: the SE slot follows the BGM entries.
        /// </summary>
        SE = MAX_BGM_NUM,
		/// <summary>
		/// NUM, being 5, is past the end of the array in GetAudioSource; SoundObject.Clear uses it
		/// to mark a slot with no kind.
		/// </summary>
		NUM,
	}


    //サウンドデータとして追加するのに必要なデータ
    [Serializable]
    public class SoundKeyValuePair : IComparable<SoundKeyValuePair> 
    {
        /// <summary>
        /// A new pair has an empty ID, no clip, full volume, no loop and a unique number of -1.
        /// </summary>
        public SoundKeyValuePair()
        {
            ID = string.Empty;
            Object = null;
            Volume = 1.0f;
            Loop = false;
            UniqueNumber = -1;
        }
        public string ID;
        // ID文字列の取得
        public string GetID()
        {
            return ID;
        }

        // IComparableインターフェース(ID比較)の実装
        public int CompareTo(SoundKeyValuePair other)
        {
            // Pairs sort by ID through string.CompareTo, which compares culture-sensitively.
            return ID.CompareTo(other.ID);
        }

        public AudioClip Object;
        public float Volume;
        public bool Loop;
        public int UniqueNumber;
    }

    /// <summary>
    /// This caps how many sounds can exist at once; when all 64 slots are busy, GetWork finds none
    /// and every play call fails.
    /// </summary>
    const int BufferSize = 64; 

    /// <summary>
    /// Load uses Dictionary.Add, so each key can be loaded into a table only once; a second load of
    /// the same key throws.
    /// </summary>
    private Dictionary< string, SoundSetting > m_SEs = new Dictionary< string, SoundSetting >();
    private Dictionary<string, SoundSetting> m_BGMs = new Dictionary<string, SoundSetting>();

    [SerializeField]
    private SoundList m_SoundList = null;

    [SerializeField]
    private GameObject m_BGM00Source = null;

    [SerializeField]
    private GameObject m_BGM01Source = null;

    [SerializeField]
    private GameObject m_BGM02Source = null;

    [SerializeField]
    private GameObject m_BGM03Source = null;

    [SerializeField]
    private GameObject m_SESource = null;

    public SoundObject[] m_Object = new SoundObject[ BufferSize ];

	// ---------- 変数
	private string[] m_LastBGMName = new string[( int )SOUND_KIND.MAX_BGM_NUM];

    public GameObject GetAudioSource( SOUND_KIND kind )
    {
        // The array follows the enum order, so BGM_02 (2) gives m_BGM02Source and SE (4) gives
        // m_SESource; NUM or larger throws an index error.
        GameObject[] temp = new GameObject[]{ m_BGM00Source, m_BGM01Source, 
                                                m_BGM02Source, m_BGM03Source,
                                                m_SESource
                                            };
        return temp[ ( int )kind ];
    }

    public GameObject GetSESource()
    {
        return m_SESource;
    }
//=============================================================================
/**
*	Start
*/
//=============================================================================
    void Start()
    {
        if( null == m_SoundList )
        {
            // Without a list nothing is loaded, and every play fails at the setting lookup.
            return;
        }

        // リストの全要素を回す
        foreach( var param in m_SoundList.Param )
        {
            if( param.SoundType == SoundList.SOUND_TYPE.BGM ) 
            {
                LoadBGM( param.SoundKey
                       , param.AssetPath
                       , param.Volume 
                       ); 
            }
            else
            {
                // Every entry whose type is not BGM is loaded as an effect.
                LoadSE( param.SoundKey
                      , param.AssetPath
                      , param.Volume 
                      ); 
            }
        } 
    }

//=============================================================================
/**
*	Update
*/
//=============================================================================
	void Update()
	{
        for ( int i = 0; i < m_Object.Length; ++i )
        {
            if ( null != m_Object[ i ] )
            {
                m_Object[ i ].Update();
            }
        }
	}


    /// <summary>
    /// Only READY slots are free. A paused or fading slot keeps its place, and the search always
    /// returns the lowest free index.
    /// </summary>
    private SoundObject GetWork()
    {
        for ( int i = 0; i < m_Object.Length; ++i )
        {
            if( m_Object[ i ].IsReady() )
            {
                return m_Object[ i ];
            }
        }

        return null;
    }

//=============================================================================
/**
*	GetBGMKey
*/
//=============================================================================
    private string GetBGMKey( int handle )
    {
        // The number matched here is the key's hash code stored by Load, not the instance ID
        // handle that PlayBGM returns; with no match the result is null.
        return m_BGMs.Where( entry => entry.Value.UniqueNumber == handle )
                     .Select( entry => entry.Key )
                     .FirstOrDefault();
    }

//=============================================================================
/**
*	GetSoundSetting
*/
//=============================================================================
    private SoundSetting GetSoundSetting( string key, SOUND_KIND kind )
    {
        // Effects are looked up in m_SEs and every BGM channel looks in m_BGMs.
        if( SOUND_KIND.SE == kind )
        {
            if( false == m_SEs.ContainsKey( key ) )
            {
                return null;
            }

            return m_SEs[ key ];
        }
        else
        {
            if( false == m_BGMs.ContainsKey( key ) )
            {
                return null;
            }

            return m_BGMs[ key ];
        }
    }

//=============================================================================
/**
*	PlaySound
*/
//=============================================================================
    private int PlaySound( string key, SoundManager.SOUND_KIND kind, float fadeTime = 1.0f  )
    {
        // 同じ曲が鳴っていたら鳴らさない
        if( true == CheckPlay( key ) )
        {
            return ERROR_HANDLE;
        }

        SoundObject work = GetWork();
        if ( null == work )
        {
            return ERROR_HANDLE; 
        }

        SoundSetting setting = GetSoundSetting( key, kind );
        if( null == setting )
        {
            return ERROR_HANDLE; 
        }

        if( null == setting.Clip )
        {
            return ERROR_HANDLE; 
        }

        GameObject obj = GetAudioSource( kind );
        if ( null == obj )
        {
            return ERROR_HANDLE; 
        }

        if( false == work.Init( obj ) )
        {
            return ERROR_HANDLE; 
        }

        // Music always loops here, and the volume comes from the loaded setting.
        if( false == work.Play( kind, key, setting.Clip, fadeTime, setting.Volume, true ) )
        {
            return ERROR_HANDLE;
        }

        return work.GetHandle();        
    }

//=============================================================================
/**
*	昔Soundの関数を継承して作った関数ココから下
*/
//=============================================================================

//=============================================================================
/**
*	PlayBGM
*/
//=============================================================================
    public int PlayBGM( string str, float fadeTime = 1.0f, SOUND_KIND kind = SOUND_KIND.BGM_00 )
    {
        if( false == SaveData.SystemSaveData.BGEnabled )
        {
            return ERROR_HANDLE;
        }

		m_LastBGMName[ ( int )kind ] = str;
        return PlaySound( str, kind, fadeTime );
    }

//=============================================================================
/**
*	FadeBGM
*/
//=============================================================================
    public bool FadeBGM( int uniqueNumber, float fadeTime = 1.0f )
    {
        var key = GetBGMKey( uniqueNumber );

        return FadeBGM( key, fadeTime, SOUND_KIND.BGM_00 );
    }

    /// <summary>
    /// The name is recorded before any check. If a slot already holds this channel, it cross-fades:
    /// for example, with "A" on BGM_00, FadeBGM("B", 1) fades A out over one second and then fades
    /// B in over one second in the same slot. With no such slot, PlayBGM starts the music fresh.
    /// </summary>
    public bool FadeBGM( string key, float fadeTime = 1.0f, SOUND_KIND kind = SOUND_KIND.BGM_00)
    {
        if ( false == SaveData.SystemSaveData.BGEnabled )
        {
            return false;
        }

		m_LastBGMName[ ( int )kind ] = key;

        // 同じ曲が鳴ってたら鳴らさない
        if( true == CheckPlay( key ) )
        {
            return false;
        }

        SoundSetting setting = GetSoundSetting( key, kind );
        if( null == setting )
        {
            return false; 
        }

        if( null == setting.Clip )
        {
            return false; 
        }

		// 既に何か鳴っていたらフェード命令を出す
        for( int i = 0; i < m_Object.Length; ++i )
        {
			// Idle slots have kind NUM, so only a slot that is sounding, fading or paused on this
			// channel matches.
			if( true == m_Object[ i ].IsSoundKind( kind ) )
			{
				return m_Object[ i ].Fade2BGM( key, setting.Clip, fadeTime, setting.Volume, kind );
			}
        }

		// 見つからなかったら新規でプレイバック
        return ERROR_HANDLE != PlayBGM( key, fadeTime, kind );
    }

//=============================================================================
/**
*	StopBGM
*/
//=============================================================================
    // 引数無しは最後に再生したBGMを止める
    public bool StopBGM( string key = "", float fadeTime = 1.0f, SOUND_KIND kind = SOUND_KIND.BGM_00)
    {
        // 引数無しだったら最後に再生したBGM名から止める
        if ( string.Empty == key )
        {
            key = m_LastBGMName[ ( int )kind ];
            m_LastBGMName[ ( int )kind ] = string.Empty;
        }
		
        if( false ==  CheckPlay( key ) )
        {
            return false;
        }

        SoundSetting setting = GetSoundSetting( key, kind );
        if( null == setting )
        {
            return false; 
        }

        if( null == setting.Clip )
        {
            return false; 
        }

        for( int i = 0; i < m_Object.Length; ++i )
        {
            if( true == m_Object[ i ].IsSoundKind( kind )
            &&  true == m_Object[ i ].IsSoundName( key  ) )
            {
                 return m_Object[ i ].Stop( kind, fadeTime );
            }
        }

        return false;
    }

//=============================================================================
/**
*	PauseBGM
*/
//=============================================================================
    public bool PauseBGM( string key = "", bool pause = false, SOUND_KIND kind = SOUND_KIND.BGM_00)
    {
        if ( false == SaveData.SystemSaveData.BGEnabled )
        {
            return false;
        }

        if( false == CheckPlay( key ) )
        {
            return false; 
        }

        SoundSetting setting = GetSoundSetting( key, kind );
        if( null == setting )
        {
            return false; 
        }

        if( null == setting.Clip )
        {
            return false; 
        }

        for( int i = 0; i < m_Object.Length; ++i )
        {
            if( true == m_Object[ i ].IsSoundKind( kind )
            &&  true == m_Object[ i ].IsSoundName( key  ) )
            {
                 m_Object[ i ].Pause( pause );
                 return true;
            }
        }

        return false;
    }

//=============================================================================
/**
*	PlaySE 終了
*/
//=============================================================================
    public int PlaySE( string key, float volume = -1.0f, float fadeTime = 0.0f, bool loop = false )
    {
        // SEがOFFならやめる
        if( false == SaveData.SystemSaveData.SEEnabled )
        {
            return 0;
        }

        // すでに鳴っていて、かつ再生開始から0.1秒未満なら鳴らさない
        float temp = 0f;
        // A non-looping request is dropped while the same key's shortest elapsed time is under 0.1
        // s. For example, "HIT" started 0.05 s ago blocks a new copy, but at 0.12 s the new copy
        // plays in another slot. Elapsed time only advances for one-shot effects.
        if( true == CheckPlay( key, ref temp )
        &&  false == loop 
        &&  temp < 0.1f 
          )
        {
            return 0;
        }

        // 変わりのSEを取得
        SoundSetting setting = GetSoundSetting( key, SOUND_KIND.SE );
        if( null == setting )
        {
            return 0;
        }

        if( null == setting.Clip )
        {
            return 0;
        }

        // 使用するオブジェクトを取得
        SoundObject soundObj = GetWork();

        if( null == soundObj )
        {
            return 0;
        }

        // Effects always clone the effect source, whatever channel setup the music uses.
        if( false == soundObj.Init( m_SESource ) )
        {
            return 0;
        }

        // A negative volume (the default) takes the loaded volume.
        if( false == soundObj.Play( SOUND_KIND.SE, key, setting.Clip, fadeTime, ( volume < 0.0f ) ? setting.Volume : volume, loop ) )
        {
            return 0;
        }

        return soundObj.GetHandle();
    }

//=============================================================================
/**
*	GetSoundObject
*/
//=============================================================================
    private SoundObject GetSoundObject( int handle )
    {
        for( int i = 0; i < m_Object.Length; ++i )
        {
            if( null == m_Object[ i ] )
            {
                continue;
            }

            if( handle == m_Object[ i ].GetHandle() )
            {
                return m_Object[ i ];
            }        
        }

        return null;   
    }


//=============================================================================
/**
*	StopSE
*/
//=============================================================================
    public bool StopSE( int handle, float fade = 0.0f )
    {
        SoundObject temp = GetSoundObject( handle );
        if( null == temp )
        {
            return false; 
        }

        temp.Stop( SOUND_KIND.SE, fade );

        return true;
    }

//=============================================================================
/**
*	SetVolume
*/
//=============================================================================
    public bool SetVolume( int handle, float volume )
    {
        SoundObject temp = GetSoundObject( handle );
        if( null == temp )
        {
            return false;
        }

        temp.SetVolume( volume );

        return true;
    }

    /// <summary>
    /// Returns 0 when the handle matches no slot. During a fade it reports the current ramped
    /// level, not the target.
    /// </summary>
    public float GetVolume( int handle )
    {
        SoundObject temp = GetSoundObject( handle );
        if( null == temp )
        {
            return 0.0f;
        }
        
        return temp.GetVolume();
    }

//=============================================================================
/**
*	SetPitch
*/
//=============================================================================
    public bool SetPitch( int handle, float pitch )
    {
        SoundObject temp = GetSoundObject( handle );
        if( null == temp )
        {
            return false; 
        }

        temp.SetPitch( pitch );

        return true;
    }

//=============================================================================
/**
*	SetPitch by SoundName
*/
//=============================================================================
    public bool SetPitch( string str, float pitch )
    {
        SoundObject temp = null;
        for ( int i = 0; i < m_Object.Length; ++i )
        {
            temp = m_Object[ i ];
            if ( null == temp )
            {
                continue;
            }

            if( true == temp.IsSoundName( str ) )
            {
                temp.SetPitch( pitch );
            }
        }

        return false;
    }

//=============================================================================
/**
*	PauseSE 終了
*/
//=============================================================================
    public bool PauseSE( int handle, bool pause )
    {
        SoundObject temp = GetSoundObject( handle );
        if( null == temp )
        {
            return false; 
        }

        temp.Pause( pause );

        return true;
    }

//=============================================================================
/**
*	StopSE 終了
*/
//=============================================================================
    public void StopSE( string str, float fade = 0.0f )
    {
        SoundObject temp = null;
        for( int i = 0; i < m_Object.Length; ++i )
        {
            temp = m_Object[ i ];
            if( null == temp )
            {
                continue;
            }

            if( true == temp.IsSoundName( str ) )
            {
                temp.Stop( SOUND_KIND.SE , fade );
            }           
        }
    }

//=============================================================================
/**
*	PauseAll 終了
*/
//=============================================================================
    public void PauseAll( bool flg  )
    {	
		// BGMを再開する
		if( false == flg )
		{
			for ( int i = 0; i < m_LastBGMName.Length; ++i )
			{
                // Each channel restarts its own last music; a channel never played has no name.
                if ( null != m_LastBGMName[ i ] )
                {
                    FadeBGM( m_LastBGMName[ i ], 0.0f, ( SOUND_KIND )i );
                }
			}
		}
		// BGMを止める
		else
		{
			for ( int i = 0; i < m_LastBGMName.Length; ++i )
			{
                // A named key does not clear m_LastBGMName, which is what lets the resume branch
                // find it again.
                StopBGM( m_LastBGMName[ i ], 0.0f, ( SOUND_KIND )i );
			}
		}
    }

//=============================================================================
/**
*	StopAll 終了
*/
//=============================================================================
    public void StopAll()
    {
		m_LastBGMName = Enumerable.Repeat( string.Empty, ( int )SOUND_KIND.MAX_BGM_NUM ).ToArray();

        for( int i = 0; i < m_Object.Length; ++i )
        {
            m_Object[ i ].Release();
        }
    }

//=============================================================================
/**
*	StopBySoundKind 終了
*/
//=============================================================================
    public void Stop( SOUND_KIND kind, float fadeTime )
    {
        for( int i = 0; i < m_Object.Length; ++i )
        {
            m_Object[ i ].Stop( kind, fadeTime );
        }     
    }

//=============================================================================
/**
*	CheckPlay 終了
*/
//=============================================================================
    public bool CheckPlay( string str )
    {
        float temp = 0.0f;

        for( int i = 0; i < m_Object.Length; ++i )
        {
            if( true == m_Object[ i ].IsPlayCheck( str , ref temp ) )
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Reports the smallest elapsed time among matching slots. For example, matches at 0.3 and 0.05
    /// give 0.05. The time is left unchanged when nothing matches, and times of 1000 s or more are
    /// never reported.
    /// </summary>
    public bool CheckPlay( string str, ref float time )
    {
        float temp = 0.0f;
        float maxTime = 1000.0f;
        bool flg = false;

        // 全てのオブジェクトから確認する
        for( int i = 0; i < m_Object.Length; ++i )
        {
            // IsPlayCheckはtimeが代入されます
            // ので temp で count する
            if( true == m_Object[ i ].IsPlayCheck( str , ref temp ) )
            {
                // 最も再生時間の短いもの
                if( temp < maxTime )
                {
                    maxTime = temp;
                    time = maxTime;
                    flg = true;
                }
            }
        }
        
        return flg ;

    }

//=============================================================================
/**
*	LoadBGM 終了
*/
//=============================================================================
    public  bool LoadBGM( string key, string path, float volume = 1.0f )
    {
        return Load( key, ( "BGM/" + path ), ref m_BGMs, volume );
    }

    public  bool LoadBGM( string key )
    {
        return Load( key, ( "BGM/" + key ), ref m_BGMs, 1.0f );
    }

//=============================================================================
/**
*	LoadSE 終了
*/
//=============================================================================
    public  bool LoadSE( string key )
    {
        return Load( key, ( "SE/" + key ), ref m_SEs );
    }

//=============================================================================
/**
*	LoadSE 終了
*/
//=============================================================================
    public  bool LoadSE( string key, string path, float volume = 1.0f )
    {
        return Load( key, ( "SE/" + path ), ref m_SEs, volume );
    }

//=============================================================================
/**
*	Load 終了　
*/
//=============================================================================
    private bool Load( string key, string path, ref Dictionary< string, SoundSetting > buff, float volume = 1.0f )
    {
        AudioClip clip = null;

        clip = ( AudioClip )Resources.Load( "Sound/" + path, typeof( AudioClip ) );
        if ( null == clip )
        {
            return false;
        }

        SoundSetting setting = new SoundSetting();
        setting.Clip = clip;
        setting.Volume = volume;
        setting.UniqueNumber = key.GetHashCode();
        buff.Add( key, setting );

        clip = null;

        return true;
    }

//=============================================================================
/**
*	ReleaseBGM 終了
*/
//=============================================================================
    //音を消す
    public bool ReleaseBGM( string str )
    {
        StopBGM( str, 0.0f, SOUND_KIND.BGM_00 );
        return Release( str, ref m_BGMs );
    }

//=============================================================================
/**
*	ReleaseSE 終了
*/
//=============================================================================
    public bool ReleaseSE( string str )
    {
        StopSE( str );
        return Release( str, ref m_SEs );      
    }

//=============================================================================
/**
*	Release 終了
*/
//=============================================================================
    private bool Release( string str, ref Dictionary< string, SoundSetting > buff )
    {
        if ( false == buff.ContainsKey( str ) )
        {
            return false;
        }

        buff[ str ].Clip = null;

        return true;
    }
}
