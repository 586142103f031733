/*
 * Draws the player's skills as a filled radar polygon. Each skill gives one vertex whose distance
 * from the centre is the skill divided by 100, capped at 1. The vertices are joined as a triangle
 * fan into a new mesh that replaces the old one. The material colour follows the strongest skill.
 */
using UnityEngine;

public class RadarChartDrawer : MonoBehaviour {
	
	private Color[] occupationColor;
	private Vector3[] nodePositions;
	private float[] proportion;
	
	// Use this for initialization
	void Start () {
		
		
	}

	Color colorRGBA(int r, int g, int b, int a)
	{
		return new Color((r/255.0f),(g/255.0f),(b/255.0f),(a/255.0f));
	}

	/// <summary>
	/// Ties go to the lower index, and all-zero skills give 0.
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
	
	public void updatePolygon()
	{
		// The colours are indexed by skill, in the same order that findMax returns.
		occupationColor = new Color[]{
			colorRGBA(247, 143, 0, 255), colorRGBA(125, 62, 238, 255), colorRGBA(239, 50, 143, 255), colorRGBA(38, 232, 50, 255), colorRGBA(0, 205, 255, 255)
			};
		
		
		nodePositions = new Vector3[Skill.skillTypes];
		
		//get skill as polygon values
		proportion = new float[Skill.skillTypes];
		for(int i=0; i<Skill.skillTypes; ++i)
		{
			// For example, a skill of 50 gives 0.5 and a skill of 150 is capped at 1.
			proportion[i] = Mathf.Min((Globals.mainPlayer.getSkill().skill[i]) / 100.0f,1);
			// The angle is π/2 - 2πi/n, so skill 0 points straight up and later skills go
			// clockwise. With five skills and skill 0 at 50, the vertex is (0, 0.5, 0).
			nodePositions[i] = new Vector3( proportion[i] * Mathf.Cos(-2*Mathf.PI/Skill.skillTypes*i + Mathf.PI/2), proportion[i] * Mathf.Sin(-2*Mathf.PI/Skill.skillTypes*i + Mathf.PI/2), 0);
		}
		
		
		//Create polygons. In clock-wise.
		gameObject.GetComponent<MeshFilter>().mesh.Clear();
		// The old mesh is cleared and destroyed before the new one is assigned, so meshes do not
		// build up on repeated refreshes.
		Destroy(gameObject.GetComponent<MeshFilter>().mesh);
		
		Mesh mesh = CreateMesh(0);
		gameObject.GetComponent<MeshFilter>().mesh = mesh;	
		
		Material[] materialArr = new Material[1];
		
		Material eachMat = gameObject.GetComponent<MeshRenderer>().materials[0];
		
		eachMat.color = occupationColor[findMax()];
		// The outline colour is set to the same colour as the fill.
		eachMat.SetColor("_OutlineColor",eachMat.color);
		
		materialArr[0] = eachMat;
		
		
		gameObject.GetComponent<MeshRenderer>().materials = materialArr;
		

	}
	
	/// <summary>
	/// Triangle fan from vertex 0; five vertices give three triangles. direction 0 winds one way, any
	/// other value the reverse.
	/// </summary>
	Mesh CreateMesh(int direction)
	{	
		int i;
		Mesh m3 = new Mesh();
				
		Vector3[] v30 = new Vector3[nodePositions.Length];
		
		for(i=0; i<nodePositions.Length; ++i){
			v30[i] = nodePositions[i];
		}
		
		
		
		Vector2[] uv30 = new Vector2[v30.Length];
		for(i=0; i<v30.Length; ++i){
			if(i%2 == 0) {
				uv30[i] = new Vector2( 0, 0);
			} else {
				uv30[i] = new Vector2( 1, 1);
			}
		}
		
		// A fan over n vertices has n - 2 triangles with three indices each. With direction 0 and
		// five vertices, they are (0,1,2), (0,2,3) and (0,3,4).
		int[] t30 = new int[3 * (v30.Length - 2)];
		int i0,i1,i2;
		
		if(direction == 0){
			i0=0; i1=1; i2=2;
			
			for(i=0; i<t30.Length; i=i+3){
				t30[i] = i0;
				t30[i+1] = i1;
				t30[i+2] = i2;
				++i1; ++i2;
			}
		} else {
			// This branch fans from the last vertex backwards, for example (0,4,3), (0,3,2) and
			// (0,2,1).
			i0=0; i1=(v30.Length-1); i2=(v30.Length-2);
			
			for(i=0; i<t30.Length; i=i+3){
				t30[i] = i0;
				t30[i+1] = i1;
				t30[i+2] = i2;
				--i1; --i2;
			}
		}
		
		
		m3.vertices = v30;
		m3.uv = uv30;
		m3.triangles = t30;
		m3.RecalculateNormals();
		m3.RecalculateBounds();
		m3.Optimize();
		m3.name = "MyMesh";
		
		return m3;
	}

	
}
