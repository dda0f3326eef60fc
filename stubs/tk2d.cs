// Stand-in for 2D Toolkit's sprite and text classes: a sprite keeps the name of the sprite it shows and its
// colour, a text mesh shows its text once committed. Not 2D Toolkit's code: written from its callers.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);

	// The sprite shown, for the host to read.
	public string spriteNaam;

	public void SetSprite(string name)
	{
		spriteNaam = name;
	}

	// Every sprite here is 1 x 1.
	public Bounds GetBounds()
	{
		return new Bounds(new Vector3(), new Vector3(1, 1, 0));
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";

	// The text shown, as of the last Commit.
	public string getoond = "";

	public void Commit()
	{
		getoond = text;
	}
}
