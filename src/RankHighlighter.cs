/*
 * Each frame, it picks out the rank label of the child RankItem that UICenterOnChild has centred.
 * That label becomes larger, white and outlined, and every other rank label goes back to a
 * smaller, black label with no effect.
 */
using UnityEngine;

public class RankHighlighter : MonoBehaviour {

	Vector3 normalScale;
	Vector3 biggerScale;
	
	// Use this for initialization
	void Start () {
		normalScale = new Vector3(30, 30, 1);
		biggerScale = new Vector3(50, 50, 1);
	}
	
	// Update is called once per frame
	void Update () {
	foreach(RankItem item in transform.GetComponentsInChildren<RankItem>()){
				// The centred object is read again for each item, so the highlight follows the
				// centre as soon as it changes.
				if(item.gameObject == transform.GetComponent<UICenterOnChild>().centeredObject){
					item.rankLabel.transform.localScale = biggerScale;
					item.rankLabel.effectStyle = UILabel.Effect.Outline;
					item.rankLabel.color = Color.white;
				}
				else{
					item.rankLabel.transform.localScale = normalScale;
					item.rankLabel.effectStyle = UILabel.Effect.None;
					item.rankLabel.color = Color.black;	
				}
			}
	}
}
