/*
 * Keeps a ground shadow under a parent object. Init must be called with that parent so the cached
 * transforms exist. The component disables itself in Start and only updates while its renderer is
 * visible. Each update copies the parent's x and z at a fixed height and shrinks the shadow as a
 * ragdoll or dynamic obstacle rises. It destroys itself once the parent is gone.
 */
using UnityEngine;

public class Shadow : MonoBehaviour
{
    private GameObject ParentObj;
    private bool isRagDoll;
    private bool isDynamicObj;

    private Transform m_trans;
    private Transform p_trans;

    private static readonly float SHADOW_HEIGHT = 0.3f;

    private void Start()
    {
        enabled = false;
    }

    private void OnBecameVisible()
    {
        enabled = true;
    }

    private void OnBecameInvisible()
    {
        enabled = false;
        DestroyShadow();
    }

    void Update()
    {
        ShadowMove();
        ShadowScale();
        DynamicScale();
        DestroyShadow();
    }

    public void Init(GameObject _pobj)
    {
        ParentObj = _pobj;
        // Unity's bool conversion of a component is true only when the component exists, so these
        // flags record whether the parent has one.
        isRagDoll = (bool)ParentObj.GetComponent<EnemyRagDoll>();
        isDynamicObj = (bool)ParentObj.GetComponent<DynamicObstacle>();

        m_trans = gameObject.transform;
        p_trans = ParentObj.transform;
    }

    private void ShadowMove()
    {
        if (ParentObj != null)
        {
            m_trans.position = new Vector3(p_trans.position.x, SHADOW_HEIGHT, p_trans.position.z);
        }
    }

    private void ShadowScale()
    {
        if (ParentObj != null)
        {
            if (isRagDoll)
            {
                // The ratio falls by 0.1 per unit of parent height and is clamped to [0.3, 1]. At
                // y = 4 the ratio is 0.6, which sets the x and z scale to 1.2.
                float ratio = 1.0f - p_trans.position.y * 0.1f;
                if (ratio <= 0.3f)
                {
                    ratio = 0.3f;
                }
                if (ratio >= 1.0f)
                {
                    ratio = 1.0f;
                }

                if (ratio >= 0.3f)
                {
                    m_trans.localScale = new Vector3(ratio * 2.0f, 1.0f, ratio * 2.0f);
                }
            }
        }
    }

    private void DynamicScale()
    {
        if (ParentObj && isDynamicObj)
        {
            // Same clamp as the ragdoll case, but scaled by 2.5: at y = 4 the ratio 0.6 gives a
            // scale of 1.5.
            float ratio = 1.0f - p_trans.position.y * 0.1f;
            if (ratio <= 0.3f)
            {
                ratio = 0.3f;
            }
            if (ratio >= 1.0f)
            {
                ratio = 1.0f;
            }

            if (ratio >= 0.3f)
            {
                m_trans.localScale = new Vector3(ratio * 2.5f, 1.0f, ratio * 2.5f);
            }
        }
    }

    private void DestroyShadow()
    {
        // Unity's null comparison is also true for a destroyed parent, so the shadow goes away
        // with its owner.
        if (ParentObj == null)
        {
            Destroy(gameObject);
        }
    }

}
