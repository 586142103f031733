/*
 * Cycles the colour of a UILabel or UISysFontLabel on the same object through the hue circle at
 * full saturation and brightness. It advances 0.2 degrees per frame.
 */
using UnityEngine;

public class RainbowText : MonoBehaviour {
	
	UILabel lb;
	UISysFontLabel slb;
	float hue = 0;
	
	
	
	// Use this for initialization
	void Start () {
		lb = transform.GetComponent<UILabel>();
		slb = transform.GetComponent<UISysFontLabel>();
	}
	
	// Update is called once per frame
	void Update () {

		// Because the step is per frame, one full cycle takes 1800 frames whatever the frame time
		// is.
		hue += 0.2f;
		if(hue > 360) hue = 0;
		
		if(lb!=null){
			lb.color = ColorFromHSV(hue, 1, 1, 1);
		}
		
		if(slb!=null){
			slb.color = ColorFromHSV(hue, 1, 1, 1);
		}
	}

	#region color function
	/// <summary>
	/// Converts HSV to RGB, with h in degrees and s, v and a from 0 to 1. When saturation is 0, the
	/// result is grey at level v.
	/// </summary>
	public static Color ColorFromHSV(float h, float s, float v, float a = 1)
	{
	  if (s == 0) { return new Color(v, v, v, a); }
	  
	  // For example, h = 90, s = 1 and v = 1 give hTemp 1.5, i = 1 and f = 0.5. That gives p = 0
	  // and q = 0.5, so the colour is (0.5, 1, 0).
	  float hTemp = h / 60;
	  int i = (int)hTemp; //0, 1, 2, 3, 4 or 5
	  float f = hTemp - i;
	  
	  float p = v * (1.0f - s);
	  float q = v * (1.0f - s * f);
	  float t = v * (1.0f - s * (1.0f - f));
	  
	  Color c = new Color(0f, 0f, 0f, a);
	  
	  switch (i)
	  {
	    case 0:
	      c.r = v;
	      c.g = t;
	      c.b = p;
	      break;
	    case 1:
	      c.r = q;
	      c.g = v;
	      c.b = p;
	      break;
	    case 2:
	      c.r = p;
	      c.g = v;
	      c.b = t;
	      break;
	    case 3:
	      c.r = p;
	      c.g = q;
	      c.b = v;
	      break;
	    case 4:
	      c.r = t;
	      c.g = p;
	      c.b = v;
	      break;
	  // The last sector, from 300 up to 360 degrees, is handled here, along with any i outside 0
	  // to 4.
	  default:
	      c.r = v;
	      c.g = p;
	      c.b = q;
	      break;
	  }
	  
	  return c;
	}
	#endregion
}
