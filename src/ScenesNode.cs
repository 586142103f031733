/*
 * Scene tree node: AddChild sets the child's parent and appends it, and removeChild drops the
 * first child that has an equal scene.
 */
using System.Collections.Generic;

public class ScenesNode {
	public Scenes scene;
	public ScenesNode parent;
	public List<ScenesNode> childNodes;

	private ScenesNode(){

	}

	public ScenesNode(Scenes index){
		scene = index;
		childNodes = new List<ScenesNode>();
	}

	public void AddChild(ScenesNode child){
		child.parent = this;
		childNodes.Add (child);
	}

	public void removeChild(ScenesNode child){
		// The break is needed, because continuing a foreach after Remove would throw.
		foreach (ScenesNode node in childNodes) {
			if(node.scene.Equals(child.scene)){
				childNodes.Remove(node);
				break;
			}	
		}
	}
	
	public bool hasChild() {
		if (childNodes != null && childNodes.Count > 0) {
			return true;
		}
		return false;
	}
}
