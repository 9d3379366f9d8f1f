/*
 * Holds a serialized array of records, each pairing a class name string with an integer score.
 * Unity serialization fills the records through their private fields, and Param exposes the array
 * read-only.
 */
using System;


internal class ClassListImporterUtil
{
    public static readonly string KEY_WORD = "メッセージ";
};

public class ClassList : DataClassBase
{
    [Serializable]
    public class InnerClass
    {
        public string ClassName
        {
            get
            {
                return m_ClassName;
            }
            set
            {
                m_ClassName = value;
            }
        }

        public int Score
        {
            get
            {
                return m_Score;
            }
            set
            {
                m_Score = value;
            }
        }

        // ---------- 変数
        [UnityEngine.SerializeField]
        private int    m_Score      = 0;
        [UnityEngine.SerializeField]
        private string m_ClassName  = string.Empty;
    };

    /// <summary>
    /// Param returns the stored array itself, so changes to its elements are seen by every holder
    /// of this object.
    /// </summary>
    public ClassList.InnerClass[] Param
    {
        get
        {
            return m_Param;
        }
    }

    // ---------- 変数
    [UnityEngine.SerializeField]
    private ClassList.InnerClass[] m_Param;
}
