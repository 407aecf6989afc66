// Stand-in for the 2D Toolkit sprite (tk2dSprite): a stable sprite id per sprite name, no drawing.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	static readonly List<string> names = new List<string>();
	public int spriteId;

	public string spriteName => spriteId >= 0 && spriteId < names.Count ? names[spriteId] : "";

	public int GetSpriteIdByName(string name)
	{
		int i = names.IndexOf(name);
		if (i < 0) { names.Add(name); i = names.Count - 1; }
		return i;
	}
}
