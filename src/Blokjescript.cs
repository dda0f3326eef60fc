using System;
using UnityEngine;

/// <summary>
/// Each tile of a square grid that is mapbreedte cells wide holds one of these. Its position gives
/// its cell, and the sprite at that cell in Globals.spritesmap is drawn with a shadow that depends
/// on the cell's neighbours.
/// </summary>
[Serializable]
public class Blokjescript : MonoBehaviour
{
	public GameObject particle;

	public int xstart;

	public int ystart;

	public bool startblokje;

	public int nummer;

	public int id;

	/// <summary>
	/// animeer, afteller and startemit together hold one pending particle burst that Animeer
	/// schedules and Update fires once.
	/// </summary>
	private bool animeer;

	private float afteller;

	private bool startemit;

	private float animatiegrootte;

	private float groeisnelheid = 1.5f;

	private bool vergroot;

	/// <summary>
	/// Rest scale taken in Start. Vergroot and Update use it to pulse the tile and return it to
	/// this size.
	/// </summary>
	private Vector3 scale;

	public virtual void Start()
	{
		// Maps world position to a grid column. The row on the next line negates y, so rows count
		// downward on screen. Init, SetSchaduwen and SetBlokjeLeeg repeat this formula.
		xstart = (int)Mathf.Round(transform.position.x / Globals.blokjew + Globals.mapbreedte / 2f - Globals.blokjew / 2);
		ystart = (int)Mathf.Round(-transform.position.y / Globals.blokjew + Globals.mapbreedte / 2f - Globals.blokjew / 2);
		scale = transform.localScale;
	}

	public virtual void Update()
	{
		// Fires after afteller has passed and clears both flags, so the burst happens once. It
		// then sets the cell's sprite colour back to opaque white.
		if (animeer && Time.time > afteller && startemit)
		{
			particle.particleEmitter.Emit((int)animatiegrootte);
			startemit = false;
			((tk2dBaseSprite)Globals.spritesmap[ystart * Globals.mapbreedte + xstart]).color = new Color(1f, 1f, 1f, 1f);
			animeer = false;
		}
		if (!vergroot)
		{
			return;
		}
		Vector3 schaal = transform.localScale;
		schaal.x += Time.deltaTime * groeisnelheid;
		schaal.y += Time.deltaTime * groeisnelheid;
		transform.localScale = schaal;
		// Only reached while shrinking. The tile snaps back to rest scale and the step becomes
		// positive again. Adding 1 to z undoes the -1 from Vergroot.
		if (transform.localScale.x <= scale.x)
		{
			groeisnelheid = -groeisnelheid;
			transform.localScale = scale;
			Vector3 positie = transform.position;
			positie.z += 1;
			transform.position = positie;
			vergroot = false;
		}
		// At 1.3 times rest size the step flips sign and the tile starts shrinking. With a step
		// of 1.5 per second, growth takes about 0.2 s when the rest scale is 1.
		if (transform.localScale.x > scale.x * 1.3f)
		{
			groeisnelheid = -groeisnelheid;
		}
	}

	public virtual void Init()
	{
		int xMap = (int)Mathf.Round(transform.position.x / Globals.blokjew + Globals.mapbreedte / 2f - Globals.blokjew / 2);
		int yMap = (int)Mathf.Round(-transform.position.y / Globals.blokjew + Globals.mapbreedte / 2f - Globals.blokjew / 2);
		((tk2dBaseSprite)Globals.spritesmap[yMap * Globals.mapbreedte + xMap]).color = new Color(1f, 1f, 1f, 1f);
		// Order matters: for cell (0,0) both edge sprites are set, then "binnenhoek" overwrites
		// them.
		if (yMap == 0)
		{
			SetSprite(xMap, yMap, "h2");
		}
		if (xMap == 0)
		{
			SetSprite(xMap, yMap, "v2");
		}
		if (xMap == 0 && yMap == 0)
		{
			SetSprite(xMap, yMap, "binnenhoek");
		}
		if (xMap > 0 && yMap > 0)
		{
			SetSprite(xMap, yMap, "leeg");
		}
		animeer = false;
		startemit = false;
	}

	public virtual void SetSchaduwen()
	{
		int xMap = (int)Mathf.Round(transform.position.x / Globals.blokjew + Globals.mapbreedte / 2f - Globals.blokjew / 2);
		int yMap = (int)Mathf.Round(-transform.position.y / Globals.blokjew + Globals.mapbreedte / 2f - Globals.blokjew / 2);
		// Shadows fall down and to the right, so only the right, lower-right and lower neighbours
		// are redrawn. Only empty cells (nummer 0) get redrawn; off-map cells return -1 and are
		// skipped.
		if (GetNummer(xMap + 1, yMap) == 0)
		{
			SetSchaduw(xMap + 1, yMap);
		}
		if (GetNummer(xMap + 1, yMap + 1) == 0)
		{
			SetSchaduw(xMap + 1, yMap + 1);
		}
		if (GetNummer(xMap, yMap + 1) == 0)
		{
			SetSchaduw(xMap, yMap + 1);
		}
	}

	public virtual void SetBlokjeLeeg()
	{
		int xMap = (int)Mathf.Round(transform.position.x / Globals.blokjew + Globals.mapbreedte / 2f - Globals.blokjew / 2);
		int yMap = (int)Mathf.Round(-transform.position.y / Globals.blokjew + Globals.mapbreedte / 2f - Globals.blokjew / 2);
		((tk2dBaseSprite)Globals.spritesmap[yMap * Globals.mapbreedte + xMap]).color = new Color(1f, 1f, 1f, 1f);
		// Unlike SetSchaduwen, the cell itself is included because it has just become empty.
		if (GetNummer(xMap, yMap) == 0)
		{
			SetSchaduw(xMap, yMap);
		}
		if (GetNummer(xMap + 1, yMap) == 0)
		{
			SetSchaduw(xMap + 1, yMap);
		}
		if (GetNummer(xMap + 1, yMap + 1) == 0)
		{
			SetSchaduw(xMap + 1, yMap + 1);
		}
		if (GetNummer(xMap, yMap + 1) == 0)
		{
			SetSchaduw(xMap, yMap + 1);
		}
	}

	public virtual void SetSchaduw(int x_map, int y_map)
	{
		int boven = GetNummer(x_map, y_map - 1);
		int linksBoven = GetNummer(x_map - 1, y_map - 1);
		int links = GetNummer(x_map - 1, y_map);
		if (boven > 0 && linksBoven <= 0 && links <= 0)
		{
			SetSprite(x_map, y_map, "h1");
		}
		if (boven > 0 && linksBoven > 0 && links <= 0)
		{
			SetSprite(x_map, y_map, "h2");
		}
		if (boven <= 0 && linksBoven <= 0 && links > 0)
		{
			SetSprite(x_map, y_map, "v1");
		}
		if (boven <= 0 && linksBoven > 0 && links > 0)
		{
			SetSprite(x_map, y_map, "v2");
		}
		if (boven > 0 && links > 0)
		{
			SetSprite(x_map, y_map, "binnenhoek");
		}
		if (boven <= 0 && linksBoven > 0 && links <= 0)
		{
			SetSprite(x_map, y_map, "buitenhoek");
		}
		if (boven <= 0 && linksBoven <= 0 && links <= 0)
		{
			SetSprite(x_map, y_map, "leeg");
		}
		if (boven == -1 && links == 0)
		{
			SetSprite(x_map, y_map, "h2");
		}
		if (boven == -1 && links > 0)
		{
			SetSprite(x_map, y_map, "binnenhoek");
		}
		if (links == -1 && boven == 0)
		{
			SetSprite(x_map, y_map, "v2");
		}
		if (links == -1 && boven > 0)
		{
			SetSprite(x_map, y_map, "binnenhoek");
		}
		// Only the corner cell (0,0) has all three neighbours off-map, and none of the edge rules
		// above match it.
		if (boven == -1 && linksBoven == -1 && links == -1)
		{
			SetSprite(x_map, y_map, "binnenhoek");
		}
	}

	public virtual int GetNummer(int x_map, int y_map)
	{
		int result;
		// Bounds check on both axes against mapbreedte, because the map is square. Returning -1
		// lets callers tell the map edge apart from an empty cell.
		if (x_map >= 0 && y_map >= 0 && x_map < Globals.mapbreedte && y_map < Globals.mapbreedte)
		{
			result = Globals.scriptsmap[y_map * Globals.mapbreedte + x_map].nummer;
		}
		else
		{
			result = -1;
		}
		return result;
	}

	public virtual void SetSprite(int x_map, int y_map, string naam)
	{
		if (x_map >= 0 && y_map >= 0 && x_map < Globals.mapbreedte && y_map < Globals.mapbreedte)
		{
			((tk2dBaseSprite)Globals.spritesmap[y_map * Globals.mapbreedte + x_map]).SetSprite(naam);
		}
	}

	public virtual void Animeer(float t, float g)
	{
		// The burst fires t seconds from now, and g is truncated to a whole particle count when it
		// is emitted.
		afteller = Time.time + t;
		animatiegrootte = g;
		animeer = true;
		startemit = true;
	}

	/// <summary>
	/// Resetting to the rest scale and a growing step first stops an interrupted pulse from
	/// drifting. Moving z by -1 draws the tile in front during the pulse; a pulse still running
	/// has moved it already.
	/// </summary>
	public virtual void Vergroot()
	{
		float z = vergroot ? transform.position.z : transform.position.z - 1;
		vergroot = true;
		transform.localScale = scale;
		groeisnelheid = Mathf.Abs(groeisnelheid);
		Vector3 positie = transform.position;
		positie.z = z;
		transform.position = positie;
	}
}
