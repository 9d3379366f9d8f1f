/*
 * Destroys its own GameObject once m_Duration seconds of scaled game time have passed.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroy : MonoBehaviour
{
    [SerializeField]
    private float m_Duration = 3.0f;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(m_Duration);

        Destroy(gameObject);
    }
}
