/*
 * Builds and runs a level-select screen. It lays out a bordered frame of background blocks
 * parented to the main camera, then one tile per puzzle in pages of 36 (a 6 by 6 grid), with each
 * page shifted right by one board width. Update reads the mouse: a press on the button layer
 * enlarges the button, and releasing on "home" loads Scene2b. A press on a tile or locked tile
 * starts a horizontal camera drag. On release, a tile tapped without any camera movement opens its
 * puzzle; otherwise Globals.scherm may change page and the camera eases to scherm times bordwidth.
 * The press, drag and release steps share state through hit, scale, dx and startposcamera.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class scene3b2 : MonoBehaviour
{

	public GameObject eentje_achtergrond;
	public GameObject tegeltje;
	public GameObject label;
	public GameObject vinger;
	public tk2dTextMesh puzzellabel;
	
	public GameObject balkboven;
	public GameObject balkonder;
	public GameObject knoppen;
	public GameObject grijsscrollbolletje;
	public GameObject witscrollbolletje;
	
	//geluidjes
	public AudioClip klikknop;
	public AudioClip klikknopmenu;
	public AudioClip kliktegel;
	
	GameObject clone;
	GameObject clonetegeltje;
	GameObject clonelabel;
	tk2dTextMesh labeltext;
	/// <summary>
	/// Original scale of the pressed tile, saved before it is enlarged so a drag can restore it.
	/// </summary>
	Vector3 scale;
	float width;
	float bordwidth;
	float height;
	int aantaltegeltjes = 0;
	int teller = 0;
	float afstand;
	/// <summary>
	/// Every tile created by TekenLevel, in puzzle order.
	/// </summary>
	List<GameObject> tegeltjeslijst = new List<GameObject>();
	
	/// <summary>
	/// Kept from the press frame, so release code acts on the collider that was pressed, not on
	/// what lies under the pointer at release.
	/// </summary>
	RaycastHit hit;
	Ray ray;
	Vector3 pos;
	
	Vector3 startposcamera;
	Vector3 mousepos;
	Vector3 newmousepos;
	
	bool touch=false;
	bool touchknop=false;
	bool scroll=false;
	float scrollsnelheid=20;
	float dy;
	float dx;
	float linkerscrollgrens;
	/// <summary>
	/// TekenLevel overwrites this with bordwidth*2 truncated, before Start reads it for the intro
	/// scroll.
	/// </summary>
	int rechterscrollgrens=5;
	float bovenscrollgrens;
	float onderscrollgrens;
	bool introscroll;
	
	bool leftApp;
	
	
	// Use this for initialization
	public virtual void Start ()
	{
		// The top-right corner in world space gives half the visible extent when the camera is
		// centred on the origin; doubling gives full width and height.
		width = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height)).x;
		height = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height)).y;
		width *= 2;
		height *= 2;
		linkerscrollgrens = 0;
		
		Globals.LoadRecords();
		TekenLevel();
		
		// Runs only on the first launch. The camera jumps right and the finger hint appears, then
		// Update slides the camera back to x 0, showing that the screen scrolls.
		if(!PlayerPrefs.HasKey("vingerscherm3"))
		{
			PlayerPrefs.SetInt("vingerscherm3",1);
			Vector3 camerapos = Camera.main.transform.position;
			camerapos.x = rechterscrollgrens;
			Camera.main.transform.position = camerapos;
			vinger.SetActive(true);
			introscroll = true;
		}

	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		Vector3 pos2 = Camera.main.transform.position;
		
		if (introscroll)
		{
			pos2.x = linkerscrollgrens;
			// MoveTowards returns the target exactly once it is within one step, so the equality
			// test does end the intro.
			Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, pos2, Time.deltaTime*8);
			if(Camera.main.transform.position == pos2)
				introscroll = false;
		}
		
		
		// Easing runs only while no drag is active, at the speed MouseUp set from the last drag
		// step.
		if (!touch && scroll)
		{
			pos2.x = Globals.scherm*bordwidth;
			Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, pos2, Time.deltaTime*scrollsnelheid);
			if(Camera.main.transform.position == pos2) 
				scroll = false;
		}
		
		if (Input.GetKey(KeyCode.Escape))
		{
			Application.LoadLevel("Scene2b");	
		}
		if (Input.GetMouseButtonDown(0))
		{
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			// More than one layer test can run, but a collider has one layer, so at most one
			// branch fires.
			if (Physics.Raycast(ray, out hit, 50))
			{
				if(hit.collider.gameObject.layer == LayerMask.NameToLayer("knoppen"))
				{
					touchknop = true;
					audio.PlayOneShot(klikknop);
					hit.collider.transform.localScale = hit.collider.transform.localScale * 1.2f;
					Debug.Log(123);
				}
				if (hit.collider.gameObject.layer == LayerMask.NameToLayer("tegeltjes"))
				{
					scale = hit.collider.transform.localScale;
					hit.collider.transform.localScale = hit.collider.transform.localScale*1.2f;
					touch = true;
					MouseDown(pos);
				}
				// Locked tiles can still be dragged to scroll, but they are not enlarged, and
				// MouseUp never opens them because it checks for the tile layer.
				if (hit.collider.gameObject.layer == LayerMask.NameToLayer("locked"))
				{
					scale = hit.collider.transform.localScale;
					touch = true;
					MouseDown(pos);
				}
			}

		}
		
		if (Input.GetMouseButton(0))
		{
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);


			
			
			if(touch)
				MouseDrag(pos);	
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			if (touchknop)
			{
				// Divides out the 1.2 enlargement applied on press.
				hit.collider.transform.localScale = hit.collider.transform.localScale/1.2f; 
				touchknop=false;
				
				if (hit.collider.gameObject.name == "home")
					Application.LoadLevel("Scene2b");
			}
			if (touch)
				MouseUp();	
		}

	}
	
	public virtual void MouseDown(Vector3 pos)
	{
		// MouseUp compares the camera with this start position to tell a tap from a drag.
		startposcamera = Camera.main.transform.position;
		mousepos = pos;
	}
	
	public virtual void MouseDrag(Vector3 pos)
	{
		newmousepos = pos;
		
		// Because pos comes from ScreenToWorldPoint, it already reflects any earlier camera shift.
		// For example, with the pointer at world x 3 and the camera at 0, moving the finger to 3.5
		// gives dx 0.5 and moves the camera to -0.5. The same screen point now maps to 3.0, which
		// the code stores, so next frame an unmoved finger gives no change.
		dx = newmousepos.x - mousepos.x;
		
		if(newmousepos != mousepos)  
		{
			// Any movement cancels the press highlight.
			hit.collider.transform.localScale = scale;
			Vector3 camerapos = Camera.main.transform.localPosition;
			camerapos.x = camerapos.x - dx;
			Camera.main.transform.localPosition = camerapos;
			
			newmousepos.x = newmousepos.x - dx;
			
			mousepos = newmousepos;
		}
	}
	
	public virtual void MouseUp()
	{
		float dcamerax = Camera.main.transform.position.x - startposcamera.x;

		Debug.Log("dcamerax " + dcamerax);
		// A tap needs no easing in progress and a camera x exactly equal to its start value.
		if(!scroll && dcamerax == 0 && hit.collider.gameObject.layer == LayerMask.NameToLayer("tegeltjes"))
		{
			audio.PlayOneShot(kliktegel);
			
			string tegelnummer = ((tk2dTextMesh)hit.collider.transform.Find("Label").GetComponent(typeof(tk2dTextMesh))).text;
			// Labels are 1-based. With several levels they restart at 1 on each page, so the page
			// offset is added back: label "5" on page 2 gives 4 + 72 = 76.
			Globals.puzzelnummer = int.Parse(tegelnummer) - 1;
			
			if (Globals.aantallevels>1)
				Globals.puzzelnummer+=36*Globals.scherm;
			
			// The tutorial is shown once, before the first puzzle.
			if(PlayerPrefs.HasKey("Tutorial"))
				Application.LoadLevel("PuzzelScene2");
			else
			{
				PlayerPrefs.SetInt("Tutorial", 1);
				Application.LoadLevel("Tutorial");
			}
		
		}
		touch=false;
		
		//afremmen na sljepen screen
		if(scroll || dcamerax<-.2f || dcamerax>.2f)
		{
			// Speed comes from the last frame's step: dx 1 gives 30, and dx 0.2 gives 6, which is
			// raised to the floor of 10.
			scrollsnelheid = Mathf.Abs(dx*30);
			if (scrollsnelheid <10)
				scrollsnelheid = 10;
			scroll = true;
		}
		else
			scroll = false;
			
		
		Debug.Log("blokjew " + Globals.blokjew);
		//switch screens en scroll zinnig naar die screen
		if(dcamerax > Globals.blokjew)
		{
			//scroll
			Vector3 pos = witscrollbolletje.transform.position;
			pos.x += afstand;
			witscrollbolletje.transform.position = pos;
			
			//switch
			Globals.scherm++;
			// Past the last page, the page index and the white dot are stepped back, so scherm
			// stays within 0 to aantalschermen-1.
			if(Globals.scherm >= Globals.aantalschermen)
			{
				Globals.scherm--;
				
				Vector3 pos2 = witscrollbolletje.transform.position;
				pos2.x -= afstand;
				witscrollbolletje.transform.position = pos2;
			}
		}
		
		if(dcamerax < - bordwidth/4)
		{
			//scroll
			Vector3 pos = witscrollbolletje.transform.position;
			pos.x -= afstand;
			witscrollbolletje.transform.position = pos;
			
			//switch
			Globals.scherm--;
			if (Globals.scherm < 0)
			{
				Globals.scherm++;
				
				Vector3 pos2 = witscrollbolletje.transform.position;
				pos2.x += afstand;
				witscrollbolletje.transform.position = pos2;
			}
		}
		
		puzzellabel.text=Globals.levelstring[Globals.scherm];
		puzzellabel.Commit();
	}
	
	public virtual void TekenLevel()
	{
		float ratio = height/width;
		
		// Tall screens (height at least 1.49 times width) fit the board to the width. Otherwise it
		// is two thirds of the height: width 8 and height 10 give 6.67.
		if (ratio >= 1.49f)
			bordwidth=width;
		else
			bordwidth=height*2/3;
		
		Globals.uimapbreedte = 6; // hoe breed de rand is rond je level in blokjes

		Globals.blokjew = bordwidth/Globals.uimapbreedte; // hoe groot 1 blokje is
		
		// Scales the block sprite so one copy spans exactly one block.
		float sizex = eentje_achtergrond.GetComponent<tk2dSprite>().GetBounds().size.x;
		float scalex = Globals.blokjew/sizex;
		eentje_achtergrond.transform.localScale = new Vector3(scalex, scalex, 1);	
		
		Vector3 nieuwepositie = new Vector3();
		int i, j;
		Vector2 beginpos = new Vector2();
		// Centre of the top-left cell of a 6 by 6 board centred on the origin. With a block size
		// of 1, this is (-2.5, 2.5).
		beginpos.x = -(Globals.uimapbreedte*Globals.blokjew)/2 + Globals.blokjew/2;
		beginpos.y = Globals.uimapbreedte*Globals.blokjew/2 - Globals.blokjew/2;
		Vector2 hoekpos = new Vector2();
		float bordwidthx = (width - bordwidth)/2f;
		float bordwidthy = (height - bordwidth)/2f;
		// Number of extra block columns needed on each side to cover the margin. A margin of 1.2
		// blocks gives round(1.7) = 2.
		int rondx = (int)Mathf.Round((bordwidthx/Globals.blokjew + 0.5f));
		int rondy = (int)Mathf.Round((bordwidthy/Globals.blokjew + 0.5f));
		int blokjesx = rondx*2 + Globals.uimapbreedte;
		int blokjesy = rondy*2 + Globals.uimapbreedte;
		int linkerwand = rondx;
		int bovenrand = rondy; 
		int rechterwand = blokjesx - rondx - 1;
		int onderrand = blokjesy - rondy - 1;
		hoekpos.x = beginpos.x - rondx*Globals.blokjew; 
		hoekpos.y = beginpos.y + rondy*Globals.blokjew; //de positie van de eerste plek in de map

		
		//muren
		for (j = 0; j<blokjesy; j++)
		for (i = 0; i<blokjesx; i++)
		{	
			nieuwepositie = new Vector3(hoekpos.x + i*Globals.blokjew, hoekpos.y - j*Globals.blokjew, 10);
			// Only cells outside the board get a block. The later checks overwrite earlier ones,
			// and each clone copies the sprite last set on the template.
			if (i < linkerwand || j < bovenrand || i > rechterwand || j > onderrand)
			{
				//hardcoded background style, made for first level
				eentje_achtergrond.GetComponent<tk2dSprite>().SetSprite("v light grey");
				if (j == bovenrand - 1 && i >= linkerwand-1 && i <= rechterwand+1)
					eentje_achtergrond.GetComponent<tk2dSprite>().SetSprite("doorlopend red");
				if (j == onderrand + 1 && i >= linkerwand-1 && i <= rechterwand+1)
					eentje_achtergrond.GetComponent<tk2dSprite>().SetSprite("doorlopend red");
				if (i == linkerwand-1 && j > bovenrand-1 && j < onderrand+1)
					eentje_achtergrond.GetComponent<tk2dSprite>().SetSprite("vertikaal light grey");
				if (i == rechterwand+1 && j > bovenrand-1 && j < onderrand+1)
					eentje_achtergrond.GetComponent<tk2dSprite>().SetSprite("vertikaal light grey");
				if (i<linkerwand - 1)
					eentje_achtergrond.GetComponent<tk2dSprite>().SetSprite("leeg");
				if(i>rechterwand + 1)
					eentje_achtergrond.GetComponent<tk2dSprite>().SetSprite("leeg");
				// This column was just set to "leeg" by the check above. From row bovenrand-2
				// downward it is overridden with "v2".
				if(i == rechterwand + 2)
				{
					if (j == bovenrand - 2)
						eentje_achtergrond.GetComponent<tk2dSprite>().SetSprite("v2");
					if (j>bovenrand - 2)
						eentje_achtergrond.GetComponent<tk2dSprite>().SetSprite("v2");
				}	
	
				clone = Instantiate(eentje_achtergrond, nieuwepositie, transform.rotation) as GameObject;
				
				// Parented to the camera, so the frame stays still on screen while the pages
				// scroll.
				clone.transform.parent = Camera.main.transform;
				Globals.achtergrondblokjesmap.Add(clone);
			}
		}

		//tegeltjes
		tegeltje.transform.localScale = new Vector3(scalex,scalex,1);
		
		int bovenscrollgrensint = 22;
		
		onderscrollgrens = (-bovenscrollgrensint*Globals.blokjew)+ Globals.blokjew*8; 
		
		bool onderdrempel = false;
		int tegeltjecount = 0;
		
		for (i = 0; i < Globals.aantalpuzzels; i++)
		{
			// Column is i%6, row is (i%36)/6 and page is i/36, shifted by bordwidth. For i=40 this
			// is column 4, row 0, page 1.
			nieuwepositie = new Vector3(beginpos.x + (i%Globals.uimapbreedte)*Globals.blokjew + (i/36)*bordwidth, beginpos.y - ((i%36)/Globals.uimapbreedte)*Globals.blokjew, 16);
			
			if(Globals.lockedpack)
			{
				clone = Instantiate(tegeltje, nieuwepositie, transform.rotation) as GameObject;
				labeltext = ((tk2dTextMesh)clone.transform.Find("Label").GetComponent(typeof(tk2dTextMesh)));
				labeltext.active = true;
				// The flag turns on after the first tile with a zero record, so that tile stays
				// open and every later tile is drawn locked, with its label hidden.
				if(onderdrempel)
				{
					clone.GetComponent<tk2dSprite>().SetSprite("icoontjelock");
					clone.gameObject.layer = LayerMask.NameToLayer("locked");
					labeltext.active = false;
					
				}
				else if (Globals.records[aantaltegeltjes] != 0)
					clone.GetComponent<tk2dSprite>().SetSprite("icoontje3");
				else
					clone.GetComponent<tk2dSprite>().SetSprite("icoontje0");	
				  
				if(Globals.aantallevels > 1)
				labeltext.text = (aantaltegeltjes%36 + 1).ToString();
				else
				labeltext.text = (aantaltegeltjes + 1).ToString();
					
				labeltext.Commit();
				
				if(Globals.records[i] == 0 )
					onderdrempel = true;
			}
			else
			{
				clone = Instantiate(tegeltje, nieuwepositie, transform.rotation) as GameObject;
				labeltext = ((tk2dTextMesh)clone.transform.Find("Label").GetComponent(typeof(tk2dTextMesh)));
				labeltext.active = true;
				
				if(Globals.aantallevels > 1)
				labeltext.text = (aantaltegeltjes%36 + 1).ToString();
				else
				labeltext.text = (aantaltegeltjes + 1).ToString();
				
				labeltext.Commit();
				
				if (Globals.records[aantaltegeltjes] != 0)
					clone.GetComponent<tk2dSprite>().SetSprite("icoontje3");
				else
					clone.GetComponent<tk2dSprite>().SetSprite("icoontje0");			
			}
			
			tegeltjeslijst.Add(clone);
			tegeltjecount++;
			aantaltegeltjes++;
		}
		
		//balken boven en onder
		float balkbreedte = (bordwidth + Globals.blokjew*2)/balkonder.renderer.bounds.size.x;
		balkonder.transform.localScale = new Vector3(balkbreedte,1,1);
		balkboven.transform.localScale = new Vector3(balkbreedte,1,1);

		float balkonderhoogte = balkonder.renderer.bounds.size.y/2;
		// Places the bar just past 1.08 times the board's half-height, offset by half its own
		// height.
		float balkondery = (-(bordwidth/2) *1.08f - balkonderhoogte);
		Vector3 pos1 = balkonder.transform.position; pos1.y = balkondery; balkonder.transform.position = pos1;
		
		float balkboveny = (bordwidth/2) *1.08f + balkonderhoogte;
		Vector3 pos2 = balkboven.transform.position; pos2.y = balkboveny; balkboven.transform.position = pos2;
		
		//labels boven onder
		float labelboven =  bordwidth/2 + Globals.blokjew/2;
		Vector3 pos3 = puzzellabel.transform.position; pos3.y = labelboven; puzzellabel.transform.position = pos3;
		
		float labelonder = -bordwidth/2 - Globals.blokjew/2;
		Vector3 pos4 = knoppen.transform.position; pos4.y = labelonder; knoppen.transform.position = pos4;
		
		//bolletjes onder
		Debug.Log(Globals.aantallevels);
		
		// Integer division, so any remainder beyond a full page of 36 gets no page dot.
		Globals.aantalschermen = Globals.aantalpuzzels/36;
		
		
		float y = -bordwidth/2 - Globals.blokjew/2;
		// Dots are spaced at 30% of the board width divided by the page count and centred on 0.
		// With 4 pages the grey dots sit at -1.5, -0.5, 0.5 and 1.5 spacings; with 3 pages they
		// sit at -1, 0 and 1.
		afstand = bordwidth/Globals.aantalschermen * 0.3f;
		for (i = 0; i < Globals.aantalschermen; i++)
		{
			
			
			if (i == 0)
				witscrollbolletje.transform.position = new Vector3(0-afstand*(Globals.aantalschermen/2) + afstand*i   , y, 6.9f);
				
			if(Globals.aantalschermen % 2 == 0) //even
				clone = Instantiate(grijsscrollbolletje, new Vector3(0-afstand*(Globals.aantalschermen/2) + afstand*i+afstand/2, y, 7), transform.rotation) as GameObject;
			else //oneven
				clone = Instantiate(grijsscrollbolletje, new Vector3(0-afstand*(Globals.aantalschermen/2) + afstand*i, y, 7), transform.rotation) as GameObject;
			clone.transform.parent = knoppen.transform;
			
		}
		// Attached to the button bar, so it moves with the bar like the grey dots.
		witscrollbolletje.transform.parent = knoppen.transform;
		
		//vinger puzzel
		Vector3 pos5 = vinger.transform.position; pos5.x = beginpos.x + (Globals.blokjew*.4f); vinger.transform.position = pos5;
		Vector3 pos6 = vinger.transform.position; pos6.y = beginpos.y - (Globals.blokjew/2); vinger.transform.position = pos6;
		
		
		//camera positie
		Debug.Log("level " + Globals.level);
		Debug.Log("mapbreedte " + Globals.mapbreedte);
		Debug.Log("scherm " + Globals.scherm);
		
		// The camera opens on the current page.
		float camerax = Globals.scherm*bordwidth;
		Vector3 pos7 = Camera.main.transform.position; pos7.x = camerax; Camera.main.transform.position = pos7;
		
		//scrollbolletjes
		if(Globals.aantalschermen % 2 == 0) //even
		{
		    // Matches the white dot to the grey dot of the current page. For 4 pages on page 0, it
		    // goes from -2 spacings to -1.5.
		    Vector3 pos8 = witscrollbolletje.transform.position; pos8.x += afstand*Globals.scherm + afstand/2; witscrollbolletje.transform.position = pos8;
		}
		else //oneven
		{
		    Vector3 pos8 = witscrollbolletje.transform.position; pos8.x += afstand*Globals.scherm; witscrollbolletje.transform.position = pos8;
		}
		
		//labels boven
		puzzellabel.text=Globals.levelstring[Globals.scherm];
		puzzellabel.Commit();
		
		// Start uses this as the x value where the first-run intro scroll begins.
		rechterscrollgrens = (int) (bordwidth*2);
	
	}
	
	public virtual void UpdateTegeltjes(int t)
	{
		// Relabels the tiles consecutively from t+1, so tile k shows t+k+1. Tiles are only
		// reactivated while the counter is at most 249, and none are deactivated here.
		foreach (GameObject tegeltje in tegeltjeslijst)
		{
			if (t <= 249)
				tegeltje.SetActive(true);	
			
			labeltext = ((tk2dTextMesh)tegeltje.transform.Find("Label").GetComponent(typeof(tk2dTextMesh)));
			labeltext.text = (t + 1).ToString();
			labeltext.Commit();
			
			t++;
			
			Debug.Log(t);
		}

	}
	
}
