/*
 * Pre-instantiates a fixed number of inactive GameObjects, each from one prefab or from a randomly
 * chosen list entry, and hands them out on request. Callers activate a returned object themselves,
 * and an object counts as free again once it is inactive in the hierarchy. When every object is in
 * use, the pool can grow by one; otherwise it returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolManager : MonoBehaviour 
{


	[SerializeField] private bool m_insertRandomGameObjects = false;
	[SerializeField] private List<GameObject> m_listOfGameobjects;

	[SerializeField] private GameObject m_pooledObjectPrefab;
    [SerializeField] private int m_poolSize;
	[SerializeField] private bool m_canGrow = false;

	private List<GameObject> m_pooledObjectsList;

	protected virtual void Awake()
	{
        m_pooledObjectsList = new List<GameObject>();
        for (int i = 0; i < m_poolSize; i++)
        {
			GameObject pooledObject;

			if(!m_insertRandomGameObjects)
			{
            pooledObject = Instantiate(m_pooledObjectPrefab);
			}
			else
			{
			pooledObject = Instantiate(m_listOfGameobjects[Random.Range(0, m_listOfGameobjects.Count)]);
			}

			pooledObject.SetActive(false);
            m_pooledObjectsList.Add(pooledObject);
        }
	}

	public GameObject GetObjectFromPool()
	{
		// if there is any free gameobjects in the pool
		// which are not active in the hierachry then retur
		// that object
		
		foreach(GameObject eachGameObject in m_pooledObjectsList)
		{
			if(!eachGameObject.activeInHierarchy)
			{
				return eachGameObject;
			}
		}

		if(m_canGrow)
		{
		 // Grown objects are added still active, unlike those created in Awake.
		 GameObject pooledObject = m_insertRandomGameObjects ? Instantiate(m_listOfGameobjects[Random.Range(0, m_listOfGameobjects.Count)]) : Instantiate(m_pooledObjectPrefab);
		 m_pooledObjectsList.Add(pooledObject);
		 return pooledObject;
		}

		return null;
	}

    /// <summary>
    /// Returns every object, including grown ones, to the free state.
    /// </summary>
    public void MakeEntirePoolInactive()
    {
        foreach (GameObject eachGameobject in m_pooledObjectsList)
        {
            eachGameobject.SetActive(false);
        }
    }

}
