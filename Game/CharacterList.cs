/*
 * Holds per-character tuning rows as serialized data. Each InnerClass row keeps an index, speed,
 * armor and upgrade cost, and turns the index into a sprite name. CharacterList exposes the rows
 * as the read-only array Param, which stays null until serialized data fills it.
 */
using UnityEngine;
using System;


internal class CharacterListImporterUtil
{
    public static readonly string KEY_WORD = "メッセージ";
}

public class CharacterList : DataClassBase
{
    [System.Serializable]
    public class InnerClass
    {
        [SerializeField]
        int m_TankIndex = 0;
        public int TankIndex
        {
            get
            {
                return m_TankIndex;
            }
            set
            {
                m_TankIndex = value;
            }
        }
        // スプライト名の頭部
        private const string SPRITE_HEADER = "character_";

        [SerializeField]
        float m_Speed = 1;
        public float Speed
        {
            get
            {
                return m_Speed;
            }
            set
            {
                m_Speed = value;
            }
        }

        [SerializeField]
        float m_Armor = 1;
        public float Armor
        {
            get
            {
                return m_Armor;
            }
            set
            {
                m_Armor = value;
            }
        }


        [SerializeField]
        int m_UpgradeCost = 0;
        public int UpgradeCost
        {
            get
            {
                return m_UpgradeCost;
            }
            set
            {
                m_UpgradeCost = value;
            }
        }

        public string SpriteName
        {
            get
            {
                // The index is zero-padded to at least two digits and is never truncated: 3 gives
                // "character_03", 12 gives "character_12" and 123 gives "character_123".
                return SPRITE_HEADER + m_TankIndex.ToString().PadLeft(2,'0');
            }
        }
    }

    [SerializeField]
    private InnerClass[] m_Param = null;
    public InnerClass[] Param
    {
        get
        {
            return m_Param;
        }
    }
}
