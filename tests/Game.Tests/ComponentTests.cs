/*
 * Component tests that build by hand the game objects each scene component needs, after a new
 * start, and then drive frames through EngineLoop. Prefabs.WithWidgets supplies a component's
 * widget references. Step or Run then advances frames so that start-up code, updates and tween
 * callbacks happen. The checks read the visible result: sprite names, label text, mesh shape,
 * material colour and tween state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The boyfriend row, the minimap label, the radar, the voting board and the effects, each with the
// objects its scene would hold, in a started game.
public class ComponentTests
{
	public ComponentTests()
	{
		GameStart.NewDataFolder();
		GameStart.Run();
	}

	/// <summary>
	/// Creates an object with a UISprite of the given name, the form in which the radar icons and
	/// gift backgrounds are read back.
	/// </summary>
	static GameObject WithSprite(string name, string spriteName)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<UISprite>().spriteName = spriteName;
		return go;
	}

	[Fact]
	public void InvitingABoyfriendMakesHimCurrentAndRegeneratesTheHomesGirl()
	{
		// Item 818 is worn so the girl's front hair takes its colour. Later the item's meta is
		// changed to change that colour.
		Globals.mainPlayer.wearItem(Items.getItem(818));
		new GameObject("ClothShop").AddComponent<ClothShopScene>();
		new GameObject("CharacterReference");
		// Waits until the character exists and has queued an animation, so the hair material can
		// be read.
		GameStart.Until(() => GameObject.Find("FEMALE") != null && GameObject.Find("FEMALE").GetComponent<CharacterManager>().animationQueue.Count > 0);
		Material hair = GameObject.Find("FEMALE").transform.Find("FRONTHAIR").GetComponent<SkinnedMeshRenderer>().materials[0];
		HomeScene home = Prefabs.WithWidgets(new GameObject("Init").AddComponent<HomeScene>());
		BoyfriendListItem row = Prefabs.WithWidgets(new GameObject("Row").AddComponent<BoyfriendListItem>());
		row.boyfriend = Boyfriends.GetBoyfriend(3);
		// The row needs three gift sprites, so its background sprite fills all three slots.
		row.gift = new UISprite[] { row.bg, row.bg, row.bg };

		// The meta lists colour channels split by underscores. After the girl is regenerated, red
		// is 0 and blue is 255 / 255 = 1.
		Items.getItem(818).meta = "0_0_255_255";
		// Inviting makes boyfriend 3 current, hides the home's gift-thinking object and
		// regenerates the girl. Her hair colour changes over later frames, hence the Until.
		row.InviteClicked();
		Assert.Equal(3, Globals.mainPlayer.CurrentBoyfriendId);
		Assert.False(home.giftThinkingObj.activeSelf);
		GameStart.Until(() => hair.color.r == 0f && hair.color.b == 1f);
	}

	[Fact]
	public void TheMinimapLabelsOutlineFadesInAndOutForEver()
	{
		GameObject label = new GameObject("Label");
		UISysFontLabel text = label.AddComponent<UISysFontLabel>();
		// Calling the finish handler once starts the outline tween. The test expects the strength
		// to keep moving between 5 and 100 from then on.
		label.AddComponent<BoyfriendMinimapSysFontLabelOutlineController>().OnTweenOutlineFinished();
		List<int> strengths = new List<int>();
		for (int i = 0; i < 300; i++) {
			EngineLoop.Step();
			// Records only changes, so each entry is a new strength. Seeing both 100 and 5 at
			// least twice in 300 frames shows more than one full cycle.
			if (strengths.Count == 0 || strengths[strengths.Count - 1] != text.EffectQuality)
				strengths.Add(text.EffectQuality);
		}
		Assert.True(strengths.FindAll(s => s == 100).Count >= 2);
		Assert.True(strengths.FindAll(s => s == 5).Count >= 2);
	}

	[Fact]
	public void TheRadarHighlightsTheStrongestSkillAndDrawsItsPolygon()
	{
		// Skill 1 is the largest at 50, so only its icon keeps the _b suffix, and the occupation
		// shown is the one for that skill.
		Globals.mainPlayer.getSkill().skill = new int[] { 0, 50, 10, 0, 5 };
		GameObject graph = new GameObject("Graph");
		graph.AddComponent<MeshFilter>();
		graph.AddComponent<MeshRenderer>().sharedMaterials = new Material[] { new Material() };
		graph.AddComponent<RadarChartDrawer>();
		Radar radar = new GameObject("Radar").AddComponent<Radar>();
		radar.occupationText = new GameObject("Occupation");
		radar.occupationText.AddComponent<UISysFontLabel>();
		for (int i = 0; i < 5; i++)
			radar.icons[i] = WithSprite("Icon" + i, "skill_icon" + i + "_b");
		// A single frame is enough for the icons, the occupation text and the mesh to be set.
		EngineLoop.Step();

		Assert.Equal(new[] { "skill_icon0", "skill_icon1_b", "skill_icon2", "skill_icon3", "skill_icon4" }, Array.ConvertAll(radar.icons, icon => icon.GetComponent<UISprite>().spriteName));
		Assert.Equal("Dancer", radar.occupationText.GetComponent<UISysFontLabel>().Text);
		Mesh mesh = graph.GetComponent<MeshFilter>().mesh;
		// Five vertices make a fan of three triangles, which is 3 × 3 = 9 indices. The length of
		// vertex 1 in x and y is checked to three decimals.
		Assert.Equal(5, mesh.vertices.Length);
		Assert.Equal(9, mesh.triangles.Length);
		Assert.Equal(0.5f, (float)Math.Sqrt(mesh.vertices[1].x * mesh.vertices[1].x + mesh.vertices[1].y * mesh.vertices[1].y), 3);
	}

	[Fact]
	public void TheVotingBoardCountsDownAndColoursTheReachedTiers()
	{
		// Two tiers need 50 and 100 votes. The board still has three tier slots, each given a
		// label, a gift button and a child sprite named Background, which is the name FindChild
		// looks up.
		Topic topic = new Topic(false);
		topic.tiers.Add(new Topic.Tier { tierId = 1, requirement = 50 });
		topic.tiers.Add(new Topic.Tier { tierId = 2, requirement = 100 });
		Globals.viewingTopic = topic;
		VotingInformationBoard board = Prefabs.WithWidgets(new GameObject("Board").AddComponent<VotingInformationBoard>());
		for (int i = 0; i < 3; i++) {
			board.tierNumbers[i] = new GameObject("Tier" + i).AddComponent<UILabel>();
			board.tierSprites[i] = new GameObject("Gift" + i);
			board.tierSprites[i].AddComponent<UIImageButton>().normalSprite = "vote_smallGiftG";
			WithSprite("Background", string.Empty).transform.parent = board.tierSprites[i].transform;
		}
		for (int i = 0; i < 4; i++)
			board.timeRemain[i] = new GameObject("Time" + i).AddComponent<UILabel>();
		EngineLoop.Step();

		// 90062 seconds is 86400 + 3600 + 60 + 2, that is 1 day, 1 hour, 1 minute and 2 seconds.
		// Once the countdown has run, the seconds field also reads 01.
		board.UpdateInformation(new Hashtable { { "votes", 60 }, { "rank", 3 }, { "secondsRemain", 90062 } });
		EngineLoop.Run(40);
		Assert.Equal(new[] { "01", "01", "01", "01" }, Array.ConvertAll(board.timeRemain, label => label.text));
		Assert.Equal("60", board.votesNumber.text);
		// 60 votes reach the first tier (50), so its background loses the trailing G. The
		// unreached second tier shows the big gift still ending in G.
		Assert.Equal("vote_smallGift", board.tierSprites[0].transform.FindChild("Background").GetComponent<UISprite>().spriteName);
		Assert.Equal("vote_bigGiftG", board.tierSprites[1].transform.FindChild("Background").GetComponent<UISprite>().spriteName);
		// The bar fills to 60 / 100 = 0.6, votes over the highest requirement.
		Assert.Equal(0.6f, board.progressSprite.fillAmount, 3);
	}

	[Fact]
	public void BlingStarsKeepTheirNumberAndOtherEffectsRunTheirCourse()
	{
		MiniGameDropCoinBlingStarGroupController stars = Prefabs.WithWidgets(new GameObject("Stars").AddComponent<MiniGameDropCoinBlingStarGroupController>());
		stars.FlashArea.transform.localScale = new Vector3(100f, 50f, 1f);
		stars.NumOfStars = 3;
		// Short start and end durations let stars end and be replaced within the 60 frames run
		// below.
		stars.startDuration = stars.endDuration = 0.1f;
		EngineLoop.Step();
		// The oldest star ends after the others; each star that ends is the one replaced.
		stars.BlingStarGroup.GetComponentInChildren<TweenScale>().duration = 1f;
		EngineLoop.Run(60);
		// After replacements the group still has three stars, each tween is running, and each star
		// lies within half the flash area's 100 x scale, between -50 and 50.
		Assert.Equal(3, stars.BlingStarGroup.transform.childCount);
		Assert.All(stars.BlingStarGroup.GetComponentsInChildren<TweenScale>(), tween => Assert.True(tween.enabled));
		foreach (Transform star in stars.BlingStarGroup.GetComponentsInChildren<Transform>())
			if (star != stars.BlingStarGroup.transform)
				Assert.InRange(star.localPosition.x, -50f, 50f);

		GameObject touch = new GameObject("Touch");
		touch.AddComponent<MiniGameDropCoinTouchEffectController>();
		// The fade reports its end to OnTouchEffectFadedOut on the touch object, which is then
		// gone after 10 frames.
		TweenScale fade = touch.AddComponent<TweenScale>();
		fade.duration = 0.1f;
		fade.eventReceiver = touch;
		fade.callWhenFinished = "OnTouchEffectFadedOut";
		EngineLoop.Run(10);
		Assert.Null(GameObject.Find("Touch"));

		UICenterOnChild ranks = new GameObject("Ranks").AddComponent<UICenterOnChild>();
		ranks.gameObject.AddComponent<RankHighlighter>();
		for (int i = 0; i < 2; i++) {
			RankItem item = Prefabs.WithWidgets(new GameObject("Rank" + i).AddComponent<RankItem>());
			item.transform.parent = ranks.transform;
			// Rank items are stacked 100 apart. After Recenter the centred first item's label is
			// scaled to 50, and the other label has no effect.
			item.transform.localPosition = new Vector3(0f, -100f * i, 0f);
		}
		ranks.Recenter();
		EngineLoop.Run(2);
		RankItem[] items = ranks.GetComponentsInChildren<RankItem>();
		Assert.Equal(new Vector3(50f, 50f, 1f).ToString(), items[0].rankLabel.transform.localScale.ToString());
		Assert.Equal(UILabel.Effect.None, items[1].rankLabel.effectStyle);
	}
}
