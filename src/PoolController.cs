/*
 * Keeps one prefab's copies inactive under this object and hands them out on request, tracking
 * which are taken in a parallel list of flags. Get grows the pool by one when no copy is free.
 * Return reparents a copy back here and deactivates it.
 */
using System.Collections.Generic;
using UnityEngine;
public class PoolController : MonoBehaviour {

	[SerializeField] private GameObject template;
	[SerializeField] private int objectsNumber;

	/// <summary>
	/// The two lists run in parallel: isFree[i] tells whether instanses[i] is handed out.
	/// </summary>
	private List<GameObject> instanses = new List<GameObject>();
	private List<bool> isFree = new List<bool>();

	private void Awake() {
		if(transform.parent == null) {
			DontDestroyOnLoad(gameObject);
		}
		
		prespawnObjects();
	}

	public void Init(GameObject prefab, int number) {
		template = prefab;
		objectsNumber = number;
		prespawnObjects();
	}

	private void prespawnObjects() {
		if(template == null) {
			return;
		}

		// This only tops the pool up to objectsNumber, so a lower count never removes copies.
		while(instanses.Count < objectsNumber) {
			GameObject n = Instantiate(template, transform);
			n.SetActive(false);
			n.name = template.name;
			instanses.Add(n);
			isFree.Add(true);
		}
	}

	public T Get<T>(Transform parent = null) where T : MonoBehaviour {
		return Get(parent).GetComponent<T>();
	}

	public GameObject Get(Transform parent = null) {
		GameObject go = null;

		// The loop keeps overwriting go, so the last free slot wins: with slots 0 and 2 free, slot
		// 2 is handed out.
		for(int i = 0; i < objectsNumber; i++) {
			if(isFree[i]) {
				go = instanses[i].gameObject;
			}
		}
		if(go == null) {
			// Every copy is taken here, so raising the count by one makes prespawnObjects add
			// exactly one new free copy.
			objectsNumber++;
			prespawnObjects();
			for(int i = 0; i < objectsNumber; i++) {
				if(isFree[i]) {
					go = instanses[i].gameObject;
				}
			}
		}
		go.transform.SetParent(parent);
		go.gameObject.SetActive(true);
		int index = instanses.IndexOf(go.gameObject);
		isFree[index] = false;

		return go;
	}

	public void Return(GameObject obj) {
		int index = instanses.IndexOf(obj);
		isFree[index] = true;
		obj.transform.SetParent(transform);
		obj.gameObject.SetActive(false);
	}

}
