/*
 * Pushes the color field, or only its alpha, onto the exSprite every frame, so animating color
 * drives the sprite. Commit is called only when IsCommit is set.
 */
using UnityEngine;

public class ex2DSpriteAnimation : MonoBehaviour {
    public Color color;
    public bool OnlyAlpha;

    private exSprite m_Sprite;
    public bool IsCommit;

    // Use this for initialization
    void Start () {
        m_Sprite = GetComponent<exSprite>();
    }
    
    // Update is called once per frame
    void Update () {

        if(OnlyAlpha == true)
        {
            Color c = m_Sprite.color;
            c.a = color.a;
            m_Sprite.color = c;    
        }else{
            m_Sprite.color = color;
        }
        
        if (IsCommit == true)
        {
            m_Sprite.Commit();
        }
    }
}
