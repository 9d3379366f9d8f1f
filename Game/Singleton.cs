#region using 
using UnityEngine;
#endregion using

/**
 *  Singletonクラス Singleton<T>は自分自身を入る　ジェネラル
 */
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    /**
     * static T型のInstance
     */
    private static T instance;

    /**
     * @return	T	
     */
    public static T I
    {
        get
        {
            return Singleton<T>.instance;
        }
    }

    /**
     * 
     * @return	static T	Instance
     */
    public static T GetInstance()
    {
        return Singleton<T>.instance;
    }

    /**
     * インスタンスをつくる
     * @return	void
     */
    void Awake()
    {
        if (Singleton<T>.instance == null)
        {
            // The constraint T : Singleton<T> makes this cast succeed when the class is declared
            // as intended.
            Singleton<T>.instance = this as T;
            Singleton<T>.instance.Init();
        }
    }

    /**
     *  ゲーム開始前にしなければならないこと
     *  @return	void
     */
    protected virtual void Init()
    {
    }

    /**
     *  AwakeからOnAppLicationQuitまでの間に
     */
    private void OnApplicationQuit()
    {
        Singleton<T>.instance = null;
    }
}
