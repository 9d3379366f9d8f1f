/*
 * Holds per-mission rows as serialized data, one InnerClass per entry with a level, a mission
 * type, counters, a list of tendency values, a boss index and timing values. The outer class
 * exposes the rows as the read-only array Param, which stays null until serialized data fills it.
 * The row setters store values as given, without range checks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Message;

public class MissionList : DataClassBase
{
    [System.Serializable]
    public class InnerClass
    {
        [SerializeField]
        private int m_Level = 0;
        public int Level
        {
            get
            {
                return m_Level;
            }
            set
            {
                m_Level = value;
            }
        }
        /// <summary>
        /// The type is stored as a plain int, so any integer value is accepted.
        /// </summary>
        [SerializeField]
        private int m_MissionType = 0;
        public int MissionType
        {
            get
            {
                return m_MissionType;
            }
            set
            {
                m_MissionType = value;
            }
        }

        [SerializeField]
        private int m_NextTotal = 0;
        public int NextTotal
        {
            get
            {
                return m_NextTotal;
            }
            set
            {
                m_NextTotal = value;
            }
        }

        [SerializeField]
        private int m_Amount = 0;
        public int Amount
        {
            get
            {
                return m_Amount;
            }
            set
            {
                m_Amount = value;
            }
        }

        /// <summary>
        /// Starts as an empty list, so a row built in code has a list to add to. The setter can
        /// replace it with any list, including null.
        /// </summary>
        [SerializeField]
        private List<int> m_Tendency = new List<int>();
        public List<int> Tendency
        {
            get
            {
                return m_Tendency;
            }
            set
            {
                m_Tendency = value;
            }
        }

        [SerializeField]
        private int m_Energy = 0;
        public int Energy
        {
            get
            {
                return m_Energy;
            }
            set
            {
                m_Energy = value;
            }
        }

        [SerializeField]
        private int m_BossIndex = 0;
        public int BossIndex
        {
            get
            {
                return m_BossIndex;
            }
            set
            {
                m_BossIndex = value;
            }
        }

        [SerializeField]
        private int m_BonusTime = 0;
        public int BonusTime
        {
            get
            {
                return m_BonusTime;
            }
            set
            {
                m_BonusTime = value;
            }
        }

        [SerializeField]
        private int m_HostageLayer = 0;
        public int HostageLayer
        {
            get
            {
                return m_HostageLayer;
            }
            set
            {
                m_HostageLayer = value;
            }
        }

    }

    /// <summary>
    /// Only serialized data or the inspector fills this array; nothing in this class assigns it.
    /// </summary>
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
