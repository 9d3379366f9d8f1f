/*
 * Places poles and joins them with a Vectrosity line: each SetPosition call spawns a pole prefab
 * as a child, appends the point, and redraws the whole point list in 3D relative to this
 * transform. Start places the first pole at the anchor's own position, and the line object is
 * created on the first call and reused afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using Vectrosity;

public class PoleAnchor : MonoBehaviour {
    
    public GameObject m_PolePrefab;
    public GameObject m_TrailPrefab;
    
    public List<Transform> m_Poles = new List<Transform>();
    public List<Vector3> m_Positions = new List<Vector3>();
    
    // Vector line vars including the trail
    public VectorLine vectorLine;
    public Material vectorLineMaterial;
    
    private TrailRenderer m_Trail;
    
    
    void Start()
    {
        SetPosition(this.transform.position);
    }
    
	public void SetPosition(Vector3 position)
	{
        GameObject poleGo = Instantiate(m_PolePrefab, position, Quaternion.identity) as GameObject;
        poleGo.transform.parent = this.transform;
        
        m_Poles.Add(poleGo.transform);
        m_Positions.Add(position);
        
        if(vectorLine == null)
        {
            // With LineType.Discrete, points are joined in pairs, so a segment appears only once a
            // second point has been added.
            vectorLine = new VectorLine("Pole", 
            					m_Positions.ToArray(), 
            					Color.green, 
                                vectorLineMaterial, 
                                1.0f, 
                                LineType.Discrete, 
                                Joins.Weld);
        }
        if(m_Positions.Count > 0)
        {
            vectorLine.drawTransform = this.transform;
            vectorLine.points3 = m_Positions.ToArray();
            vectorLine.Draw3D();
        }
	}
}
