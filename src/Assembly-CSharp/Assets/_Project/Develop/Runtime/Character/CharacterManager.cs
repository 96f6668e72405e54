/*
 * Holds the shared skeleton root that characters are cloned from, the GirlPrefab bundle resource
 * created on first use, and a list of PlayerInstance objects it updates each frame until they
 * complete or lose their root object. Instance creates a persistent object on first access, and
 * Awake builds the root with a Bip01 child far from the origin.
 */
using UnityEngine;
using System.Collections.Generic;

// 캐릭터 뼈대와 파츠 번들(GirlPrefab)을 가지고, 로딩중인 PlayerInstance 를 매 프레임 갱신한다.
public class CharacterManager : MonoBehaviour
{
	static CharacterManager instance;

	public GameObject rootObject;
	ABResource girlPrefab;

	List<PlayerInstance> listInstance = new List<PlayerInstance>();

	public static CharacterManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("CharacterManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<CharacterManager>();
			}
			return instance;
		}
	}

	public ABResource GirlPrefab
	{
		get
		{
			if (girlPrefab == null)
				girlPrefab = new ABResource("GirlPrefab");
			return girlPrefab;
		}
	}

	void Awake()
	{
		instance = this;

		rootObject = new GameObject("girl_root");
		rootObject.transform.parent = transform;
		new GameObject("Bip01").transform.parent = rootObject.transform;
		rootObject.transform.position = new Vector3(400f, 400f, 400f);
	}

	public void AddNewInstance(PlayerInstance player)
	{
		if (!listInstance.Contains(player))
			listInstance.Add(player);
	}

	void Update()
	{
		// Runs backwards so RemoveAt does not skip the entry after a removed one.
		for (int i = listInstance.Count - 1; i >= 0; --i)
		{
			PlayerInstance player = listInstance[i];
			if (player.rootGO == null)
			{
				listInstance.RemoveAt(i);
				continue;
			}

			player.Update();
			if (player.bCompleted)
				listInstance.RemoveAt(i);
		}
	}
}
