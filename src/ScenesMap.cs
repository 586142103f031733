/*
 * Builds a fixed tree of game scenes once and answers which scene is the parent of a given one.
 * Build links INITDB to TITLE and TITLE to LOADING. LOADING branches into the home, boyfriend map,
 * job, minigame and shop scenes, some with children of their own. The parent search walks that
 * tree breadth first from the root.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScenesMap{
	
	/// <summary>
	/// Root of the tree. It stays null until Build runs, which is what isBuilt reports.
	/// </summary>
	private static ScenesNode startNode = null;
	
	public static bool isBuilt()
	{
		return startNode != null;
	}
	
	public static void Build()
	{
		
		// Later calls return here and keep the first tree.
		if(startNode != null)
			return;
		
		ScenesNode NullNode = new ScenesNode(Scenes.INITDB);
		
		ScenesNode InitNode = new ScenesNode(Scenes.TITLE); 
		
		ScenesNode photoNode = new ScenesNode(Scenes.PHOTOSHOT);
		
		ScenesNode closetNode = new ScenesNode(Scenes.CLOSET);
		
		ScenesNode HomeNode = new ScenesNode(Scenes.HOME);
		ScenesNode friendshomeNode = new ScenesNode(Scenes.FRIENDSHOME);
		HomeNode.AddChild(friendshomeNode);
		HomeNode.AddChild(closetNode);
		HomeNode.AddChild(photoNode);
		
		ScenesNode MiniGameNode = new ScenesNode(Scenes.MINIGAME);
		ScenesNode clothMatchNode =  new ScenesNode(Scenes.MINIGAMECLOTHMATCH);
		ScenesNode coinDropNode =  new ScenesNode(Scenes.MINIGAMECOINDROP);
		MiniGameNode.AddChild(clothMatchNode);
		MiniGameNode.AddChild(coinDropNode);
		
		ScenesNode boyFriendNode = new ScenesNode(Scenes.BOYFRIEND);
		ScenesNode boyFriendMapNode = new ScenesNode(Scenes.BOYFRIENDMAP);
		boyFriendMapNode.AddChild(boyFriendNode);
		
		ScenesNode jobNode = new ScenesNode(Scenes.JOB);
		ScenesNode shopNode = new ScenesNode(Scenes.SHOP);
		ScenesNode loadingNode = new ScenesNode(Scenes.LOADING);
		loadingNode.AddChild(HomeNode);
		loadingNode.AddChild(boyFriendMapNode);
		loadingNode.AddChild(jobNode);
		loadingNode.AddChild(MiniGameNode);
		loadingNode.AddChild(shopNode);
		
		InitNode.AddChild(loadingNode);
		
		
		NullNode.AddChild(InitNode);
		
		startNode = NullNode;
	}
	
	/// <summary>
	/// Returns the parent scene of the first node matching currentScenes. NONE, the root and scenes
	/// not in the tree all give NONE. For example, CLOSET yields HOME and BOYFRIEND yields
	/// BOYFRIENDMAP. Build must already have run, since the root is dereferenced.
	/// </summary>
	public static Scenes FindParentScenesWithScenes(Scenes currentScenes)
	{
		if(currentScenes.Equals(Scenes.NONE))
		{
			return Scenes.NONE;
		}
		
		List<ScenesNode> nodes = new List<ScenesNode>();
		
		nodes.Add(startNode);
		while(nodes.Count > 0)
		{
			ScenesNode tempNode = nodes[0];
			if(tempNode.scene.Equals(currentScenes))
			{
				if (tempNode.parent != null) {
					return tempNode.parent.scene;
					
				} else {
					return Scenes.NONE;
				}
			}
			if(tempNode.hasChild())
			{
				foreach(ScenesNode n in tempNode.childNodes)
				{
					nodes.Add(n);
				}
			}
			
			// Removing the processed head after appending its children makes the list act as a
			// first-in, first-out queue.
			nodes.Remove(tempNode);
		}
		
		return Scenes.NONE;
	}
}
