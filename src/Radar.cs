/*
 * Shows the player's strongest skill on a radar display. It changes the icon for that skill to its
 * "_b" sprite, shows an occupation name for it and asks the object named "Graph" to redraw its
 * polygon.
 */
using UnityEngine;

public class Radar : MonoBehaviour {
	
	public GameObject occupationText;
	/// <summary>
	/// There is one icon per skill type, indexed the same way as the player's skill array.
	/// </summary>
	public GameObject[] icons = new GameObject[Skill.skillTypes];

	// Use this for initialization
	void Start () {
		Refresh();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Refresh()
	{
		int max = findMax();
		
		//update icon : w/o "_b" when not max, with "_b" when max
		for(int i=0; i<Skill.skillTypes; ++i)
		{
			// TrimEnd removes every trailing 'b' and then every trailing '_', so "icon_b" becomes
			// "icon" before the suffix is added again to the top skill.
			icons[i].GetComponent<UISprite>().spriteName = icons[i].GetComponent<UISprite>().spriteName.TrimEnd(new char[]{'b'}).TrimEnd(new char[]{'_'});
			
			if(i==max)
				icons[i].GetComponent<UISprite>().spriteName += "_b";
		}
		
		//update occupation text
		string occupation = string.Empty;
		// Skill index 0 maps to Tennis Player, 1 to Dancer, 2 to Model, 3 to Actress and 4 to
		// Singer. Any other index shows Singer.
		switch(max)
		{
		case 4:
			occupation = "Singer";
			break;
		case 1:
			occupation = "Dancer";
			break;
		case 0:
			occupation = "Tennis Player";
			break;
		case 3:
			occupation = "Actress";
			break;
		case 2:
			occupation = "Model";
			break;
		default:
			occupation = "Singer";
			break;
		}

		occupationText.GetComponent<UISysFontLabel>().Text = occupation;
		
		
		//update graph
		GameObject.Find("Graph").GetComponent<RadarChartDrawer>().updatePolygon();

		
	}
	
	/// <summary>
	/// The comparison is strict, so a tie keeps the lower index. If no skill is above zero, the
	/// result is 0.
	/// </summary>
	int findMax()
	{
		int maxIdx = 0;
		float maxValue = 0;
		
		for(int i=0; i<Skill.skillTypes; ++i)
		{
			if(Globals.mainPlayer.getSkill().skill[i] > maxValue)
			{
				maxValue = Globals.mainPlayer.getSkill().skill[i];
				maxIdx = i;
			}
		}
		
		return maxIdx;
	}
}
