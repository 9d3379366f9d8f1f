/*
 * Fills the UILabel on this GameObject with a message picked by the enum member name in
 * m_Mesage_ID, from the common table or the game table depending on m_CommonMessage. A coroutine
 * retries once per frame until the label exists and the lookup returns non-empty text, then stops.
 */
using System;
using System.Collections;
using UnityEngine;
using Message;

public class MessageHelper : MonoBehaviour
{
    [SerializeField] private string m_Mesage_ID;
    [SerializeField] private bool m_CommonMessage;

    private bool m_Complete;

    private IEnumerator Start()
    {
        while (!m_Complete)
        {
            UILabel label = gameObject.GetComponent<UILabel>();

            if (label != null)
            {
                if (m_CommonMessage)
                {
                    // Enum.Parse throws if m_Mesage_ID is not a member name of the chosen enum,
                    // and it runs again on every retry.
                    Common_msg id = (Common_msg)Enum.Parse(typeof(Common_msg), m_Mesage_ID);
                    var      ret = App.UI.GetCommonMessage(id);
                    if (!String.IsNullOrEmpty(ret))
                    {
                        label.text = ret;
                        m_Complete = true;
                    }
                }
                else
                {
                    Game_msg id = (Game_msg)Enum.Parse(typeof(Game_msg), m_Mesage_ID);
                    var ret = App.UI.GetGameMessage(id);
                    if (!String.IsNullOrEmpty(ret))
                    {
                        label.text = ret;
                        m_Complete = true;
                    }
                }
            }
            // Waits one frame before retrying, so an empty message keeps the coroutine polling.
            yield return null;
        }
    }
}
