/*
 * Exercises the quest system through Quests, QuestFlags and the quest popup's cards in a started
 * game. CardOf puts a single quest on the current list and opens the popup to reach its card.
 * CompleteUnskippables marks every quest that cannot be skipped as completed, so RefreshQuestList
 * then draws only skippable ones. Card buttons are pressed by SendMessage with the handler's name,
 * and scene or popup changes are checked after one engine step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The quest list, Go, Skip and Done through the quest cards, in a started game.
public class QuestTests
{
	public QuestTests()
	{
		GameStart.NewDataFolder();
		GameStart.Run();
		// Starting empty matters because appear requirements look at the current list, as the
		// exclusion tests show.
		Quests.currentQuests = new List<Quest>();
	}

	// The quest list popup, from the host's prefab, showing quest alone.
	static QuestItem CardOf(Quest quest)
	{
		Quests.currentQuests = new List<Quest> { quest };
		PopupManager.ShowQuestPopup();
		return GameObject.Find("QuestPopup").GetComponentInChildren<QuestItem>();
	}

	static void CompleteUnskippables()
	{
		foreach (Quest q in Quests.questsList.Where(q => !q.canSkip))
			q.isCompleted = true;
	}

	[Fact]
	public void TheListShowsThreeFilledCardsUnskippableFirstAndMovesBetweenThem()
	{
		Quests.RefreshQuestList();
		// On a fresh save the three unskippable quests come first, in id order.
		Assert.Equal(new[] { 101, 102, 103 }, Quests.currentQuests.Select(q => q.activityId));

		CompleteUnskippables();
		Quests.currentQuests = new List<Quest>();
		Globals.mainPlayer.ScrolledQuest = true;
		PopupManager.ShowQuestPopup();
		QuestScrollListManager list = GameObject.Find("QuestPopup").GetComponentInChildren<QuestScrollListManager>();
		QuestItem[] cards = list.GetComponentsInChildren<QuestItem>();
		Assert.Equal(3, cards.Length);
		foreach (QuestItem card in cards) {
			// Placeholders in the description are filled in, so no % remains and the shown text
			// differs from the raw description.
			Assert.DoesNotContain("%", card.contentLabel.Text);
			Assert.NotEqual(card.quest.description, card.contentLabel.Text);
			Assert.True(card.quest.canSkip);
			Assert.NotEmpty(card.rrp.GetComponentsInChildren<RewardRow>());
		}

		list.SendMessage("RightPressed", null);
		// One press moves the list by one card, 430 units to the left; sixty frames give the move
		// time to finish.
		EngineLoop.Run(60);
		Assert.Equal(-430f, list.transform.localPosition.x, 0.5f);
		list.SendMessage("LeftPressed", null);
		EngineLoop.Run(60);
		Assert.Equal(0f, list.transform.localPosition.x, 0.5f);
		Assert.True(list.leftArrow != null && list.rightArrow != null);
	}

	[Fact]
	public void GoOnTheShopQuestStartsItAndOpensItsShop()
	{
		Quest quest = Quests.GetQuest(107);
		QuestItem card = CardOf(quest);
		card.SendMessage("GreenPressed", null);
		EngineLoop.Step();
		Assert.True(quest.isRunning);
		// The opened shop is the one whose id flag 13 holds.
		Assert.Equal(Shops.GetShopById(QuestFlags.GetFlag(13).intValue), VisitShop.shop);
		Assert.Equal((int)Scenes.SHOP, Application.loadedLevel);
	}

	[Fact]
	public void SkipTakesTheGemsAndSwapsTheQuestOnlyWithEnoughGems()
	{
		Quest quest = Quests.GetQuest(124);
		QuestItem card = CardOf(quest);
		card.SendMessage("OrangePressed", null);
		EngineLoop.Step();
		Assert.Null(GameObject.Find("QuestPopup"));
		QuestSkipPopup popup = GameObject.Find("QuestSkipPopup").GetComponent<QuestSkipPopup>();

		// One gem short, the tick must change neither the gems nor the list.
		Globals.mainPlayer.Gems = quest.gemsToFinish - 1;
		popup.TickPressed();
		Assert.Equal(quest.gemsToFinish - 1, Globals.mainPlayer.Gems);
		Assert.Contains(quest, Quests.currentQuests);

		Globals.mainPlayer.Gems = quest.gemsToFinish + 3;
		popup.TickPressed();
		// Three gems remain, so exactly gemsToFinish was taken and saved; the quest is swapped for
		// one newly drawn quest, and flag 11 is set to 0.
		Assert.Equal(3, Player.LoadMainPlayer().Gems);
		Assert.DoesNotContain(quest, Quests.currentQuests);
		Assert.Single(Quests.currentQuests);
		Assert.Equal(0, QuestFlags.GetFlag(11).intValue);
	}

	[Fact]
	public void DoneOnAFinishedShopQuestGrantsItsRewardAndDrawsAnother()
	{
		CompleteUnskippables();
		Quest quest = Quests.GetQuest(107);
		QuestItem card = CardOf(quest);
		// Flag 15 at 1 meets the finish requirement of quest 107, so Green now acts as Done
		// instead of Go.
		QuestFlags.SetFlag(15, 1);
		Reward reward = Rewards.getReward(107);
		int coins = Globals.mainPlayer.Coins;

		card.SendMessage("GreenPressed", null);
		EngineLoop.Step();
		Assert.Null(GameObject.Find("QuestPopup"));
		Assert.NotNull(GameObject.Find("QuestCompletePopup"));
		Assert.Equal(coins + reward.coins, Player.LoadMainPlayer().Coins);
		Assert.Equal(reward.exp, Globals.mainPlayer.Exp);
		Assert.True(quest.completedOnce);
		// The list is refilled to three from the single quest that CardOf put on it.
		Assert.Equal(3, Quests.currentQuests.Count);
		// Reloading from storage shows that the flag reset and completedOnce were saved, not only
		// changed in memory.
		QuestFlags.Load();
		Assert.Equal(0, QuestFlags.GetFlag(15).intValue);
		Quests.Load();
		Assert.True(Quests.GetQuest(107).completedOnce);
	}

	[Fact]
	public void RefreshKeepsUnfinishedQuestsAndPutsRepeatableOnesBack()
	{
		CompleteUnskippables();
		Quest unfinished = Quests.GetQuest(110);
		Quest repeatable = Quests.GetQuest(113);
		Quest oneOff = Quests.GetQuest(111);
		repeatable.isCompleted = true;
		oneOff.isCompleted = true;
		Quests.currentQuests = new List<Quest> { unfinished, repeatable, oneOff };

		// Unfinished quests stay, completed repeatable ones are reset and marked new, and
		// completed one-off ones drop out.
		Quests.RefreshQuestList();
		Assert.Contains(unfinished, Quests.currentQuests);
		Assert.False(repeatable.isCompleted);
		Assert.True(repeatable.isNew);
		Assert.True(oneOff.isCompleted);
		Assert.DoesNotContain(oneOff, Quests.currentQuests);
	}

	[Fact]
	public void NoTwoShopQuestsAreDrawnTogether()
	{
		CompleteUnskippables();
		int[] shopQuests = { 107, 108, 109 };
		for (int i = 0; i < 100; i++) {
			Quests.currentQuests = new List<Quest>();
			Quests.RefreshQuestList();
			Assert.True(Quests.currentQuests.Count(q => shopQuests.Contains(q.activityId)) <= 1);
		}
	}

	[Fact]
	public void ShopAndJobQuestsExcludeEachOtherAndNeedTheirCounts()
	{
		Quests.currentQuests = new List<Quest> { Quests.GetQuest(107) };
		// A current shop quest blocks the other two shop quests from appearing.
		Assert.False(Quests.GetQuest(108).action.AppearRequirement());
		Assert.False(Quests.GetQuest(109).action.AppearRequirement());
		QuestFlags.SetFlag(15, 2);
		// A count of 2 in flag 15 meets the targets of 107 and 108 but not that of 109.
		Assert.True(Quests.GetQuest(107).action.FinishRequirement());
		Assert.True(Quests.GetQuest(108).action.FinishRequirement());
		Assert.False(Quests.GetQuest(109).action.FinishRequirement());

		Quests.currentQuests = new List<Quest>();
		// The job family appears in order: 125 only after 124 was completed once, and neither
		// while the other is current.
		Assert.True(Quests.GetQuest(124).action.AppearRequirement());
		Assert.False(Quests.GetQuest(125).action.AppearRequirement());
		Quests.GetQuest(124).completedOnce = true;
		Assert.True(Quests.GetQuest(125).action.AppearRequirement());
		Quests.currentQuests = new List<Quest> { Quests.GetQuest(125) };
		Assert.False(Quests.GetQuest(124).action.AppearRequirement());
		QuestFlags.SetFlag(12, 2);
		Assert.True(Quests.GetQuest(125).action.FinishRequirement());
		Assert.False(Quests.GetQuest(126).action.FinishRequirement());
		Assert.Equal("2/2", Quests.GetQuest(125).action.GetQuestProgress());
	}

	[Fact]
	public void FlagQuestsClearOnlyRepeatableFlagsAndFamiliesComeInOrder()
	{
		QuestFlags.SetFlag(1, true);
		QuestFlags.SetFlag(9, true);
		// Finishing 101 leaves its flag set, while starting repeatable 113 clears its flag, as the
		// two finish checks below show.
		Quests.GetQuest(101).action.OnFinishRequirementMeet();
		Quests.GetQuest(113).action.OnQuestStart();
		Assert.True(Quests.GetQuest(101).action.FinishRequirement());
		Assert.False(Quests.GetQuest(113).action.FinishRequirement());

		Assert.True(Quests.GetQuest(118).action.AppearRequirement());
		Assert.False(Quests.GetQuest(119).action.AppearRequirement());
		Quests.GetQuest(118).completedOnce = true;
		Quests.currentQuests = new List<Quest> { Quests.GetQuest(120) };
		Assert.False(Quests.GetQuest(119).action.AppearRequirement());
		QuestFlags.SetFlag(7, 2);
		// Flag 7 at 2 shows as 2/3, one short of the target of 120.
		Assert.Equal("2/3", Quests.GetQuest(120).action.GetQuestProgress());
		Assert.False(Quests.GetQuest(120).action.FinishRequirement());
	}
}
