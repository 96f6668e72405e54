// Stand-in for 2D Toolkit's tk2dBaseSprite: the sprite shown (ids from one open name table, as no sprite collection ships), colour and scale.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	static readonly List<string> spriteNames = new List<string>();

	[SerializeField] int _spriteId;
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;

	public int spriteId { get { return _spriteId; } set { _spriteId = value; } }
	public Color color { get { return _color; } set { _color = value; } }
	public Vector3 scale { get { return _scale; } set { _scale = value; } }

	public int GetSpriteIdByName(string name)
	{
		int id = spriteNames.IndexOf(name);
		if (id < 0)
		{
			spriteNames.Add(name);
			id = spriteNames.Count - 1;
		}
		return id;
	}

	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }
}
